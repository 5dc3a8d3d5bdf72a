using System;
using System.Windows.Forms;

namespace Quadato.Utils.Core.Forms.ActionSelection.Api
{

#region IActionSelectionModel
  /// <summary>
  /// Informs the view, that the model provides the image list.
  /// </summary>
  /// <param name="images">Images of the actions.</param>
  internal delegate void ModelSetsImageList(ImageList images);

  /// <summary>
  /// Informs the view, that the model adds an action.
  /// </summary>
  /// <param name="actionLabel">Labeltext</param>
  /// <param name="actionImageIndex">Preset image.</param>
  internal delegate void ModelAddsAction(string actionLabel, int actionImageIndex);

  /// <summary>
  /// Informs the view, that the model sets the selected item.
  /// </summary>
  /// <param name="selectedItemIndex">Index of Action.</param>
  internal delegate void ModelSetsSelectedItem(int selectedItemIndex);

  /// <summary>
  /// Informs the view, that the model sets the state of an item.
  /// </summary>
  /// <param name="itemIndex">Index of Action.</param>
  /// <param name="isChecked">Bool value.</param>
  internal delegate void ModelSetsCheckedState(int itemIndex, bool isChecked);

  /// <summary>
  /// Represents the Model of the Model-View-Controller-Design_Pattern.
  /// </summary>
  internal interface IActionSelectionModel
  {
    /// <summary>
    /// Raised when the model provides the image list.
    /// </summary>
    event ModelSetsImageList ModelSetsImageList;

    /// <summary>
    /// Raised when the model adds an action.
    /// </summary>
    event ModelAddsAction ModelAddsAction;

    /// <summary>
    /// Raised when the model sets the selected item.
    /// </summary>
    event ModelSetsSelectedItem ModelSetsSelectedItem;

    /// <summary>
    /// Raised when the model sets the state of an item.
    /// </summary>
    event ModelSetsCheckedState ModelSetsCheckedState;

    /// <summary>
    /// Initializes the model.
    /// </summary>
    void Initialize();

    /// <summary>
    /// Sets state of action according to bool value.
    /// </summary>
    /// <param name="actionIndex">Index of Action</param>
    /// <param name="isChecked">Bool value.</param>
    void SetActionState(int actionIndex, bool isChecked);

    /// <summary>
    /// To be called when the user has cancelled the selection.
    /// </summary>
    void UserCancelledSelection();
  }
  #endregion IActionSelectionModel
}

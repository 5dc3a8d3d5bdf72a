using System;
using System.Windows.Forms;

namespace Quadato.Utils.Core.Forms.ActionSelection.Api
{
#region IActionSelectionView
  /// <summary>
  /// Informs the model, that the user has changed state of an action.
  /// </summary>
  /// <param name="actionIndex"></param>
  /// <param name="isChecked"></param>
  internal delegate void UserChangedActionState(int actionIndex, bool isChecked);

  /// <summary>
  /// Informs the model, that the user has cancelled the selection and the result shall not be returned.
  /// </summary>
  internal delegate void UserCancelledSelection();

  /// <summary>
  /// Represents the View of the Model-View-Controller-Design_Pattern.
  /// </summary>
  /// <remarks>
  /// This interface should provide return methods to the model more than events and properties.
  /// 
  /// </remarks>
  internal interface IActionSelectionView
  {
    /// <summary>
    /// To be called when the user has changed the state of an action.
    /// </summary>
    event UserChangedActionState UserChangedActionState;

    /// <summary>
    /// To be called when the user has changed the state cancelled the selction and the result set shall not be returned.
    /// </summary>
    event UserCancelledSelection UserCancelledSelection;

    /// <summary>
    /// Add an action to the list of available actions.
    /// </summary>
    /// <param name="actionLabel">Labaltext</param>
    /// <param name="actionImageIndex">Preset image.</param>
    void AddAction(string actionLabel, int actionImageIndex);
   
    /// <summary>
    /// Set ImageList.
    /// </summary>
    void SetImageList(ImageList imageList);

    /// <summary>
    /// Show the view.
    /// </summary>
    void ShowSelectionDialog();

    /// <summary>
    /// Sets state of action according to bool value.
    /// </summary>
    /// <param name="index">Index of Action</param>
    /// <param name="isChecked">Bool value.</param>
    void SetCheckedState(int index, bool isChecked);

    /// <summary>
    /// Set Index of selected Item.
    /// </summary>
    /// <param name="selectedItemIndex">Index of Action.</param>
    void SetSelectedItem(int selectedItemIndex);
  }
  #endregion IActionSelectionView
}

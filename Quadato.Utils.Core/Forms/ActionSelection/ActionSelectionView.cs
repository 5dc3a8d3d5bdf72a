/*
 * Provides a modal WinForms dialog that acts as the view side of the action selection. The model
 * fills it through AddAction, SetImageList, SetCheckedState and SetSelectedItem. Each checkbox
 * toggle the user makes raises UserChangedActionState with the item index and its new state, and
 * closing with anything but OK raises UserCancelledSelection. A flag keeps checkbox changes made
 * by the model from being reported back as user input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quadato.Api.Core;
using Quadato.Api.Core.Gui;

using CoreResStrings = Quadato.Utils.Core.Resources.StringDefinitions;

namespace Quadato.Utils.Core.Forms.ActionSelection
{
	/// <summary>
	/// View providing a dialog that lets the user select one action which
	/// should be executed of a list of actions.
	/// </summary>
	internal partial class ActionSelectionView : Form, Quadato.Utils.Core.Forms.ActionSelection.Api.IActionSelectionView
	{
		#region Construction

		/// <summary>
		/// Creates a new instance of <see cref="ActionSelectionView"/>.
		/// </summary>
		public ActionSelectionView()
		{
			InitializeComponent();

			// This runs after InitializeComponent so that the localized strings replace the
			// designer texts.
			prepareStrings();
		}


		private void prepareStrings()
		{
			Text = CoreResStrings.ACTION_SELECTION_VIEW_DIALOG_CAPTION;

			_informationPanel.Description = CoreResStrings.ACTION_SELECTION_VIEW_DESCRIPTION;
			_informationPanel.Title = CoreResStrings.ACTION_SELECTION_VIEW_MAIN_CAPTION;
			_btnOk.Text = CoreResStrings.ACTION_SELECTION_VIEW_BTN_OK;
			_btnCancel.Text = CoreResStrings.ACTION_SELECTION_VIEW_BTN_CANCEL;

			Icon icon = Goliat.CustomApplicationInfo.ImageFolder.GetIcon(
				Goliat.CustomApplicationInfo.ApplicationIcon);
			Icon = new Icon(icon, icon.Size);
		}
		#endregion

		#region View implementation: Quadato.Utils.Core.Forms.ActionSelection.Api.IActionSelectionView

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.UserChangedActionState UserChangedActionState;

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.UserCancelledSelection UserCancelledSelection;

		public void AddAction(string actionLabel, int actionImageIndex)
		{
			// Items are appended in the order the model adds them, so list indices match the
			// model's action indices.
			_lvActions.Items.Add(actionLabel, actionImageIndex);
		}

		public void SetImageList(ImageList imageList)
		{
			_lvActions.SmallImageList = imageList;
		}

		public void ShowSelectionDialog()
		{
			// ShowDialog blocks until the dialog closes; the Cancel button, Escape or the close
			// box all give a non-OK result.
			if (ShowDialog() != DialogResult.OK)
				if (UserCancelledSelection != null)
					UserCancelledSelection();
		}

		public void SetCheckedState(int index, bool isChecked)
		{
			// Setting Checked raises ItemChecked. Without this flag, the model's own unchecking
			// would come back as a user change and trigger another round of clearing.
			_isSettingCheckedState = true;
			try
			{
				_lvActions.Items[index].Checked = isChecked;
			}
			finally
			{
				_isSettingCheckedState = false;
			}
		}

		public void SetSelectedItem(int selectedItemIndex)
		{
			_lvActions.Items[selectedItemIndex].Selected = true;
		}
		#endregion

		#region private implementation

		private bool _isSettingCheckedState;

		private void fireUserChangedItemState(object sender, ItemCheckedEventArgs e)
		{
			if (!_isSettingCheckedState)
				if (UserChangedActionState != null)
					UserChangedActionState(e.Item.Index, e.Item.Checked);
		}
		#endregion
	}
}

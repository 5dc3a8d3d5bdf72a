/*
 * Copies the given actions, then on Initialize pushes them to a view through events: first the
 * shared 16x16 image list, then one add per action, then selection of item 0. Afterwards it keeps
 * at most one checked action. SetActionState reports each previously checked action as unchecked
 * before recording the new one, and CheckedActions hands out a copy. Handlers must be attached
 * before Initialize, since events without handlers are skipped.
 */
using System;
using System.Collections.Generic;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using QuadatoGui = Quadato.Api.Core.Gui;

namespace Quadato.Utils.Core.Forms.ActionSelection
{
	/// <summary>
	/// Core model implementation for actions selection.
	/// </summary>
	internal class ActionSelectionModel :
		Disposable,
		Quadato.Utils.Core.Forms.ActionSelection.Api.IActionSelectionModel
	{
		/// <summary>
		/// Initializes the model instance with the given list of <paramref name="actions"/>. 
		/// </summary>
		/// <param name="actions">Actions to work with.</param>
		public ActionSelectionModel(IEnumerable<IAction> actions)
		{
			if (actions == null)
				throw new ArgumentNullException("actions");

			// The list is copied, so later changes to the caller's sequence do not reach the
			// model.
			_actions = new List<IAction>(actions);
		}

		#region Model implementation: Quadato.Utils.Core.Forms.ActionSelection.Api.IActionSelectionModel

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.ModelSetsImageList ModelSetsImageList;

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.ModelAddsAction ModelAddsAction;

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.ModelSetsSelectedItem ModelSetsSelectedItem;

		public event Quadato.Utils.Core.Forms.ActionSelection.Api.ModelSetsCheckedState ModelSetsCheckedState;

		public void Initialize()
		{
			CheckNotDisposed();
			if (_actions == null)
				throw new InvalidOperationException("Actions were not initialized.");
			
			// Without an add handler nothing is built, and the image list and selection are
			// skipped as well.
			if (ModelAddsAction == null)
				return;

			QuadatoGui.IIdentifiedImageList imageList = Goliat.GetImageList(new System.Drawing.Size(16, 16));
			if (ModelSetsImageList != null) ModelSetsImageList(imageList.Images);

			foreach (IAction action in _actions)
			{
				int imageIndex = imageList.GetIndex(action.Id);
				ModelAddsAction(action.Label, imageIndex);
			}

			// An empty list has no item 0 to select.
			if (_actions.Count == 0) return;
			fireModelSetsSelectedItem(0);
		}

		public void SetActionState(int actionIndex, bool isChecked)
		{
			CheckNotDisposed();
			// Keeps the selection single. Say action 2 is checked and the user checks 0: the model
			// fires (2, false), the list becomes [action 0], and item 0 is selected. When
			// isChecked is false the list simply ends up empty.
			clearCheckedActions();
			if (isChecked) _checkedActions.Add(_actions[actionIndex]);
			fireModelSetsSelectedItem(actionIndex);
		}

		public IEnumerable<IAction> CheckedActions
		{
			get
			{
				CheckNotDisposed();
				return new List<IAction>(_checkedActions);
			}
		}
		#endregion

		#region private implementation

		private List<IAction> _actions;
		private List<IAction> _checkedActions = new List<IAction>();

		private void fireModelSetsSelectedItem(int actionIndex)
		{
			if (ModelSetsSelectedItem == null)
				return;
			ModelSetsSelectedItem(actionIndex);
		}

		private void clearCheckedActions()
		{
			if (ModelSetsCheckedState != null)
				foreach (IAction action in _checkedActions)
					ModelSetsCheckedState(_actions.IndexOf(action), false);
			_checkedActions.Clear();
		}
		#endregion

		#region Quadato.Utils.Core.Forms.ActionSelection.Api.IActionSelectionModel Members

		public void UserCancelledSelection()
		{
			// Clears without firing ModelSetsCheckedState, so the view's checkboxes are left as
			// they are.
			_checkedActions.Clear();
		}

		#endregion

		#region Overrides of Disposable implementation

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_actions.Clear();
				_checkedActions.Clear();
			}
			_actions = null;
			_checkedActions = null;
		}
		#endregion
	}
}

/*
 * Shows a dialog that lets the user check which of the given actions to run, and hands back the
 * checked ones. The static entry point builds a model, a view and a presenter. The presenter's
 * constructor links their events, then initializes the model and shows the dialog. After that,
 * model events are forwarded to view setters and view events to model calls, each wrapped in an
 * event guard, until disposal unhooks them.
 */
using System.Collections.Generic;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using Quadato.Utils.Core.Forms.ActionSelection.Api;
using Quadato.Utils.Core.Mvp;

namespace Quadato.Utils.Core.Forms.ActionSelection
{
    /// <summary>
    /// MVP controller for "Action selection" dialog.
    /// Use it to tell user possible commands related to some item, and which ones he wants to play. 
    /// </summary>
    public static class ActionSelectionMvpController
    {
        /// <summary>
        /// This function asks user to select from given list of actions, and return something user selected.
        /// </summary>
        /// <param name="actionsToSelect"></param>
        /// <returns></returns>
        public static IEnumerable<IAction> FindOutWhatActionsUserSelects(IEnumerable<IAction> actionsToSelect)
        {
            using (ActionSelectionModel model = new ActionSelectionModel(actionsToSelect))
            using (ActionSelectionView view = new ActionSelectionView())
            using (new ActionSelectionPresenter(model, view))
            {
                // CheckedActions is read before the using blocks end; they then dispose the
                // presenter, the view and the model in that order, the reverse of their creation.
                return model.CheckedActions;
            }
        }
    }

    /// <summary>
    /// Controller between <see cref="ActionSelectionView"/> and <see cref="ActionSelectionModel"/>.
    /// Handles wiring events and notifying users about proper event.
    /// </summary>
    internal class ActionSelectionPresenter : Disposable
    {
        private IActionSelectionModel _model;
        private IActionSelectionView _view;

        public ActionSelectionPresenter(IActionSelectionModel model, IActionSelectionView view)
        {
            // Both sides are required, because every handler below forwards calls from one side to
            // the other.
            if (model == null)
                throw new System.ArgumentNullException("model");
            if (view == null)
                throw new System.ArgumentNullException("view");

            _model = model;
            _view = view;
            // Events are hooked before Initialize and ShowSelectionDialog so that any action,
            // image list, selection or checked state the model raises while initializing already
            // reaches the view.
            wireEvents();

            _model.Initialize();
            _view.ShowSelectionDialog();
        }

        private void wireEvents()
        {
            // The model's four events carry data to display, and the view's two carry user input;
            // each one must also be removed in unwireEvents so the presenter stops receiving it
            // after disposal.
            _model.ModelAddsAction += new ModelAddsAction(_model_ModelAddsAction);
            _model.ModelSetsImageList += new ModelSetsImageList(_model_ModelSetsImageList);
            _model.ModelSetsSelectedItem += new ModelSetsSelectedItem(_model_ModelSetsSelectedItem);
            _model.ModelSetsCheckedState += new ModelSetsCheckedState(_model_ModelSetsCheckedState);

            _view.UserChangedActionState += new UserChangedActionState(_view_UserChangedActionState);
            _view.UserCancelledSelection += new UserCancelledSelection(_view_UserCancelledSelection);
        }

        private void unwireEvents()
        {
            // Unsubscribing with new delegate instances works because delegates compare equal when
            // they target the same method on the same object.
            _model.ModelAddsAction -= new ModelAddsAction(_model_ModelAddsAction);
            _model.ModelSetsImageList -= new ModelSetsImageList(_model_ModelSetsImageList);
            _model.ModelSetsSelectedItem -= new ModelSetsSelectedItem(_model_ModelSetsSelectedItem);
            _model.ModelSetsCheckedState -= new ModelSetsCheckedState(_model_ModelSetsCheckedState);

            _view.UserChangedActionState -= new UserChangedActionState(_view_UserChangedActionState);
            _view.UserCancelledSelection -= new UserCancelledSelection(_view_UserCancelledSelection);
        }

        private void _view_UserChangedActionState(int actionIndex, bool isChecked)
        {
            // The guard wraps the call into the opposite side, so the echo event raised
            // back is not handled again and does not loop.
            using (new MvpEventGuard(_view))
            {
                _model.SetActionState(actionIndex, isChecked);
            }
        }

        private void _view_UserCancelledSelection()
        {
            using (new MvpEventGuard(_view))
            {
                _model.UserCancelledSelection();
            }
        }

        private void _model_ModelSetsCheckedState(int itemIndex, bool isChecked)
        {
            using (new MvpEventGuard(_model))
            {
                _view.SetCheckedState(itemIndex, isChecked);
            }
        }

        private void _model_ModelSetsSelectedItem(int selectedItemIndex)
        {
            using (new MvpEventGuard(_model))
            {
                _view.SetSelectedItem(selectedItemIndex);
            }
        }

        private void _model_ModelSetsImageList(System.Windows.Forms.ImageList images)
        {
            using (new MvpEventGuard(_model))
            {
                _view.SetImageList(images);
            }
        }

        private void _model_ModelAddsAction(string actionLabel, int actionImageIndex)
        {
            using (new MvpEventGuard(_model))
            {
                _view.AddAction(actionLabel, actionImageIndex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Events are unhooked only when disposing is true, while the model and view references
            // are dropped on both paths.
            if (disposing)
            {
                unwireEvents();
            }
            _model = null;
            _view = null;
        }
    }
}

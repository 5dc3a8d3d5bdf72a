using Quadato.Api.Core.Actions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quadato.Utils.Core.Collections.Actions
{
    /// <summary>
    /// implement undo and redo methods for the set range action
    /// of the UndoRedoArrayList.
    /// </summary>
    public class UndoRedoSetRangeAction : Quadato.Utils.Core.Actions.UndoRedoAction
    {
        #region Private Fields
        private UndoRedoArrayList _list;
        private ICollection _old;
        private ICollection _new;
        private readonly int _index;
        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="list">The list containing the elements that are involved in this undo redo element.</param>
        /// <param name="index">The index of the first element of the range within the list.</param>
        /// <param name="old">The old elements.</param>
        /// <param name="aNew">The new elements.</param>
        public UndoRedoSetRangeAction(UndoRedoArrayList list, int index, ICollection old, ICollection aNew)
        {
            // Only the list is checked. Old and new are stored as given, so later changes to those
            // collections change what undo and redo write.
            if (list == null) throw new ArgumentNullException("list");
            _list = list;
            _old = old;
            _new = aNew;
            _index = Math.Max(index, 0);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get the name of this action that is used for the menuentry
        /// and tooltip within the Quadato GUI.
        /// </summary>
        public override string Label
        {
            get
            {
                return "Set Element";
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Perform the action again after it was undone.
        /// </summary>
        /// <param name="arguments">The arguments that has been passed to the <see cref="Quadato.Utils.Core.Actions.UndoRedoAction"/>.
        /// </param>
        /// <returns>Everything dependent on the context the action was created in.</returns>
        protected override object PerformRedo(ExecutionEventArgs arguments)
        {
            _list.BeginUndoRedo();
            try
            {
                // With index 2, old {a, b} and new {x, y}, redo writes x and y at positions 2 and
                // 3, and undo writes a and b back there.
                _list.SetRange(_index, _new);
            }
            finally
            {
                // The finally pairs every BeginUndoRedo with EndUndoRedo, even when SetRange
                // throws.
                _list.EndUndoRedo();
            }
            // The result is always true, whatever SetRange did.
            return true;
        }

        /// <summary>
        /// Undo the action.
        /// </summary>
        /// <param name="arguments">The arguments that has been passed to the <see cref="Quadato.Utils.Core.Actions.UndoRedoAction"/>.
        /// </param>
        /// <returns>Everything dependent on the context the action was created in.</returns>
        protected override object PerformUndo(ExecutionEventArgs arguments)
        {
            _list.BeginUndoRedo();
            try
            {
                _list.SetRange(_index, _old);
            }
            finally
            {
                _list.EndUndoRedo();
            }
            return true;
        }

        /// <summary>
        /// Clean up resources and release some variables.
        /// </summary>
        /// <param name="disposing"><i>true</i> if the resources should also be released, otherwise <i>false</i>.</param>
        protected override void Dispose(bool disposing)
        {
            // The list belongs to its owner and the other actions on it, so only the fields are
            // cleared; undo and redo cannot run afterwards.
            _list = null;
            _new = null;
            _old = null;
        }
        #endregion
    }
}

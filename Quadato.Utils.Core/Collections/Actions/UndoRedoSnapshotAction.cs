namespace Quadato.Utils.Core.Collections.Actions
{
    using Quadato.Api.Core.Actions;
    using System;
    using System.Collections;

    /// <summary>
    /// implement undo and redo methods for the complete list action.
    /// </summary>
    public class UndoRedoSnapshotAction : Quadato.Utils.Core.Actions.UndoRedoAction
    {
        #region Private Fields
        private TransactionUndoRedoArrayList _list;
        private ICollection _old;
        private ICollection _new;
        /// <summary>
        /// The constructor always replaces these defaults with name, so a null name gives a null
        /// label and tooltip.
        /// </summary>
        private readonly string _label = string.Empty;
        private readonly string _tooltip = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">The label of the action.</param>
        /// <param name="list">The list containing the elements that are involved in this undo redo element.</param>
        /// <param name="index">The index of the element within the list.</param>
        /// <param name="old">The old elements.</param>
        /// <param name="aNew">The new elements.</param>
        public UndoRedoSnapshotAction(string name, TransactionUndoRedoArrayList list, int index, ICollection old, ICollection aNew)
        {
            // Only the list is checked. Old and new are kept as given, so they must still hold the
            // complete earlier and later contents when undo or redo runs.
            if (list == null) throw new ArgumentNullException("list");
            _list = list;
            _old = old;
            _new = aNew;
            _label = name;
            _tooltip = name;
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
                return _label;
            }
        }

        /// <summary>
        /// Get the dynamic Tooltip that will be displayed in the menus and toolbars.
        /// </summary>
        public override string Tooltip
        {
            get
            {
                return _tooltip;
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
                // Clearing first makes the list end with exactly the stored items. With list {a,
                // b, c}, old {a, b, c} and new {d}, redo leaves {d} and undo leaves {a, b, c}.
                _list.Clear();
                _list.AddRange(_new);
            }
            finally
            {
                // The finally pairs every BeginUndoRedo with EndUndoRedo, even when Clear or
                // AddRange throws.
                _list.EndUndoRedo();
            }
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
                _list.Clear();
                _list.AddRange(_old);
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

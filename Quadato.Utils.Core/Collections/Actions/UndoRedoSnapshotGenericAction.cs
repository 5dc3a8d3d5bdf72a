/*
 * Undoes or redoes a change to a transaction collection by swapping its whole contents: undo
 * refills it from the snapshot taken before the change and redo from the snapshot after it. Both
 * steps bracket the refill with BeginUndoRedo and EndUndoRedo, and the given name serves as both
 * label and tooltip.
 */
using System;
using System.Collections.Generic;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Model;
using Quadato.Utils.Core.Actions;
using Quadato.Utils.Core.Collections.Generic;

namespace Quadato.Utils.Core.Collections.Actions
{
  public class UndoRedoSnapshotGenericAction<T> : UndoRedoAction where T : IModelItem
  {
    private readonly string _label            = string.Empty;
    private readonly string _tooltip          = string.Empty;

    public UndoRedoSnapshotGenericAction(string name, TransactionUndoRedoCollection<T> list, int index,
                                         ICollection<T> old, ICollection<T> aNew)
    {
      // Only the list is checked; the snapshots are stored as given, null or not.
      if (list == null)
        throw new ArgumentNullException("list");

      _list = list;
      _old  = old;
      _new  = aNew;
      _label = name;
      _tooltip = name;
    }

    #region UndoRedoAction implementation

    public override string Label
    {
      get { return _label;   }
    }

    public override string Tooltip
    {
      get { return _tooltip; }
    }

    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        _list.Clear();
        _list.AddRange(_new);
      }
      finally
      {
        // In finally, so EndUndoRedo still runs when Clear or AddRange throws and BeginUndoRedo is
        // always matched; PerformUndo below follows the same pattern.
        _list.EndUndoRedo();
      }

      return true;
    }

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
    #endregion

    /// <summary>
    /// The list belongs to its owner and the other actions on it, so only the references are
    /// dropped.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      _list = null;
      _new = null;
      _old = null;
    }

    private TransactionUndoRedoCollection<T> _list;
    private ICollection<T>                   _old;
    private ICollection<T>                   _new;
  }
}

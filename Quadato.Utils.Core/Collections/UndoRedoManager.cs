using System.Collections;
namespace Quadato.Utils.Core.Collections
{
  #region UndoRedoPerformedDelegate
  /// <summary>
  /// Declaration of the Callback-Method for Undo-reports
  /// </summary>
  /// <param name="list">ArrayList with all undo-reports</param>
  public delegate void UndoRedoPerformedDelegate(UndoRedoArrayList list);
  #endregion UndoRedoPerformedDelegate

  #region TransactionUndoRedoPerformedDelegate
  /// <summary>
  /// Declaration of the Callback-method for transacted Undo-claims
  /// </summary>
  /// <param name="list">ArrayList with all undo-reports</param>
  public delegate void TransactionUndoRedoPerformedDelegate(TransactionUndoRedoArrayList list);
  #endregion TransactionUndoRedoPerformedDelegate
}

// Stand-in for the XPTable table control (third-party, not served): the events and their arguments
// that the GUI part (Quadato.QuariLio.QuickPin.Gui) handles.
using System;
using XPTable.Models;

namespace XPTable.Events {
  public delegate void RowEventHandler(object sender, RowEventArgs e);

  public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

  public delegate void CellButtonEventHandler(object sender, CellButtonEventArgs e);

  public enum RowEventType {
    ExpandSubRowsChanged,
  }

  public class RowEventArgs : EventArgs {
    public RowEventArgs(Row row, int index, RowEventType eventType) {
      Row = row;
      Index = index;
      EventType = eventType;
    }

    public Row Row { get; private set; }

    /// <summary>
    /// The row's index in the table model's rows.
    /// </summary>
    public int Index { get; private set; }

    public RowEventType EventType { get; private set; }
  }

  public class SelectionEventArgs : EventArgs {
    public SelectionEventArgs(int[] newSelectedIndicies) {
      NewSelectedIndicies = newSelectedIndicies;
    }

    public int[] NewSelectedIndicies { get; private set; }
  }

  public class CellButtonEventArgs : EventArgs {
    public CellButtonEventArgs(int row) {
      Row = row;
    }

    /// <summary>
    /// The index of the clicked cell's row in the table model's rows.
    /// </summary>
    public int Row { get; private set; }
  }
}

// Stand-in for the XPTable table control (third-party, not served): the renderer base classes that
// the GUI part (Quadato.QuariLio.QuickPin.Gui) derives from or sets. Renderers draw with System.Drawing.
using System;
using System.Drawing;
using XPTable.Models;

namespace XPTable.Renderers {
  public abstract class CellRenderer {
    public abstract void PaintCell(PaintCellEventArgs e);
  }

  public class PaintCellEventArgs : EventArgs {
    public PaintCellEventArgs(Graphics graphics, Cell cell, Row row, Rectangle cellRect, bool selected, Font font) {
      Graphics = graphics;
      Cell = cell;
      Row = row;
      CellRect = cellRect;
      Selected = selected;
      Font = font;
    }

    public Graphics Graphics { get; private set; }
    public Cell Cell { get; private set; }
    public Row Row { get; private set; }
    public Rectangle CellRect { get; private set; }
    public bool Selected { get; private set; }
    public Font Font { get; private set; }
  }

  /// <summary>
  /// A renderer whose cell holds a button: a click inside the button raises the table's CellButtonClicked.
  /// </summary>
  public abstract class ButtonCellRenderer : CellRenderer {
    /// <summary>
    /// The button's bounds within the cell; an empty rectangle when the cell shows no button.
    /// </summary>
    public abstract Rectangle GetButtonBounds(Cell cell, Rectangle cellRect);
  }

  /// <summary>
  /// Draws the expand/collapse box of a row with sub rows; a click on it toggles the row.
  /// </summary>
  public class GroupCellRenderer : CellRenderer {
    public const int ToggleWidth = 16;

    public GroupRendererData GetGroupRendererData(Cell cell) {
      return (GroupRendererData)(cell.RendererData ?? (cell.RendererData = new GroupRendererData()));
    }

    public override void PaintCell(PaintCellEventArgs e) {
      if (e.Row.SubRows.Count == 0) {
        return;
      }
      Rectangle box = new Rectangle(e.CellRect.X + 4, e.CellRect.Y + (e.CellRect.Height - 8) / 2, 8, 8);
      e.Graphics.FillRectangle(SystemBrushes.Window, box);
      e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
      e.Graphics.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
      if (GetGroupRendererData(e.Cell).Grouped) {
        e.Graphics.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
      }
    }
  }

  public class GroupRendererData {
    /// <summary>
    /// Whether the box shows its group collapsed (+).
    /// </summary>
    public bool Grouped { get; set; }
  }

  public class DragDropRenderer {
    public Color ForeColor { get; set; }
  }
}

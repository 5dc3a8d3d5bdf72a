using System.Drawing;
using System.Windows.Forms;
using XPTable.Renderers;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// Draws a group holder row: its expand box, the cable configuration symbol and the user's
  /// description that the group's configurations share.
  /// </summary>
  public class ConfigurationGroupHolderCellRenderer : GroupCellRenderer {
    public override void PaintCell(PaintCellEventArgs e) {
      base.PaintCell(e);
      Rectangle rect = e.CellRect;
      int x = rect.X + ToggleWidth;
      e.Graphics.DrawImage(Properties.Resources.cableConfigurationSymbol, x, rect.Y + (rect.Height - 16) / 2, 16, 16);
      x += 20;
      using (Font font = new Font(e.Font, FontStyle.Bold)) {
        TextRenderer.DrawText(e.Graphics, ((ConfigurationCell)e.Cell).CableConfiguration.UserConfigurationDescription, font,
          new Rectangle(x, rect.Y, rect.Right - x, rect.Height), e.Selected ? SystemColors.HighlightText : SystemColors.ControlText,
          TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      }
    }
  }
}

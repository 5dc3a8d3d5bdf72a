using System.Drawing;
using System.Windows.Forms;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui.Resources;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using XPTable.Models;
using XPTable.Renderers;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// Draws a cable configuration row: the macro file status image, the configuration's description and
  /// material number, and for a downloaded macro an insert button, which the table reports as its cell
  /// button click.
  /// </summary>
  public class ConfigurationCellRenderer : ButtonCellRenderer {
    private readonly Image _downloadIndicatorImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCellRenderer"/> class.
    /// </summary>
    /// <param name="downloadIndicatorImage">The (animated) image of a macro being downloaded.</param>
    public ConfigurationCellRenderer(Image downloadIndicatorImage) {
      _downloadIndicatorImage = downloadIndicatorImage;
    }

    public override Rectangle GetButtonBounds(Cell cell, Rectangle cellRect) {
      if (((ConfigurationCell)cell).CableConfiguration.MacroFileStatus != MacroFileStatus.Downloaded) {
        return Rectangle.Empty;
      }
      return new Rectangle(cellRect.Right - 30, cellRect.Y + (cellRect.Height - 24) / 2, 24, 24);
    }

    public override void PaintCell(PaintCellEventArgs e) {
      CableConfiguration configuration = ((ConfigurationCell)e.Cell).CableConfiguration;
      Rectangle rect = e.CellRect;
      // Sub rows are indented by the width of their group's expand box.
      int x = rect.X + 2 * GroupCellRenderer.ToggleWidth;
      Image statusImage = getStatusImage(configuration.MacroFileStatus);
      if (statusImage != null) {
        e.Graphics.DrawImage(statusImage, x, rect.Y + (rect.Height - 16) / 2, 16, 16);
      }
      x += 20;

      string text = string.IsNullOrEmpty(configuration.ConfigurationDescription)
        ? (string)StringDefinitions.MACROMANAGER_CONFIGURATIONTEXT_WAITINGFORGENERATEDMACRO
        : configuration.ConfigurationDescription;
      if (configuration.GeneratedInUnknownSession) {
        e.Graphics.DrawImage(Properties.Resources.generatedInUnknownSession, x, rect.Y + (rect.Height - 16) / 2, 16, 16);
        x += 20;
        text += StringDefinitions.MACROMANAGER_MESSAGE_GENERATEDINUNKNOWNSESSION;
      }

      Rectangle button = GetButtonBounds(e.Cell, rect);
      int textRight = button.IsEmpty ? rect.Right : button.X;
      TextRenderer.DrawText(e.Graphics, text + "\n" + configuration.MaterialNumber, e.Font,
        new Rectangle(x, rect.Y, textRight - x, rect.Height), e.Selected ? SystemColors.HighlightText : SystemColors.ControlText,
        TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);

      if (!button.IsEmpty) {
        ControlPaint.DrawButton(e.Graphics, button, ButtonState.Normal);
        e.Graphics.DrawImage(Properties.Resources.insertMacro, button.X + 4, button.Y + 4, 16, 16);
      }
    }

    private Image getStatusImage(MacroFileStatus status) {
      switch (status) {
        case MacroFileStatus.Downloading:
          return _downloadIndicatorImage;
        case MacroFileStatus.Downloaded:
          return Properties.Resources.downloadFinished;
        case MacroFileStatus.DownloadCorrupted:
          return Properties.Resources.downloadCorrupted;
        case MacroFileStatus.Failed:
          return Properties.Resources.redownload;
        default:
          return null;
      }
    }
  }
}

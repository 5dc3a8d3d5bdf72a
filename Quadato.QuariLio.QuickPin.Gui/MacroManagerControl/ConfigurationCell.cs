using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using XPTable.Models;
using XPTable.Renderers;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// A table cell showing a cable configuration with the given renderer.
  /// </summary>
  public class ConfigurationCell : Cell {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCell"/> class.
    /// </summary>
    public ConfigurationCell(CableConfiguration cableConfiguration, CellRenderer renderer) {
      CableConfiguration = cableConfiguration;
      Renderer = renderer;
    }

    /// <summary>
    /// Gets the shown cable configuration.
    /// </summary>
    public CableConfiguration CableConfiguration { get; private set; }
  }
}

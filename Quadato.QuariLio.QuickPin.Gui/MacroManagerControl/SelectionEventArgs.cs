using System;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// Provides data about selection-related events.
  /// </summary>
  public class SelectionEventArgs : EventArgs {
    private readonly int[] _selectedIndicies;

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectionEventArgs"/> class.
    /// </summary>
    /// <param name="selectedIndicies">The selected indicies.</param>
    public SelectionEventArgs(int[] selectedIndicies) {
      // The caller's array is kept as given, so later changes to it show through; null is
      // accepted.
      _selectedIndicies = selectedIndicies;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectionEventArgs"/> class.
    /// </summary>
    /// <param name="selectedIndex">Index of the selected.</param>
    public SelectionEventArgs(int selectedIndex) {
      // Example: an index of 3 gives the array {3}.
      _selectedIndicies = new[] {
        selectedIndex,
      };
    }

    /// <summary>
    /// Gets the selected indicies.
    /// </summary>
    /// <value>The selected indicies.</value>
    public int[] SelectedIndicies {
      get {
        // Returns the stored array itself, not a copy.
        return _selectedIndicies;
      }
    }
  }
}

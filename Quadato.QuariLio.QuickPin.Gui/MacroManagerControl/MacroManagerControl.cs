/*
 * A WinForms user control that lists cable configurations in an XPTable, grouped by
 * UserConfigurationDescription. Each distinct description gets a short group-holder row, and every
 * configuration with that description, including the first, becomes one of its full-height sub
 * rows. Assigning CableConfigurations rebuilds the table model and starts or stops the shared
 * download animator. It then collapses again the groups the user had collapsed, tracked by
 * description, and reselects the previous row indexes. Table events are forwarded as this
 * control's SelectionEventArgs events, and user expand or collapse actions update the remembered
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui.Properties;
using Quadato.QuariLio.QuickPin.Gui.Resources;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.Utils.Core.Events;
using Quadato.Utils.Resources;
using XPTable.Events;
using XPTable.Models;
using XPTable.Renderers;
using AutoSizeMode = System.Windows.Forms.AutoSizeMode;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// Provides control for handling macros of cable configuration.
  /// </summary>
  public class MacroManagerControl : UserControl {
    /// <summary>
    /// Occurs when 'Remove from list' context menu item clicked.
    /// </summary>
    public event EventHandler<SelectionEventArgs> RemoveFromListRequested;

    /// <summary>
    /// Occurs when row button has been clicked.
    /// </summary>
    public event EventHandler<SelectionEventArgs> RowButtonClicked;

    /// <summary>
    /// Occurs when the row selection has been changed.
    /// </summary>
    public event EventHandler<SelectionEventArgs> SelectionChanged;

    /// <summary>
    /// Occurs when the sub rows have been expanded or collapsed.
    /// </summary>
    public event EventHandler RowsExpandedOrCollapsed;

    /// <summary>
    /// The only column in the column model; SetConfigurationsColumnWidth resizes it to fit the
    /// control.
    /// </summary>
    private GroupColumn _configurationColumn;

    private Image _downloadIndicatorImage;

    /// <summary>
    /// Positions, in the last assigned list, of configurations whose MacroFileStatus is
    /// Downloading; a non-empty list keeps the animator running.
    /// </summary>
    private List<int> _toBeAnimatedRowIndexes = new List<int>();

    private readonly CustomImageAnimator _imageAnimator = new CustomImageAnimator();

    private ConfigurationCellRenderer _configurationCellRenderer;
    private ConfigurationGroupHolderCellRenderer _configurationGroupHolderCellRenderer;

    /// <summary>
    /// Descriptions of the groups the user collapsed, kept across refills so collapseRows can
    /// collapse them again; Add does not check for duplicates.
    /// </summary>
    private readonly List<string> _collapsedGroupDescriptions = new List<string>();

    /// <summary>
    /// Set only while collapseRows runs, so _table_ExpandSubRowsChanged ignores the collapses it
    /// makes.
    /// </summary>
    private bool _ignoreExpandSubRowsEvent;

    private GroupCellRenderer _groupCellRenderer;

    private ColumnModel _columnModel;

    /// <summary>
    /// Guards the CableConfigurations getter and setter and ClearSelection; other members read the
    /// table without it.
    /// </summary>
    private object _lock = new object();

    private TableModel _tableModel;

    private Table _table;

    private ContextMenuStrip _contextMenuStrip;
    private System.ComponentModel.IContainer components = null;
    private ToolStripMenuItem _menuItemRemoveFromList;

    /// <summary>
    /// Initializes a new instance of the <see cref="MacroManagerControl"/> class.
    /// </summary>
    public MacroManagerControl() {
      // InitializeComponent must run first because it creates _table, _columnModel and the menu
      // item that the other two steps use.
      InitializeComponent();
      initializeTable();
      initializeResources();
    }

    /// <summary>
    /// Gets or sets the cable configurations.
    /// </summary>
    /// <value>The cable configurations.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<CableConfiguration> CableConfigurations {
      get {
        lock (_lock) {
          return getCableConfigurationsFromRows();
        }
      }
      set {
        lock (_lock) {
          fillWithConfigurations(value);
        }
      }
    }

    /// <summary>
    /// Clears the selection.
    /// </summary>
    public void ClearSelection() {
      lock (_lock) { _tableModel.Selections.Clear(); }
    }

    /// <summary>
    /// Gets the selected indicies.
    /// </summary>
    /// <value>The selected indicies.</value>
    public int[] SelectedIndicies { get { return _table.SelectedIndicies; } }

    /// <summary>
    /// Gets a value indicating whether selected rows contain a group row.
    /// </summary>
    /// <value>
    ///   <c>true</c> if selected rows contain a group row; otherwise, <c>false</c>.
    /// </value>
    public bool SelectedRowsContainGroupRow {
      get {
        foreach (Row row in _tableModel.Selections.SelectedItems) {
          // Group-holder rows are added straight to the table model and have no Parent;
          // configuration rows are sub rows and do.
          if (row.Parent == null) {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Sets the width of the configurations column.
    /// </summary>
    /// <param name="width">The width.</param>
    public void SetConfigurationsColumnWidth(int width) {
      if (_table.VScroll) {
        // Leaves a 4 pixel margin and, when the vertical scroll bar shows, its width too; for
        // example, width 300 with a 17 pixel bar gives 279.
        _configurationColumn.Width = (width - _table.VScrollBarWidth) - 4;
      } else {
        _configurationColumn.Width = width - 4;
      }
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    public void StopAnimate() {
      _imageAnimator.StopAnimate();
    }


    /// <summary>
    /// Casts the Tag of each row in the model's Rows collection, which createConfigurationRow sets
    /// to a CableConfiguration.
    /// </summary>
    private List<CableConfiguration> getCableConfigurationsFromRows() {
      List<CableConfiguration> cableConfigurations = new List<CableConfiguration>();
      foreach (Row row in _tableModel.Rows) {
        cableConfigurations.Add((CableConfiguration)row.Tag);
      }

      return cableConfigurations;
    }

    private void initializeResources() {
      // Without initialized resources the designer texts stay, that is "Remove from list" and an
      // empty no-items message.
      if (!ResourceManager.Initialized) {
        return;
      }
      _menuItemRemoveFromList.Text = StringDefinitions.MACROMANAGER_CONTEXTMENU_REMOVEFROMLIST;
      _table.NoItemsText = StringDefinitions.MACROMANAGER_TABLEMESSAGE_THEREISNOAVAILABLEMACRO;
    }

    private void initializeTable() {
      _downloadIndicatorImage = Properties.Resources.downloadIndicator;

      _configurationCellRenderer = new ConfigurationCellRenderer(_downloadIndicatorImage);
      _configurationGroupHolderCellRenderer = new ConfigurationGroupHolderCellRenderer();

      _configurationColumn = new GroupColumn {
        Editable = false,
        IsTextTrimmed = false,
        Sortable = false,
        Width = 30,
        Alignment = ColumnAlignment.Right,
        Resizable = true,
      };
      _columnModel.Columns.Add(_configurationColumn);

      // The renderer of column 0 can only be fetched after the column is added; collapseRows uses
      // it to mark collapsed groups.
      _groupCellRenderer = (GroupCellRenderer)_columnModel.GetCellRenderer(0);

      // Overrides the designer value, so only vertical scrolling is offered.
      _table.HScrollBarDisabled = true;
    }

    private void setContextMenuItemsVisibility(ICollection<int> indicies) {
      // The menu item shows only when at least one row is selected and none of the selected rows
      // is a group holder.
      _menuItemRemoveFromList.Visible = indicies.Count > 0 && (!SelectedRowsContainGroupRow);
    }

    private Row createConfigurationRow(CableConfiguration cableConfiguration, bool groupHolderRow) {
      if (cableConfiguration == null) {
        throw new ArgumentNullException("cableConfiguration");
      }
      // Group-holder rows are 20 pixels high and use the holder renderer; configuration rows are
      // 48 high and use the renderer that draws the download indicator.
      Row row = new Row {
        Tag = cableConfiguration,
        Height = groupHolderRow ? 20 : 48,
      };

      //add config CELL
      if (groupHolderRow) {
        row.Cells.Add(new ConfigurationCell(cableConfiguration, _configurationGroupHolderCellRenderer));
      } else {
        row.Cells.Add(new ConfigurationCell(cableConfiguration, _configurationCellRenderer));
      }

      return row;
    }

    private void collapseRows() {
      // The flag stops the handler from re-adding these descriptions and from raising
      // RowsExpandedOrCollapsed for collapses made in code.
      _ignoreExpandSubRowsEvent = true;
      foreach (Row row in _tableModel.Rows) {
        // Skips sub rows and any group whose description the user has not collapsed.
        if (row.Parent != null || !_collapsedGroupDescriptions.Contains(((CableConfiguration)row.Tag).UserConfigurationDescription)) {
          continue;
        }
        foreach (Cell cell in row.Cells) {
          _groupCellRenderer.GetGroupRendererData(cell).Grouped = true;
        }
        row.ExpandSubRows = false;
      }
      _ignoreExpandSubRowsEvent = false;
    }

    private void fillWithConfigurations(IList<CableConfiguration> configurations) {
      if (configurations == null) {
        throw new ArgumentNullException("configurations");
      }

      _toBeAnimatedRowIndexes = new List<int>();

      // Taken before the rows are cleared so the same indexes can be reselected; they are
      // positions, so a changed list may select different configurations.
      int[] selectedIndicies = _table.SelectedIndicies;

      // Batches the rebuild so the table repaints once, at EndUpdate.
      _table.BeginUpdate();

      _tableModel.Rows.Clear();
      _toBeAnimatedRowIndexes = new List<int>();

      Dictionary<string, Row> usedSubRows = new Dictionary<string, Row>();

      Row actualRow;
      for (int rowIndex = 0; rowIndex < configurations.Count; rowIndex++) {
        var cableConfiguration = configurations[rowIndex];

        string key = cableConfiguration.UserConfigurationDescription;

        // For descriptions A, B, A this gives holder A with sub rows 0 and 2, and holder B with
        // sub row 1.
        if (usedSubRows.ContainsKey(key)) {
          actualRow = createConfigurationRow(cableConfiguration, false);
          usedSubRows[key].SubRows.Add(actualRow);
        } else {
          actualRow = createConfigurationRow(cableConfiguration, true);
          usedSubRows[key] = actualRow;
          _tableModel.Rows.Add(actualRow);
          // The first configuration of a group fills both the holder row and its first sub row.
          actualRow.SubRows.Add(createConfigurationRow(cableConfiguration, false));
        }

        // rowIndex is the position in the input list, not a row index in the table.
        if (cableConfiguration.MacroFileStatus == MacroFileStatus.Downloading) {
          _toBeAnimatedRowIndexes.Add(rowIndex);
        }
      }

      if (_toBeAnimatedRowIndexes.Count > 0) {
        // Starts the animator only if it is not already running, so a refill during a download
        // does not restart it; with no download it is stopped.
        if (!_imageAnimator.GoAnimate) {
          _imageAnimator.Animate(_downloadIndicatorImage, onFrameChangedHandler);
        }
      } else {
        _imageAnimator.StopAnimate();
      }

      _table.EndUpdate();
      // Runs after EndUpdate so the rebuilt groups exist before remembered collapses are applied.
      collapseRows();
      selectTableRows(selectedIndicies);
    }

    private void selectTableRows(IEnumerable<int> rowIdencies) {
      if (rowIdencies == null) {
        throw new ArgumentNullException("rowIdencies");
      }
      _tableModel.Selections.Clear();

      //add items to select
      foreach (int rowId in rowIdencies) {
        // Selects the one cell in column 0 of each row; the table uses full-row selection.
        _tableModel.Selections.AddCells(rowId, 0, rowId, 0);
      }
    }

    private void onFrameChangedHandler(object sender, EventArgs args) {
      // Invoke runs the frame update on the control's UI thread and waits for it to finish.
      Invoke(new MethodInvoker(() => _imageAnimator.UpdateFrames(_downloadIndicatorImage)));

      _table.Invalidate();//IMPORTANT, rendering may be overlapped
    }

    private void _menuItemRemoveFromList_Click(object sender, EventArgs e) {
      // Passes the table's current selection, which by the menu's visibility rule holds no group
      // rows when the item can be clicked.
      EventHandlingHelper.RaiseEvent(RemoveFromListRequested, this, new SelectionEventArgs(_table.SelectedIndicies));
    }

    private void _table_CellButtonClicked(object sender, CellButtonEventArgs e) {
      // Wraps the clicked row's index as a one-element selection.
      EventHandlingHelper.RaiseEvent(RowButtonClicked, this, new SelectionEventArgs(e.Row));
    }

    private void _table_SelectionChanged(object sender, XPTable.Events.SelectionEventArgs e) {
      // Updates the menu before raising the event so handlers see the matching menu state.
      setContextMenuItemsVisibility(e.NewSelectedIndicies);
      EventHandlingHelper.RaiseEvent(SelectionChanged, this, new SelectionEventArgs(e.NewSelectedIndicies));
    }

    private void _table_ExpandSubRowsChanged(object sender, RowEventArgs e) {
      if (_ignoreExpandSubRowsEvent) {
        return;
      }
      if (e.EventType != RowEventType.ExpandSubRowsChanged) {
        return;
      }
      // Only top-level group rows are tracked, and they are tracked by their group's description.
      if (e.Row.Parent != null) {
        return;
      }

      // A collapse remembers the group's description and an expand forgets it, so the state
      // survives the next refill.
      if (!e.Row.ExpandSubRows) {
        _collapsedGroupDescriptions.Add(((CableConfiguration)e.Row.Tag).UserConfigurationDescription);
      } else {
        // Remove drops only the first matching description.
        _collapsedGroupDescriptions.Remove(((CableConfiguration)e.Row.Tag).UserConfigurationDescription);
      }

      // Raised only for user changes to group rows, never for the collapses collapseRows makes.
      EventHandlingHelper.RaiseEvent(RowsExpandedOrCollapsed, this, EventArgs.Empty);
    }

    //Overriden to satisfy FXCOP
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "FXCop: Implementation is ok")]
    protected override void Dispose(bool disposing) {
      if (disposing) {
        // Stops the animator before the base class disposes the control, so no further frame
        // updates are started through it.
        _imageAnimator.StopAnimate();
      }
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the context menu is attached to the table, which fills the control, and the
    /// table's selection, button and expand events are wired to the handlers above.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      XPTable.Models.DataSourceColumnBinder dataSourceColumnBinder1 = new XPTable.Models.DataSourceColumnBinder();
      XPTable.Renderers.DragDropRenderer dragDropRenderer1 = new XPTable.Renderers.DragDropRenderer();
      this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this._menuItemRemoveFromList = new System.Windows.Forms.ToolStripMenuItem();
      this._table = new XPTable.Models.Table();
      this._columnModel = new XPTable.Models.ColumnModel();
      this._tableModel = new XPTable.Models.TableModel();
      _contextMenuStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._table)).BeginInit();
      this.SuspendLayout();
      // 
      // _contextMenuStrip
      // 
      this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuItemRemoveFromList});
      this._contextMenuStrip.Name = "_contextMenuStrip";
      this._contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this._contextMenuStrip.Size = new System.Drawing.Size(166, 26);
      // 
      // _menuItemRemoveFromList
      // 
      this._menuItemRemoveFromList.Name = "_menuItemRemoveFromList";
      this._menuItemRemoveFromList.Size = new System.Drawing.Size(165, 22);
      this._menuItemRemoveFromList.Text = "Remove from list";
      this._menuItemRemoveFromList.Visible = false;
      this._menuItemRemoveFromList.Click += new System.EventHandler(this._menuItemRemoveFromList_Click);
      // 
      // _table
      // 
      this._table.BorderColor = System.Drawing.Color.Black;
      this._table.ColumnModel = this._columnModel;
      this._table.ContextMenuStrip = this._contextMenuStrip;
      this._table.DataMember = null;
      this._table.DataSourceColumnBinder = dataSourceColumnBinder1;
      this._table.Dock = System.Windows.Forms.DockStyle.Fill;
      dragDropRenderer1.ForeColor = System.Drawing.Color.Red;
      this._table.DragDropRenderer = dragDropRenderer1;
      this._table.EnableWordWrap = true;
      this._table.FullRowSelect = true;
      this._table.GridLines = XPTable.Models.GridLines.Rows;
      this._table.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this._table.HScrollBarDisabled = false;
      this._table.Location = new System.Drawing.Point(0, 0);
      this._table.MultiSelect = true;
      this._table.Name = "_table";
      this._table.NoItemsText = "";
      this._table.ShowSelectionRectangle = false;
      this._table.Size = new System.Drawing.Size(366, 264);
      this._table.TabIndex = 0;
      this._table.TableModel = this._tableModel;
      this._table.Text = "table1";
      this._table.ToolTipAutomaticDelay = 50;
      this._table.ToolTipAutoPopDelay = 900;
      this._table.ToolTipInitialDelay = 50;
      this._table.ToolTipShowAlways = true;
      this._table.UnfocusedBorderColor = System.Drawing.Color.Black;
      this._table.ExpandSubRowsChanged += new XPTable.Events.RowEventHandler(this._table_ExpandSubRowsChanged);
      this._table.SelectionChanged += new XPTable.Events.SelectionEventHandler(this._table_SelectionChanged);
      this._table.CellButtonClicked += new XPTable.Events.CellButtonEventHandler(this._table_CellButtonClicked);
      // 
      // MacroManagerControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this._table);
      this.Name = "MacroManagerControl";
      this.Size = new System.Drawing.Size(366, 264);
      _contextMenuStrip.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._table)).EndInit();
      this.ResumeLayout(false);

    }
  }
}

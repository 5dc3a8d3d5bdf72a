// Stand-in for the XPTable table control (third-party, not served): the table model (rows with their
// sub rows, cells, selection) and the column model that the GUI part (Quadato.QuariLio.QuickPin.Gui) fills.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XPTable.Renderers;

namespace XPTable.Models {
  public enum GridLines {
    None,
    Rows,
  }

  public enum ColumnAlignment {
    Left,
    Right,
  }

  public class DataSourceColumnBinder {
  }

  public class TableModel {
    public TableModel() {
      Rows = new RowCollection(this);
      Selections = new Selection(this);
    }

    /// <summary>
    /// All rows in display order: each sub row follows its parent row, shown or not.
    /// </summary>
    public RowCollection Rows { get; private set; }

    public Selection Selections { get; private set; }

    internal Table Table { get; set; }
  }

  public class RowCollection : IEnumerable {
    private readonly List<Row> _rows = new List<Row>();
    private readonly TableModel _model;
    private readonly Row _parent;

    internal RowCollection(TableModel model) {
      _model = model;
    }

    internal RowCollection(Row parent) {
      _parent = parent;
    }

    public int Count {
      get { return _rows.Count; }
    }

    public Row this[int index] {
      get { return _rows[index]; }
    }

    public int IndexOf(Row row) {
      return _rows.IndexOf(row);
    }

    public void Add(Row row) {
      if (_parent == null) {
        insert(_rows.Count, row);
        return;
      }
      row.Parent = _parent;
      _rows.Add(row);
      // A sub row also takes its place in the table model's rows, after its parent's earlier sub rows.
      TableModel model = _parent.TableModel;
      if (model != null) {
        model.Rows.insert(model.Rows.IndexOf(_parent) + _rows.Count, row);
      }
    }

    public void Clear() {
      _rows.Clear();
      _model.Selections.Clear();
      refreshTable();
    }

    public IEnumerator GetEnumerator() {
      return _rows.GetEnumerator();
    }

    private void insert(int index, Row row) {
      _rows.Insert(index, row);
      row.TableModel = _model;
      refreshTable();
    }

    private void refreshTable() {
      if (_model.Table != null) {
        _model.Table.RefreshRows();
      }
    }
  }

  public class Selection {
    private readonly TableModel _model;
    private readonly List<Row> _rows = new List<Row>();

    internal Selection(TableModel model) {
      _model = model;
    }

    /// <summary>
    /// The selected rows in table order.
    /// </summary>
    public Row[] SelectedItems {
      get { return _rows.OrderBy(row => _model.Rows.IndexOf(row)).ToArray(); }
    }

    public void Clear() {
      Set(new Row[0]);
    }

    /// <summary>
    /// Adds the rows from row1 to row2 to the selection; a selected cell selects its whole row.
    /// Rows beyond the model's rows are left out.
    /// </summary>
    public void AddCells(int row1, int column1, int row2, int column2) {
      IEnumerable<int> indicies = Enumerable.Range(row1, row2 - row1 + 1).Where(index => index < _model.Rows.Count);
      Set(_rows.Concat(indicies.Select(index => _model.Rows[index])));
    }

    internal void Set(IEnumerable<Row> rows) {
      List<Row> selected = rows.Distinct().ToList();
      if (selected.Count == _rows.Count && !selected.Except(_rows).Any()) {
        return;
      }
      _rows.Clear();
      _rows.AddRange(selected);
      if (_model.Table != null) {
        _model.Table.OnSelectionChanged();
      }
    }
  }

  public class Row {
    private bool _expandSubRows = true;

    public Row() {
      Cells = new List<Cell>();
      SubRows = new RowCollection(this);
    }

    public object Tag { get; set; }

    public int Height { get; set; }

    public List<Cell> Cells { get; private set; }

    public RowCollection SubRows { get; private set; }

    /// <summary>
    /// The row whose sub row this is; null for a top-level row.
    /// </summary>
    public Row Parent { get; internal set; }

    /// <summary>
    /// Whether the sub rows are shown; a change raises the table's ExpandSubRowsChanged.
    /// </summary>
    public bool ExpandSubRows {
      get { return _expandSubRows; }
      set {
        if (_expandSubRows == value) {
          return;
        }
        _expandSubRows = value;
        if (TableModel != null && TableModel.Table != null) {
          TableModel.Table.OnExpandSubRowsChanged(this);
        }
      }
    }

    internal TableModel TableModel { get; set; }
  }

  public class Cell {
    /// <summary>
    /// Draws this cell; when null, the column's renderer does.
    /// </summary>
    public CellRenderer Renderer { get; protected set; }

    internal object RendererData { get; set; }
  }

  public class ColumnModel {
    public ColumnModel() {
      Columns = new List<Column>();
    }

    public List<Column> Columns { get; private set; }

    public CellRenderer GetCellRenderer(int column) {
      return Columns[column].Renderer;
    }
  }

  public abstract class Column {
    protected Column(CellRenderer renderer) {
      Renderer = renderer;
    }

    public bool Editable { get; set; }
    public bool IsTextTrimmed { get; set; }
    public bool Sortable { get; set; }
    public bool Resizable { get; set; }
    public int Width { get; set; }
    public ColumnAlignment Alignment { get; set; }

    internal CellRenderer Renderer { get; private set; }
  }

  /// <summary>
  /// A column whose cells can expand and collapse their row's sub rows.
  /// </summary>
  public class GroupColumn : Column {
    public GroupColumn()
      : base(new GroupCellRenderer()) {
    }
  }
}

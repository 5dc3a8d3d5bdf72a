// Stands in for Excel's worksheet, cells, comments and names (Microsoft.Office.Interop.Excel), over an
// NPOI sheet. Rows and columns are 1-based as in Excel. A comment's shape name, by which ExcelTools finds
// its marker comments, is the comment's text (without the "Author:" line Excel puts in front).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.OpenXmlFormats.Dml.Spreadsheet;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
	public class _Worksheet
	{
		internal readonly _Workbook Workbook;
		internal readonly XSSFSheet Sheet;

		internal _Worksheet(_Workbook workbook, XSSFSheet sheet)
		{
			Workbook = workbook;
			Sheet = sheet;
		}

		/// <summary>All cells of the sheet; Cells[row, column] is one cell.</summary>
		public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

		/// <summary>Range[name or address], as Excel's indexed Range property.</summary>
		public Range Range { get { return Cells; } }

		public Comments Comments { get { return new Comments(this); } }
		public Names Names { get { return new Names(this); } }
		public Shapes Shapes { get { return new Shapes(this); } }

		public object TextBoxes(object Index)
		{
			return new TextBoxes(this);
		}

		public object Pictures(object Index)
		{
			return new Pictures(this);
		}

		public object GroupObjects(object Index)
		{
			return new GroupObjects(this);
		}

		/// <summary>
		/// A defined name of this sheet or of the workbook (case-insensitive, as Excel), or an A1
		/// address such as "B3" or "A5:A5". Anything else throws, as Excel does.
		/// </summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			string reference = (string)Cell1;
			int sheetIndex = Workbook.Book.GetSheetIndex(Sheet);
			IName name = Workbook.Book.GetAllNames().FirstOrDefault(n => string.Equals(n.NameName, reference, StringComparison.OrdinalIgnoreCase)
				&& (n.SheetIndex == sheetIndex || n.SheetIndex == -1));
			if (name != null)
				reference = name.RefersToFormula;
			else if (!Regex.IsMatch(reference, @"^\$?[A-Za-z]{1,3}\$?\d+(:\$?[A-Za-z]{1,3}\$?\d+)?$"))
				throw new ArgumentException(string.Format("'{0}' is neither a name nor a cell address.", reference));
			AreaReference area = new AreaReference(reference, NPOI.SS.SpreadsheetVersion.EXCEL2007);
			return new Range(this, area.FirstCell.Row + 1, area.FirstCell.Col + 1, area.LastCell.Row + 1, area.LastCell.Col + 1);
		}

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
			object CreateBackup, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
		{
			Workbook.SaveAs((string)Filename);
		}

		private const float EmuPerPoint = 12700f;

		internal float ColumnWidth(int column)
		{
			return (float)Sheet.GetColumnWidthInPixels(column) * 0.75f;
		}

		internal float RowHeight(int row)
		{
			IRow sheetRow = Sheet.GetRow(row);
			return sheetRow == null ? Sheet.DefaultRowHeightInPoints : sheetRow.HeightInPoints;
		}

		/// <summary>Points from the sheet's edge to the offset (EMU) in column or row index (0-based).</summary>
		internal float Points(int index, int offset, Func<int, float> size)
		{
			float points = 0;
			for (int i = 0; i < index; i++)
				points += size(i);
			return points + offset / EmuPerPoint;
		}

		/// <summary>The column or row (0-based) and the offset in it (EMU) at the given points from the sheet's edge.</summary>
		internal void Locate(float points, Func<int, float> size, out int index, out int offset)
		{
			index = 0;
			while (points >= size(index))
				points -= size(index++);
			offset = (int)(points * EmuPerPoint);
		}

		internal uint IdOf(IEG_Anchor anchor)
		{
			if (anchor.sp != null) return anchor.sp.nvSpPr.cNvPr.id;
			if (anchor.picture != null) return anchor.picture.nvPicPr.cNvPr.id;
			if (anchor.groupShape != null) return anchor.groupShape.nvGrpSpPr.cNvPr.id;
			if (anchor.connector != null) return anchor.connector.nvCxnSpPr.cNvPr.id;
			return anchor.graphicFrame == null ? 0 : anchor.graphicFrame.nvGraphicFramePr.cNvPr.id;
		}

		/// <summary>
		/// Moves all rows from first (0-based) to the sheet's end by count, as Excel's insert (count &gt; 0)
		/// or delete (count &lt; 0, after the deleted rows were emptied) does: NPOI moves the cells, the names
		/// and the comments; the drawings' anchors and the comment boxes are moved here.
		/// </summary>
		internal void MoveRows(int first, int count)
		{
			int last = NPOI.SS.SpreadsheetVersion.EXCEL2007.LastRowIndex;
			if (count > 0)
				Sheet.ShiftRows(first, last - count, count, true, false);
			else
				Sheet.ShiftRows(first - count, last, count, true, false);
			XSSFDrawing drawing = (XSSFDrawing)Sheet.DrawingPatriarch;
			if (drawing == null)
				return;
			foreach (CT_TwoCellAnchor anchor in drawing.GetCTDrawing().CellAnchors.OfType<CT_TwoCellAnchor>())
			{
				anchor.from.row = moved(anchor.from.row, first, count);
				anchor.to.row = moved(anchor.to.row, first, count);
			}
			// A comment's box keeps its anchor when NPOI moves the comment, so it is made anew where it belongs.
			foreach (CellAddress address in Sheet.GetCellComments().Keys.ToList())
			{
				IComment comment = Sheet.GetCellComment(address);
				IClientAnchor anchor = comment.ClientAnchor;
				if (anchor == null)
					continue;
				int row1 = moved(anchor.Row1, first, count), row2 = moved(anchor.Row2, first, count);
				if (row1 == anchor.Row1 && row2 == anchor.Row2)
					continue;
				IComment box = drawing.CreateCellComment(new XSSFClientAnchor(anchor.Dx1, anchor.Dy1, anchor.Dx2, anchor.Dy2,
					anchor.Col1, row1, anchor.Col2, row2));
				box.Author = comment.Author;
				box.String = comment.String;
				box.Visible = comment.Visible;
				ICell cell = Cell(address.Row + 1, address.Column + 1);
				cell.RemoveCellComment();
				cell.CellComment = box;
			}
		}

		/// <summary>A row index after MoveRows(first, count); a row that was deleted gives first.</summary>
		private static int moved(int row, int first, int count)
		{
			return row < first ? row : Math.Max(first, row + count);
		}

		internal ICell Cell(int row, int column)
		{
			IRow sheetRow = Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1);
			return sheetRow.GetCell(column - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
		}
	}

	public class Range
	{
		private readonly _Worksheet _worksheet;
		private int _row, _column, _lastRow, _lastColumn;

		internal Range(_Worksheet worksheet, int row, int column, int lastRow, int lastColumn)
		{
			_worksheet = worksheet;
			_row = row;
			_column = column;
			_lastRow = lastRow;
			_lastColumn = lastColumn;
		}

		public int Row { get { return _row; } }
		public int Column { get { return _column; } }

		/// <summary>The cell at row and column counted from this range's first cell; setting it sets its value.</summary>
		public object this[object row, object column]
		{
			get
			{
				int r = _row + Convert.ToInt32(row) - 1, c = _column + Convert.ToInt32(column) - 1;
				return new Range(_worksheet, r, c, r, c);
			}
			set { ((Range)this[row, column]).Value2 = value; }
		}

		public Range this[object cell]
		{
			get { return _worksheet.get_Range(cell, Type.Missing); }
		}

		public Range EntireRow { get { return new Range(_worksheet, _row, 1, _lastRow, 16384); } }

		public Font Font { get { return new Font(_worksheet.Cell(_row, _column).CellStyle.GetFont(_worksheet.Workbook.Book)); } }

		/// <summary>
		/// The value of the range's first cell: a double, string or bool, or null when empty. Text that
		/// reads as a number (en-US style) is stored as a number, as Excel does.
		/// </summary>
		public object Value2
		{
			get
			{
				ICell cell = _worksheet.Sheet.GetRow(_row - 1)?.GetCell(_column - 1);
				if (cell == null)
					return null;
				switch (cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType)
				{
					case CellType.Numeric: return cell.NumericCellValue;
					case CellType.String: return cell.StringCellValue;
					case CellType.Boolean: return cell.BooleanCellValue;
					default: return null;
				}
			}
			set
			{
				ICell cell = _worksheet.Cell(_row, _column);
				double number;
				if (value == null)
					cell.SetBlank();
				else if (value is bool)
					cell.SetCellValue((bool)value);
				else if (value is string && !double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					cell.SetCellValue((string)value);
				else
					cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
		}

		internal string Address
		{
			get { return new CellRangeAddress(_row - 1, _lastRow - 1, _column - 1, _lastColumn - 1).FormatAsString(_worksheet.Sheet.SheetName, true); }
		}

		/// <summary>Inserts as many rows above this range as it spans (xlShiftDown); the range follows its shifted cells.</summary>
		public object Insert(object Shift, object CopyOrigin)
		{
			int count = _lastRow - _row + 1;
			_worksheet.MoveRows(_row - 1, count);
			_row += count;
			_lastRow += count;
			return true;
		}

		/// <summary>Deletes the rows of this range; the rows below move up (xlShiftUp).</summary>
		public object Delete(object Shift)
		{
			int count = _lastRow - _row + 1;
			ClearComments();
			for (int r = _row - 1; r < _lastRow; r++)
			{
				IRow row = _worksheet.Sheet.GetRow(r);
				if (row != null)
					_worksheet.Sheet.RemoveRow(row);
			}
			_worksheet.MoveRows(_row - 1, -count);
			return true;
		}

		/// <summary>Copies values, formulas and styles of this range's rows to the rows of the destination.</summary>
		public object Copy(object Destination)
		{
			Range destination = (Range)Destination;
			for (int r = 0; r <= _lastRow - _row; r++)
			{
				IRow source = _worksheet.Sheet.GetRow(_row - 1 + r);
				if (source == null)
					continue;
				XSSFRow target = (XSSFRow)(_worksheet.Sheet.GetRow(destination._row - 1 + r) ?? _worksheet.Sheet.CreateRow(destination._row - 1 + r));
				target.CopyRowFrom(source, new CellCopyPolicy());
			}
			return true;
		}

		public object ClearComments()
		{
			foreach (Comment comment in _worksheet.Comments)
			{
				if (comment.Row >= _row && comment.Row <= _lastRow && comment.Column >= _column && comment.Column <= _lastColumn)
					comment.Delete();
			}
			return null;
		}
	}

	/// <summary>A cell's font; the stand-in only hands it on.</summary>
	public class Font
	{
		internal readonly IFont Cellfont;

		internal Font(IFont font)
		{
			Cellfont = font;
		}
	}

	public class Comments : IEnumerable
	{
		private readonly _Worksheet _worksheet;

		internal Comments(_Worksheet worksheet)
		{
			_worksheet = worksheet;
		}

		/// <summary>The comments in row, then column order, as a snapshot.</summary>
		public IEnumerator GetEnumerator()
		{
			List<Comment> comments = new List<Comment>();
			foreach (KeyValuePair<CellAddress, IComment> pair in _worksheet.Sheet.GetCellComments().OrderBy(p => p.Key.Row).ThenBy(p => p.Key.Column))
				comments.Add(new Comment(_worksheet, pair.Key.Row + 1, pair.Key.Column + 1, pair.Value));
			return comments.GetEnumerator();
		}
	}

	public class Comment
	{
		private readonly _Worksheet _worksheet;
		private readonly IComment _comment;
		internal readonly int Row, Column;

		internal Comment(_Worksheet worksheet, int row, int column, IComment comment)
		{
			_worksheet = worksheet;
			Row = row;
			Column = column;
			_comment = comment;
		}

		/// <summary>The cell the comment is attached to.</summary>
		public object Parent { get { return new Range(_worksheet, Row, Column, Row, Column); } }

		public Shape Shape
		{
			get
			{
				string text = _comment.String == null ? "" : _comment.String.String;
				if (!string.IsNullOrEmpty(_comment.Author) && text.StartsWith(_comment.Author + ":"))
					text = text.Substring(_comment.Author.Length + 1);
				return new Shape(text.Trim());
			}
		}

		public void Delete()
		{
			_worksheet.Cell(Row, Column).RemoveCellComment();
		}
	}

	public class Names
	{
		private readonly _Worksheet _worksheet;

		internal Names(_Worksheet worksheet)
		{
			_worksheet = worksheet;
		}

		/// <summary>Adds a name of this worksheet for the range RefersTo; an invalid or taken name throws.</summary>
		public void Add(object Name, object RefersTo, object Visible, object MacroType, object ShortcutKey, object Category,
			object NameLocal, object RefersToLocal, object CategoryLocal, object RefersToR1C1, object RefersToR1C1Local)
		{
			IName name = _worksheet.Workbook.Book.CreateName();
			try
			{
				name.SheetIndex = _worksheet.Workbook.Book.GetSheetIndex(_worksheet.Sheet);
				name.NameName = (string)Name;
				name.RefersToFormula = ((Range)RefersTo).Address;
			}
			catch
			{
				_worksheet.Workbook.Book.RemoveName(name);
				throw;
			}
		}
	}
}

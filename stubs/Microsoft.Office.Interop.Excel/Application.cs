// Stands in for Excel (a host program, reached through Microsoft.Office.Interop.Excel): the application,
// its workbooks and the enums that Quadato.Core's ExcelTools and ExcelWrapperBase call. A workbook is an .xlsx
// file opened, changed and saved through NPOI; there is no Excel process and no window.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Core
{
	public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
}

namespace Microsoft.Office.Interop.Excel
{
	public enum XlPlacement { xlMove = 2 }
	public enum XlInsertShiftDirection { xlShiftDown = -4121 }
	public enum XlDeleteShiftDirection { xlShiftUp = -4162 }
	public enum XlFileFormat { xlOpenXMLWorkbook = 51 }
	public enum XlSaveAsAccessMode { xlNoChange = 1 }

	public class Application
	{
		private readonly Workbooks _workbooks = new Workbooks();

		/// <summary>The stand-in has no window: 0.</summary>
		public int Hwnd { get { return 0; } }
		public string Version { get { return "NPOI " + typeof(XSSFWorkbook).Assembly.GetName().Version; } }
		public bool DisplayAlerts { get; set; }
		public bool DisplayInfoWindow { get; set; }
		public bool Visible { get; set; }
		public Workbooks Workbooks { get { return _workbooks; } }

		public void Quit()
		{
			_workbooks.Close();
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks
	{
		private readonly List<_Workbook> _open = new List<_Workbook>();

		/// <summary>A new workbook holding a copy of the template file; it has no file name until SaveAs.</summary>
		public _Workbook Add(object Template)
		{
			_Workbook workbook = new _Workbook((string)Template);
			_open.Add(workbook);
			return workbook;
		}

		public void Close()
		{
			_open.Clear();
		}
	}

	public class _Workbook
	{
		internal readonly XSSFWorkbook Book;
		private readonly Sheets _worksheets;
		private string _fullName;

		internal _Workbook(string template)
		{
			using (FileStream stream = File.OpenRead(template))
				Book = new XSSFWorkbook(stream);
			_worksheets = new Sheets(this);
		}

		public string Author
		{
			get { return Book.GetProperties().CoreProperties.Creator; }
			set { Book.GetProperties().CoreProperties.Creator = value; }
		}

		public Sheets Worksheets { get { return _worksheets; } }

		/// <summary>Writes the workbook to the file it was last saved as.</summary>
		public void Save()
		{
			if (_fullName == null)
				throw new InvalidOperationException("The workbook has not been saved under a name yet.");
			SaveAs(_fullName);
		}

		internal void SaveAs(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
				Book.Write(stream, true);
			_fullName = fileName;
		}
	}

	public class Sheets
	{
		private readonly _Workbook _workbook;

		internal Sheets(_Workbook workbook)
		{
			_workbook = workbook;
		}

		/// <summary>1-based, as in Excel.</summary>
		public object this[object index]
		{
			get { return new _Worksheet(_workbook, (XSSFSheet)_workbook.Book.GetSheetAt(Convert.ToInt32(index) - 1)); }
		}
	}
}

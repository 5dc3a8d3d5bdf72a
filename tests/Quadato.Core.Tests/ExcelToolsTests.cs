using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using NUnit.Framework;
using Quadato.Core.Tools;

namespace Quadato.Core.Tests
{
	/// <summary>
	/// The worksheet tools on a workbook file, made by the test: comments "Length" (B3), "Note" (B4),
	/// "Row" (A5, a header above the template row "line" and "Footer"), "CellTotal" and "CellSum" (D8, D9),
	/// "Dup" (E2, E3) and "Bad name" (F2); the workbook name "Total" (D10); text boxes "Box" (rows 2-10)
	/// and "Below" (rows 12-14).
	/// </summary>
	[TestFixture]
	public class ExcelToolsTests
	{
		private string _dir;
		private _Workbook _workbook;

		[SetUp]
		public void MakeTemplate()
		{
			_dir = Path.Combine(Path.GetTempPath(), "excel-tools-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_dir);
			XSSFWorkbook book = new XSSFWorkbook();
			XSSFSheet sheet = (XSSFSheet)book.CreateSheet("Order");
			XSSFDrawing drawing = (XSSFDrawing)sheet.CreateDrawingPatriarch();
			addComment(sheet, drawing, 2, 1, "Length", "Length:");
			addComment(sheet, drawing, 3, 1, "Note", null);
			addComment(sheet, drawing, 4, 0, "Row", "Header");
			sheet.CreateRow(5).CreateCell(0).SetCellValue("line");
			sheet.CreateRow(6).CreateCell(0).SetCellValue("Footer");
			addComment(sheet, drawing, 7, 3, "CellTotal", null);
			addComment(sheet, drawing, 8, 3, "CellSum", null);
			addComment(sheet, drawing, 1, 4, "Dup", null);
			addComment(sheet, drawing, 2, 4, "Dup", null);
			addComment(sheet, drawing, 1, 5, "Bad name", null);
			IName total = book.CreateName();
			total.NameName = "Total";
			total.RefersToFormula = "Order!$D$10";
			drawing.CreateTextbox(new XSSFClientAnchor(0, 0, 0, 0, 5, 1, 9, 9)).Name = "Box";
			drawing.CreateTextbox(new XSSFClientAnchor(0, 0, 0, 0, 0, 11, 2, 13)).Name = "Below";
			save(book, Path.Combine(_dir, "template.xlsx"));
		}

		[TearDown]
		public void RemoveFiles()
		{
			Directory.Delete(_dir, true);
		}

		private static void addComment(ISheet sheet, IDrawing drawing, int row, int column, string text, string cellText)
		{
			ICell cell = (sheet.GetRow(row) ?? sheet.CreateRow(row)).CreateCell(column);
			if (cellText != null)
				cell.SetCellValue(cellText);
			IComment comment = drawing.CreateCellComment(new XSSFClientAnchor(0, 0, 0, 0, column + 1, row, column + 3, row + 3));
			comment.Author = "Tester";
			comment.String = new XSSFRichTextString("Tester:\n" + text);
			cell.CellComment = comment;
		}

		private static void save(IWorkbook book, string fileName)
		{
			using (FileStream stream = File.Create(fileName))
				book.Write(stream, false);
		}

		private _Worksheet open()
		{
			_workbook = new ApplicationClass().Workbooks.Add(Path.Combine(_dir, "template.xlsx"));
			return (_Worksheet)_workbook.Worksheets[1];
		}

		/// <summary>Saves as ExcelWrapperBase does and reads the saved file back.</summary>
		private ISheet saveAndReopen(_Worksheet worksheet)
		{
			string target = Path.Combine(_dir, "target.xlsx");
			worksheet.SaveAs(target, XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, false, false,
				XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing);
			_workbook.Save();
			using (FileStream stream = File.OpenRead(target))
				return new XSSFWorkbook(stream).GetSheetAt(0);
		}

		private static string text(ISheet sheet, int row, int column)
		{
			ICell cell = sheet.GetRow(row)?.GetCell(column);
			return cell == null ? null : cell.ToString();
		}

		[Test]
		public void CellsFoundByCommentMarkersAreReadAndWritten()
		{
			_Worksheet worksheet = open();

			Assert.IsTrue(ExcelTools.SetTextByComment(worksheet, "length", "12.5", CellOffset.Right, false));
			Assert.AreEqual("Length:", ExcelTools.GetTextByComment(worksheet, "Length"));
			ExcelTools.SetCellTextByComment(worksheet, "Note", "cut twice");
			ExcelTools.RemoveComments(worksheet, "LENGTH");

			ISheet saved = saveAndReopen(worksheet);
			Assert.AreEqual(12.5, saved.GetRow(2).GetCell(2).NumericCellValue);
			Assert.AreEqual("cut twice", text(saved, 3, 1));
			CollectionAssert.AreEquivalent(new[] { "A5", "D8", "D9", "E2", "E3", "F2" }, saved.GetCellComments().Keys.Select(a => a.FormatAsString()));
		}

		[Test]
		public void NamedCellsAreMadeFromCommentsAndWrittenByName()
		{
			_Worksheet worksheet = open();

			ExcelTools.NameCellsByComments(worksheet, new Regex("^Cell"), true);
			Assert.IsTrue(ExcelTools.SetTextByCellName(worksheet, "CellTotal", "7"));
			Assert.IsTrue(ExcelTools.SetTextByCellName(worksheet, "Total", "below", CellOffset.Below));
			Assert.AreEqual("7", ExcelTools.GetTextByCellName(worksheet, "CellTotal"));
			Assert.AreEqual(9, ExcelTools.GetCellLocation(worksheet, "CellSum").Row);
			ExcelTools.DeleteRowName(worksheet, "CellSum");

			ISheet saved = saveAndReopen(worksheet);
			Assert.AreEqual(7, saved.GetRow(7).GetCell(3).NumericCellValue);
			Assert.AreEqual("below", text(saved, 9, 3), "the row of CellSum is gone, so row 11 moved up");
			Assert.IsFalse(saved.GetCellComments().Keys.Any(a => a.Column == 3));
			Assert.AreEqual("Order!$D$8", saved.Workbook.GetName("CellTotal").RefersToFormula);
		}

		[Test]
		public void RowsAreInsertedBelowACommentMarkerAndDeletedWithAllThatLiesBelowThem()
		{
			_Worksheet worksheet = open();
			using (RowsSheet sheet = new RowsSheet(worksheet))
				sheet.InsertBelow("Row", 2);
			Assert.AreEqual(12, ExcelTools.GetCellLocation(worksheet, "Total").Row);
			ExcelTools.DeleteRow(worksheet, "CellTotal");

			ISheet saved = saveAndReopen(worksheet);
			CollectionAssert.AreEqual(new[] { "Header", "line", "line", "line", "Footer" }, Enumerable.Range(4, 5).Select(r => text(saved, r, 0)));
			Assert.AreEqual(1, saved.GetCellComments().Keys.Count(a => a.Column == 0), "copies carry no marker comment");
			CollectionAssert.AreEquivalent(new[] { "D10" }, saved.GetCellComments().Keys.Where(a => a.Column == 3).Select(a => a.FormatAsString()));
			Assert.AreEqual(9, saved.GetCellComment(new CellAddress("D10")).ClientAnchor.Row1, "the comment's box moved with it");
			Assert.AreEqual("Order!$D$11", saved.Workbook.GetName("Total").RefersToFormula);
			XSSFShape below = ((XSSFDrawing)saved.DrawingPatriarch).GetShapes().Single(s => s.Name == "Below");
			Assert.AreEqual(12, ((XSSFClientAnchor)below.GetAnchor()).Row1);
		}

		[Test]
		public void TextBoxesGetTextAndPictures()
		{
			string wide = picture("wide.png", 40, 20), tall = picture("tall.png", 10, 40);
			_Worksheet worksheet = open();
			TextBox box = ExcelTools.GetTextBox(worksheet, "Box");

			ExcelTools.SetTextBoxText(worksheet, "Box", "Casing");
			Shape photo = ExcelTools.InsertPicture(worksheet, "Box", wide, "Photo");
			float height = photo.Height;
			Assert.AreEqual(box.Width - 4, photo.Width, 0.5);
			Assert.AreEqual((box.Width - 4) / 2, height, 0.5);
			Assert.AreEqual(box.Top + box.Height / 2, photo.Top + height / 2, 0.5);
			ExcelTools.ReplaceImage(worksheet, "Photo", tall, false);
			Shape replaced = ExcelTools.GetShape(worksheet, "Photo");
			Assert.AreEqual(height, replaced.Height, 0.5);
			Assert.AreEqual(height / 4, replaced.Width, 0.5);

			ISheet saved = saveAndReopen(worksheet);
			XSSFShape[] shapes = ((XSSFDrawing)saved.DrawingPatriarch).GetShapes().ToArray();
			CollectionAssert.AreEqual(new[] { "Box", "Below", "Photo" }, shapes.Select(s => s.Name));
			Assert.AreEqual("Casing", ((XSSFSimpleShape)shapes[0]).Text);
			Assert.AreEqual(10, ((XSSFPicture)shapes[2]).GetImageDimension().Width);
			// Unscaled, a picture fills the box.
			Shape filled = ExcelTools.InsertPicture(worksheet, "Box", tall, "Filled", false);
			Assert.AreEqual(box.Width, filled.Width, 0.5);
			Assert.AreEqual(box.Height, filled.Height, 0.5);
		}

		private string picture(string name, int width, int height)
		{
			string fileName = Path.Combine(_dir, name);
			using (Bitmap bitmap = new Bitmap(width, height))
				bitmap.Save(fileName, ImageFormat.Png);
			return fileName;
		}

		[Test]
		public void MissingOrInvalidElementsAreReported()
		{
			_Worksheet worksheet = open();

			Assert.Throws<ElementNotFoundException>(() => ExcelTools.SetTextByComment(worksheet, "Nothing", "x"));
			Assert.IsInstanceOf<ArgumentException>(Assert.Throws<ElementNotFoundException>(() => ExcelTools.GetTextByCellName(worksheet, "Nothing")).InnerException);
			Assert.IsNull(ExcelTools.InsertPicture(worksheet, "Nothing", picture("p.png", 2, 2), "P"));
			Assert.Throws<ElementNameNotValidException>(() => ExcelTools.NameCellsByComments(worksheet, new Regex("^Bad"), false));
			Assert.Throws<ArgumentException>(() => ExcelTools.NameCellsByComments(worksheet, new Regex("^Dup"), false));
		}

		/// <summary>A document of ExcelWrapperBase on an opened worksheet, as CreateDocument would hold it.</summary>
		private class RowsSheet : ExcelWrapperBase
		{
			public RowsSheet(_Worksheet worksheet)
			{
				typeof(ExcelWrapperBase).GetField("_worksheet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, worksheet);
			}

			public void InsertBelow(string commentName, int count)
			{
				InsertRowsBelowByComment(commentName, count);
			}

			protected override void OnAfterWorkbookSaved() { }
			protected override void OnPopulateWorksheetWithData() { }
			protected override void OnExceptionThrowDuringDocumentCreation() { }
		}
	}
}

// Stands in for Excel's drawing objects (Microsoft.Office.Interop.Excel): shapes, text boxes, pictures
// and groups of a worksheet's NPOI drawing, found by name; their place and size in points, worked out
// from the cell anchors and the sheet's column widths and row heights.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using NPOI.OpenXmlFormats.Dml.Spreadsheet;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>What Shape, TextBox, Picture and GroupObject share: a drawing shape's name, place and size.</summary>
	public abstract class DrawingObject
	{
		internal readonly _Worksheet Worksheet;
		internal readonly XSSFShape DrawingShape;

		internal DrawingObject(_Worksheet worksheet, XSSFShape shape)
		{
			Worksheet = worksheet;
			DrawingShape = shape;
		}

		public virtual string Name
		{
			get { return DrawingShape.Name; }
			set { DrawingShape.Name = value; }
		}

		public float Left { get { return Worksheet.Points(Anchor.Col1, Anchor.Dx1, Worksheet.ColumnWidth); } }
		public float Top { get { return Worksheet.Points(Anchor.Row1, Anchor.Dy1, Worksheet.RowHeight); } }
		public float Width { get { return Worksheet.Points(Anchor.Col2, Anchor.Dx2, Worksheet.ColumnWidth) - Left; } }
		public float Height { get { return Worksheet.Points(Anchor.Row2, Anchor.Dy2, Worksheet.RowHeight) - Top; } }

		private XSSFClientAnchor Anchor { get { return (XSSFClientAnchor)DrawingShape.GetAnchor(); } }

		private IEG_Anchor CellAnchor
		{
			get { return DrawingShape.GetDrawing().GetCTDrawing().CellAnchors.First(a => Worksheet.IdOf(a) == DrawingShape.ID); }
		}

		public XlPlacement Placement
		{
			get { return (XlPlacement)(int)((CT_TwoCellAnchor)CellAnchor).editAs; }
			set
			{
				((CT_TwoCellAnchor)CellAnchor).editAs = (ST_EditAs)(int)value;
				((CT_TwoCellAnchor)CellAnchor).editAsSpecified = true;
			}
		}

		public void Delete()
		{
			DrawingShape.GetDrawing().GetCTDrawing().CellAnchors.Remove(CellAnchor);
		}
	}

	public class Shape : DrawingObject
	{
		private readonly string _commentName;

		internal Shape(_Worksheet worksheet, XSSFShape shape) : base(worksheet, shape)
		{
		}

		/// <summary>The shape of a comment: only its name.</summary>
		internal Shape(string commentName) : base(null, null)
		{
			// Left, Top, Width, Height, Placement and Delete have no drawing shape to work on for
			// such a shape, unlike Excel, where a comment's shape has its own place and size.
			_commentName = commentName;
		}

		public override string Name
		{
			get { return DrawingShape == null ? _commentName : base.Name; }
			set { base.Name = value; }
		}
	}

	public class TextBox : DrawingObject
	{
		internal TextBox(_Worksheet worksheet, XSSFShape shape) : base(worksheet, shape)
		{
		}

		public string Text
		{
			get { return ((XSSFSimpleShape)DrawingShape).Text; }
			set { ((XSSFSimpleShape)DrawingShape).SetText(value); }
		}
	}

	public class Picture : DrawingObject
	{
		internal Picture(_Worksheet worksheet, XSSFShape shape) : base(worksheet, shape)
		{
		}
	}

	public class GroupObject : DrawingObject
	{
		internal GroupObject(_Worksheet worksheet, XSSFShape shape) : base(worksheet, shape)
		{
		}
	}

	/// <summary>A worksheet's drawing objects of one kind, as a snapshot.</summary>
	public abstract class DrawingObjects<T> : IEnumerable where T : DrawingObject
	{
		internal readonly _Worksheet Worksheet;

		internal DrawingObjects(_Worksheet worksheet)
		{
			Worksheet = worksheet;
		}

		internal abstract T Wrap(XSSFShape shape);

		public IEnumerator GetEnumerator()
		{
			XSSFDrawing drawing = (XSSFDrawing)Worksheet.Sheet.DrawingPatriarch;
			List<T> elements = new List<T>();
			if (drawing != null)
				foreach (XSSFShape shape in drawing.GetShapes())
				{
					T element = Wrap(shape);
					if (element != null)
						elements.Add(element);
				}
			return elements.GetEnumerator();
		}
	}

	public class Shapes : DrawingObjects<Shape>
	{
		internal Shapes(_Worksheet worksheet) : base(worksheet)
		{
		}

		internal override Shape Wrap(XSSFShape shape)
		{
			return new Shape(Worksheet, shape);
		}

		/// <summary>Places the picture of the file at the given place and size (points); it is stored in the workbook.</summary>
		public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
		{
			PictureType type;
			switch (Path.GetExtension(Filename).ToLowerInvariant())
			{
				case ".jpg": case ".jpeg": type = PictureType.JPEG; break;
				case ".gif": type = PictureType.GIF; break;
				case ".bmp": type = PictureType.BMP; break;
				default: type = PictureType.PNG; break;
			}
			// LinkToFile and SaveWithDocument are ignored: the file's bytes are always embedded in
			// the workbook, unlike Excel, which links to the file when LinkToFile is msoTrue.
			int pictureIndex = Worksheet.Workbook.Book.AddPicture(File.ReadAllBytes(Filename), type);
			int col1, dx1, row1, dy1, col2, dx2, row2, dy2;
			Worksheet.Locate(Left, Worksheet.ColumnWidth, out col1, out dx1);
			Worksheet.Locate(Left + Width, Worksheet.ColumnWidth, out col2, out dx2);
			Worksheet.Locate(Top, Worksheet.RowHeight, out row1, out dy1);
			Worksheet.Locate(Top + Height, Worksheet.RowHeight, out row2, out dy2);
			XSSFDrawing drawing = (XSSFDrawing)Worksheet.Sheet.CreateDrawingPatriarch();
			XSSFClientAnchor anchor = new XSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
			return new Shape(Worksheet, (XSSFShape)drawing.CreatePicture(anchor, pictureIndex));
		}
	}

	public class TextBoxes : DrawingObjects<TextBox>
	{
		internal TextBoxes(_Worksheet worksheet) : base(worksheet)
		{
		}

		internal override TextBox Wrap(XSSFShape shape)
		{
			return shape is XSSFSimpleShape ? new TextBox(Worksheet, shape) : null;
		}
	}

	public class Pictures : DrawingObjects<Picture>
	{
		internal Pictures(_Worksheet worksheet) : base(worksheet)
		{
		}

		internal override Picture Wrap(XSSFShape shape)
		{
			return shape is XSSFPicture ? new Picture(Worksheet, shape) : null;
		}
	}

	public class GroupObjects : DrawingObjects<GroupObject>
	{
		internal GroupObjects(_Worksheet worksheet) : base(worksheet)
		{
		}

		internal override GroupObject Wrap(XSSFShape shape)
		{
			return shape is XSSFShapeGroup ? new GroupObject(Worksheet, shape) : null;
		}
	}
}

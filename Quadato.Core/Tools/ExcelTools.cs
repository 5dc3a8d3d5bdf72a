using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Office.Interop.Excel;
using QPin.Diagnostics;
using System.Drawing;

namespace Quadato.Core.Tools
{
	/// <summary>
	/// Helper class that has procedures that work on Excel Spreadsheets using the MS Excel COM interface,
	/// known as the "Interop" interface.
	/// </summary>
	public class ExcelTools
	{
		#region Constants
		/// <summary>
		/// Const value for specifying all elements 
		/// </summary>
		public const int AllElements = Int32.MaxValue;
		#endregion

		#region Section: general "helper" section
		
		/// <summary>
		/// The enumerator is found through reflection on the collection type named by the caller.
		/// COM collections arrive as __ComObject, so their runtime type does not expose the method.
		/// </summary>
		private static System.Collections.IEnumerator getEnumerator(Type type, object collection)
		{
			MethodInfo methodInfo = type.GetMethod("GetEnumerator");
			if (methodInfo==null)
				throw new ArgumentException("Object doesn't support 'GetEnumerator' method.", "collection");

			System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)methodInfo.Invoke(collection, null);
			if (enumerator == null)
				throw new ArgumentException("Object doesn't support 'GetEnumerator' method.", "collection");
			// Resets so that enumeration always starts at the first element.
			enumerator.Reset();

			return enumerator;
		}

		private static PropertyInfo getProperty(Type type, string propertyName)
		{
			PropertyInfo propertyInfo = type.GetProperty(propertyName);
			if (propertyInfo==null)
				throw new ArgumentException(String.Format("Type doesn't support '{0}' property.", propertyName), type.Name);

			return propertyInfo;
		}

		private static MethodInfo getMethod(Type type, string methodName)
		{
			MethodInfo methodInfo = type.GetMethod(methodName);
			if (methodInfo==null)
				throw new ArgumentException(String.Format("Type doesn't support '{0}' method.", methodName), type.Name);

			return methodInfo;
		}

		#endregion

		#region Section: Find elements in collections

		/// <summary>
		/// Gets a <see cref="Microsoft.Office.Interop.Excel.TextBox"/> by its name.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="textBoxName"></param>
		/// <returns></returns>
		public static TextBox GetTextBox(_Worksheet worksheet, string textBoxName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			return GetElement<TextBox, TextBoxes>(textBoxName, worksheet.TextBoxes(Type.Missing));
		}

		/// <summary>
		/// Gets a <see cref="Microsoft.Office.Interop.Excel.Picture"/> by its name.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="pictureName"></param>
		/// <returns></returns>
		public static Picture GetPicture(_Worksheet worksheet, string pictureName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			return GetElement<Picture, Pictures>(pictureName, worksheet.Pictures(Type.Missing));
		}

		/// <summary>
		/// Gets a <see cref="Microsoft.Office.Interop.Excel.Shape"/> by its name.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="shapeName"></param>
		/// <returns></returns>
		public static Shape GetShape(_Worksheet worksheet, string shapeName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			return GetElement<Shape, Shapes>(shapeName, worksheet.Shapes);
		}

		/// <summary>
		/// Gets a <see cref="Microsoft.Office.Interop.Excel.GroupObject"/> by its name.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="groupName"></param>
		/// <returns></returns>
		public static GroupObject GetGroup(_Worksheet worksheet, string groupName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			return GetElement<GroupObject, GroupObjects>(groupName, worksheet.GroupObjects(Type.Missing));
		}

		/// <summary>
		/// Gets a <see cref="Microsoft.Office.Interop.Excel.Comment"/> by its name.
		/// </summary>
		/// <remarks>
		/// There is no <em>Comments</em> collection in Excel, rather a <see cref="Microsoft.Office.Interop.Excel.ListComments"/> collection. 
		/// But the collection returned is actually about <see cref="Microsoft.Office.Interop.Excel.Comment"/> objects. 
		/// So we need special handling here...
		/// </remarks>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <returns></returns>
		public static Comment GetComment(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			// Names are matched case-insensitively here, unlike GetElement, which compares
			// exactly. Comments without a shape are skipped.
			System.Collections.IEnumerator enumerator = worksheet.Comments.GetEnumerator();
			if (enumerator == null)
				return null;

			while (enumerator.MoveNext())
			{
				Comment comment = enumerator.Current as Comment;
				if (comment==null || comment.Shape==null)
					continue;
				if (String.Compare(comment.Shape.Name, commentName, true)==0)
					return comment;
			}
			return null;
		}

		/// <summary>
		/// Finds and returns the first element in a <see cref="System.Collection.IEnumerable"/>-based collection <paramref name="collection"/> 
		/// that has the name <paramref name="elementName"/>.
		/// </summary>
		/// <remarks>
		/// Lots of elements in an Excel <see cref="Microsoft.Office.Interop.Excel.WorkSheet"/> have names, e.g. <see cref="Microsoft.Office.Interop.Excel.TextBox"/>, 
		/// <see cref="Microsoft.Office.Interop.Excel.Picture"/>, <see cref="Microsoft.Office.Interop.Excel.GroupObject"/>, etc.
		/// This methods finds an element of type <typeparamref name="TElementType"/> by its name <paramref name="elementName"/> in the specified collection type
		/// <typeparamref name="TElementCollectionType"/><br/><br/>
		/// Note that the element type and the element collection type CANNOT be automatically derived from the argument
		/// <paramref name="collection"/> because the VSTO framework (and so also Excel) uses COM-interfaces and such
		/// <paramref name="collection"/> arguments are actually <see cref="System.__ComObject"/>s instead of their "real" type.
		/// </remarks>
		/// <typeparam name="TElementType"></typeparam>
		/// <typeparam name="TElementCollectionType"></typeparam>
		/// <param name="elementName"></param>
		/// <param name="collection"></param>
		/// <returns></returns>
		public static TElementType GetElement<TElementType, TElementCollectionType>(string elementName, Object collection)
		{
			if (String.IsNullOrEmpty(elementName))
				throw new ArgumentNullException("elementName");
			if (collection == null)
				throw new ArgumentNullException("collection");

			System.Collections.IEnumerator enumerator = getEnumerator(typeof(TElementCollectionType), collection);
			PropertyInfo propertyInfo = getProperty(typeof(TElementType), "Name");

			while(enumerator.MoveNext())
			{
				if (! (enumerator.Current is TElementType) )
					throw new ArgumentException("Collection contains elements of invalid types.");

				TElementType element = (TElementType)enumerator.Current;
				// This is an ordinal, case-sensitive match, and the first match wins. An element
				// of any other type aborts the whole search with an exception instead of being
				// skipped.
				if ((string)propertyInfo.GetValue(element, null) == elementName)
					return element;
			}
			return default(TElementType);
		}

		/// <summary>
		/// Finds and returns all elements in a <see cref="System.Collections.IEnumerable"/>-based collection <paramref name="collection"/>
		/// that have the name <paramref name="elementName"/>.
		/// <br/><br/>
		/// See also remarks in <see cref="GetElement"/>.
		/// </summary>
		public static TElementType[] GetElements<TElementType, TElementCollectionType>(string elementName, Object collection)
		{
			if (String.IsNullOrEmpty(elementName))
				throw new ArgumentNullException("elementName");
			if (collection == null)
				throw new ArgumentNullException("collection");

			System.Collections.IEnumerator enumerator = getEnumerator(typeof(TElementCollectionType), collection);
			PropertyInfo propertyInfo = getProperty(typeof(TElementType), "Name");
			List<TElementType> list = new List<TElementType>();
			
			while (enumerator.MoveNext())
			{
				if (!(enumerator.Current is TElementType))
					throw new ArgumentException("Collection contains elements of invalid types.");

				TElementType element = (TElementType)enumerator.Current;
				if ((string)propertyInfo.GetValue(element, null) == elementName)
					list.Add(element);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Get the location of a comment object
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <returns></returns>
		public static CommentCell GetCommentLocation(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			// A missing comment throws ElementNotFoundException, so the Empty checks in callers
			// are only reached if a located cell equals Empty.
			Comment comment = GetComment(worksheet, commentName);
			if (comment == null)
				throw new ElementNotFoundException(commentName);

			// A comment's Parent is the cell it is attached to, which gives the row and column.
			Range range = (Range)comment.Parent;
			if (range == null)
				throw new ElementNotFoundException(commentName);
			return new CommentCell { Comment = comment, Column = range.Column, Row = range.Row };
		}

		/// <summary>
		/// Get the location of a named cell
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="cellName"></param>
		/// <returns></returns>
		public static NamedCell GetCellLocation(_Worksheet worksheet, string cellName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			try
			{
				// Excel throws for an unknown or invalid name. That error is wrapped so callers
				// see ElementNotFoundException with the name.
				Range range = (Range)worksheet.Range[cellName];
				return new NamedCell { Cell = range, Column = range.Column, Row = range.Row };
			}
			catch (Exception ex)
			{
				throw new ElementNotFoundException(cellName, ex);
			}
		}


		#endregion

		#region Section: Named cells handling

		/// <summary>
		/// Convert all comment objects which match a given name pattern to a named cell range.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentNamePattern"></param>
		/// <param name="removeComments">If true, all converted comments will be deleted from the worksheet</param>
		/// <exception cref="ElementNameNotValidException">If a comment name is not a name allowed by Excel</exception>
		public static void NameCellsByComments(_Worksheet worksheet, Regex commentNamePattern, bool removeComments)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (commentNamePattern == null)
				throw new ArgumentNullException("commentNamePattern");

			// The comments are copied first, because deleting them below while enumerating the
			// live Comments collection would disturb the enumeration.
			System.Collections.Generic.List<Comment> allComments = new System.Collections.Generic.List<Comment>();
			foreach (Comment comment in worksheet.Comments)
			{
				allComments.Add(comment);
			}

			List<String> usedCommentShapeNames = new List<string>();
			foreach (Comment comment in allComments)
			{
				if (comment.Shape == null)
				{
					// it's apparently legal to have a comment without a name
					continue;
				}
				String commentShapeName = comment.Shape.Name;
				if (! commentNamePattern.IsMatch(commentShapeName))
				{
					continue;
				}
				Range commentParentRange = (Range)comment.Parent;
				if (commentParentRange == null)
				{
					continue;
				}
				// Duplicates among matching names abort the run, but names that were already added
				// stay in place.
				if (usedCommentShapeNames.Contains(commentShapeName))
				{
					throw new ArgumentException("There are duplicate comment names in the worksheet", "worksheet");
				}
				usedCommentShapeNames.Add(commentShapeName);

				// remove before adding. Else, I couldn't add because it's a duplicate name.
				if (removeComments)
					comment.Delete();

				try
				{
					// A failure here usually means the shape name is not a legal Excel name, and
					// it is reported as ElementNameNotValidException.
					worksheet.Names.Add(commentShapeName
						, commentParentRange // a simple range object is accepted as RefersTo
						, Type.Missing	// Visible
						, Type.Missing	// MacroType
						, Type.Missing	// ShortcutKey
						, Type.Missing	// Category
						, Type.Missing	// NameLocal
						, Type.Missing	// RefersToLocal
						, Type.Missing	// CategoryLocal
						, Type.Missing	// RefersToR1C1
						, Type.Missing	// RefersToR1C1Local
						);
				}
				catch (Exception ex)
				{
					throw new ElementNameNotValidException(commentShapeName, ex);
				}
			}
		}


		/// <summary>
		/// Sets the text of a named cell to <paramref name="text"/>
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <param name="text"></param>
		/// <returns>True if a comment with that name was found</returns>
		static public bool SetTextByComment(_Worksheet worksheet, string commentName, string text)
		{
			return SetTextByComment(worksheet, commentName, text, CellOffset.None, true);
		}

		/// <summary>
		/// Sets the text of a named cell to <paramref name="text"/>
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <param name="text"></param>
		/// <param name="deleteCommentAfterwards"></param>
		/// <returns>True if a comment with that name was found</returns>
		static public bool SetTextByComment(_Worksheet worksheet, string commentName, string text, 
			CellOffset cellOffset, bool deleteCommentAfterwards)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(commentName))
				throw new ArgumentNullException("commentName");

			CommentCell commentCell = GetCommentLocation(worksheet, commentName);
			if (commentCell.Equals(CommentCell.Empty))
				return false;

			// The offset moves the target by one cell. For example, Below on row 5, column 3
			// writes to row 6, column 3.
			worksheet.Cells[commentCell.Row + OffsetToRowValue(cellOffset), 
				commentCell.Column + OffsetToColumnValue(cellOffset)] = text;

			if (deleteCommentAfterwards)
				commentCell.Comment.Delete();

			return true;
		}


		/// <summary>
		/// Sets the text of a named cell to <paramref name="text"/>
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="cellName"></param>
		/// <param name="text"></param>
		/// <returns>True if a cell with that name was found</returns>
		static public bool SetTextByCellName(_Worksheet worksheet, string cellName, string text)
		{
			// This overload does not check its arguments itself, but GetCellLocation still rejects
			// a null worksheet.
			NamedCell namedCell = GetCellLocation(worksheet, cellName);
			if (namedCell.Equals(NamedCell.Empty))
				return false;

			namedCell.Cell.Value2 = text;
			return true;
		}


		/// <summary>
		/// Sets the text of a named cell to <paramref name="text"/>
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="cellName"></param>
		/// <param name="text"></param>
		/// <returns>True if a cell with that name was found</returns>
		static public bool SetTextByCellName(_Worksheet worksheet, string cellName, string text, CellOffset cellOffset)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(cellName))
				throw new ArgumentNullException("cellName");

			NamedCell namedCell = GetCellLocation(worksheet, cellName);
			if (namedCell.Equals(NamedCell.Empty))
				return false;

			worksheet.Cells[namedCell.Row + OffsetToRowValue(cellOffset), 
				namedCell.Column + OffsetToColumnValue(cellOffset)] = text;
			return true;
		}


		/// <summary>
		/// Gets the text by comment
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <returns>The cell's text, or an empty string if the cell has no value.</returns>
		static public string GetTextByComment(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(commentName))
				throw new ArgumentNullException("commentName");

			CommentCell commentCell = GetCommentLocation(worksheet, commentName);
			if (commentCell.Equals(CommentCell.Empty))
				return "";

			// Reads the comment's own cell and ignores any offset. Value2 holds the raw value, so
			// numbers come back in invariant-style text, not as displayed.
			Range range = worksheet.Cells[commentCell.Row, commentCell.Column] as Range;

			return (range == null || range.Value2 == null) ? "" : range.Value2.ToString();
		}


		/// <summary>
		/// Gets the text by cell name
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="cellName"></param>
		/// <returns>The cell's text, or an empty string if the cell has no value.</returns>
		static public string GetTextByCellName(_Worksheet worksheet, string cellName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(cellName))
				throw new ArgumentNullException("cellName");

			NamedCell namedCell = GetCellLocation(worksheet, cellName);
			// A cell with no value yields an empty string.
			return (namedCell.Equals(NamedCell.Empty) || namedCell.Cell.Value2 == null) ? "" : namedCell.Cell.Value2.ToString();
		}

		/// <summary>
		/// Gets the font of the cell referred to by a comment
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <returns>Null if no cell has been found.</returns>
		static public Microsoft.Office.Interop.Excel.Font GetCellFont(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(commentName))
				throw new ArgumentNullException("commentName");

			CommentCell commentCell = GetCommentLocation(worksheet, commentName);
			if (commentCell.Equals(CommentCell.Empty))
				return null;

			return GetCellFont(worksheet, commentCell.Row, commentCell.Column);
		}

		/// <summary>
		/// Gets the font of the cell at the given position
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="row"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		static public Microsoft.Office.Interop.Excel.Font GetCellFont(_Worksheet worksheet, int row, int column)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			Range range = (Range)worksheet.Cells[row, column];
			return range.Font;
		}

		static public void DeleteRowName(_Worksheet worksheet, string cellName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(cellName))
				throw new ArgumentNullException("cellName");
			// Unlike DeleteRow, there is no Empty check here, so a missing name throws from
			// GetCellLocation.
			NamedCell namedCell = GetCellLocation(worksheet, cellName);

			// (current row, first column):(current row, last row)
			string cellRangeText = string.Format("A{0}:A{1}", namedCell.Row, namedCell.Row);
			Range cellRange = worksheet.Range[cellRangeText];
			cellRange.EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
		}


		/// <summary>
		/// Deletes the row of the cell referred to by a comment
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		static public void DeleteRow(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(commentName))
				throw new ArgumentNullException("commentName");
			CommentCell commentCell = GetCommentLocation(worksheet, commentName);
			if (commentCell.Equals(CommentCell.Empty))
				return;

			// (current row, first column):(current row, last row)
			string cellRangeText = string.Format("A{0}:A{1}", commentCell.Row, commentCell.Row);
			Range cellRange = worksheet.Range[cellRangeText];
			cellRange.EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
		}

		/// <summary>
		/// Returns -1, 0 or 1, which callers add to the row. Left and Right do not
		/// move the row.
		/// </summary>
		private static int OffsetToRowValue(CellOffset cellOffset)
		{
			switch (cellOffset)
			{
				case CellOffset.Above:
					return -1;
				case CellOffset.Below:
					return 1;
				default:
					return 0;
			}
		}

		private static int OffsetToColumnValue(CellOffset cellOffset)
		{
			switch (cellOffset)
			{
				case CellOffset.Left:
					return -1;
				case CellOffset.Right:
					return 1;
				default:
					return 0;
			}
		}
		#endregion
		
		#region Section: modification functions

		/// <summary>
		/// Calls <paramref name="functor"/> for every element named <paramref name="elementName"/>.
		/// </summary>
		/// <typeparam name="TElementType"></typeparam>
		/// <typeparam name="TElementCollectionType"></typeparam>
		/// <param name="elementName"></param>
		/// <param name="collection"></param>
		/// <param name="affectElementsCount">How many elements should be affected max</param>
		/// <param name="functor"></param>
		/// <param name="functorParams"></param>
		/// <returns></returns>
		public static Object[] DoForEveryElement<TElementType, TElementCollectionType>(string elementName, object collection, int affectElementsCount, DoForElementDelegate functor, params object[] functorParams)
		{
			if (string.IsNullOrEmpty(elementName))
				throw new ArgumentNullException("elementName");
			if (collection == null)
				throw new ArgumentNullException("collection");
			if (functor == null)
				throw new ArgumentNullException("functor");

			PropertyInfo propertyInfo = getProperty(typeof(TElementType), "Name");

			List<object> results = new List<object>();
			List<TElementType> elements = new List<TElementType>();

			System.Collections.IEnumerator enumerator = getEnumerator(typeof(TElementCollectionType), collection);

			while (enumerator.MoveNext())
			{
				if (!(enumerator.Current is TElementType))
					throw new ArgumentException("Collection contains elements of invalid types.");
				
				TElementType element = (TElementType)enumerator.Current;
				if ((string)propertyInfo.GetValue(element, null) == elementName)
					elements.Add(element);
							
				// break loop
				if (elements.Count >= affectElementsCount)
					break;
			}

			// Elements are collected first and processed afterwards, so a functor that deletes
			// elements does not disturb the live COM enumeration.
			foreach (TElementType element in elements)
			{
				results.Add(functor(element, functorParams));
			}

			return results.ToArray();
		}
		public delegate object DoForElementDelegate(object element, params object[] functorParams);

		/// <summary>
		/// Remove all elements that have a specific name.
		/// </summary>
		/// <typeparam name="TElementType"></typeparam>
		/// <typeparam name="TElementCollectionType"></typeparam>
		/// <param name="elementName"></param>
		/// <param name="collection"></param>
		public static void RemoveElement<TElementType, TElementCollectionType>(string elementName, object collection)
		{
			if (string.IsNullOrEmpty(elementName))
				throw new ArgumentNullException("elementName");
			if (collection == null)
				throw new ArgumentNullException("collection");

			// The Delete method is resolved once on the element interface type and invoked by
			// reflection, because the elements are COM objects.
			MethodInfo deleteMethod = getMethod(typeof(TElementType), "Delete");
			
			// anonymous method
			DoForElementDelegate functor = delegate(object element, object[] functorParams) 			
			{
				deleteMethod.Invoke(element, null);
				return null;
			};

			Object[] results = DoForEveryElement<TElementType, TElementCollectionType>(elementName, collection, AllElements, functor);

			// More than one removed element is only logged; it is not treated as an error.
			if (results.Length > 1)
				QPinLog.General("Collection of type '{0}' contained {1} element(s).", collection.GetType(), results.Length);
		}

		/// <summary>
		/// Removes all comments named <paramref name="commentName"/>.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <returns>Always null</returns>
		public static Comment RemoveComments(_Worksheet worksheet, string commentName)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			System.Collections.IEnumerator enumerator = worksheet.Comments.GetEnumerator();
			if (enumerator == null)
				return null;

			List<Comment> toBeDeletedComments = new List<Comment>();
			while (enumerator.MoveNext())
			{
				Comment comment = enumerator.Current as Comment;
				if (comment == null || comment.Shape == null)
					continue;
				// The comparison ignores case, so every comment whose name differs only in case is
				// removed too.
				if (String.Compare(comment.Shape.Name, commentName, true) == 0)
					toBeDeletedComments.Add(comment);
			}
			foreach (Comment comment in toBeDeletedComments)
			{
				comment.Delete();
			}
			return null;
		}

		/// <summary>
		/// Sets a text box' text to a given value.
		/// </summary>
		/// <remarks>
		/// Using the DoForEveryElement-Functor-Method here - although the <em>Text</em>property would alos create a one-line-solution.
		/// But this way we also can implement methods for adding text (append) or prepending text. And other properties...
		/// </remarks>
		/// <param name="worksheet"></param>
		/// <param name="textBoxName"></param>
		/// <param name="text"></param>
		public static void SetTextBoxText(_Worksheet worksheet, string textBoxName, string text)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (string.IsNullOrEmpty(textBoxName))
				throw new ArgumentNullException("textBoxName");

			// MSVC2008-SP1 compiles this call in the 32-bit version despite my use of an anonymous method. 64-bit version compiles. 
			// Wtf?! In VC2005 it actually made a difference...
			// Anyway, we could've used the COM-loose type based "Text"-property instead, but we want to use our own properties...
			// again, worked well with MSVC2005, but not MSVC2008-SP1... it fails complaining about the use of an anonymous method, underneath
			// mentioning the arguments were the same as to other methods without anonymity... Maybe its an unexpected correlation between different methods...
			DoForElementDelegate functor = delegate(object element, object[] functorParams)
			{
				TextBox textBox = (TextBox)element;
				textBox.Text = text;
				return null;
			};

			// Every text box with exactly this name gets the text.
			DoForEveryElement<TextBox, TextBoxes>(textBoxName, worksheet.TextBoxes(Type.Missing),
				AllElements, functor);
		}

		public static void SetCellTextByComment(_Worksheet worksheet, string commentName, string text)
		{
			SetCellTextByComment(worksheet, commentName, text, CellOffset.None);
		}

		/// <summary>
		/// Creates a box of at most target-box-size and inserts an image into it.
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="targetRectangle"></param>
		/// <param name="imageFileName">a fully qualified file name</param>
		/// <param name="newPictureElementName"></param>
		/// <param name="scaleImage">Whether to keep the image's aspect ratio</param>
		/// <returns></returns>
		public static Shape InsertPicture(_Worksheet worksheet, System.Drawing.RectangleF targetRectangle, 
			string imageFileName, string newPictureElementName, bool scaleImage)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (! File.Exists(imageFileName))
				throw new FileNotFoundException( "File not found.", imageFileName);
			FileInfo fileInfo = new FileInfo(imageFileName);

			// measuring code
			using (QPinLogTimeSpan timeElapsed = new QPinLogTimeSpan("ExcelTools.InsertPicture: '{0}' at '{1}'.", imageFileName, newPictureElementName))
			{
				// determine size ratio: without scaling, the target box's own, so the picture fills it
				float ratio = targetRectangle.Height / targetRectangle.Width;
				timeElapsed.LogCurrentState("Ratio");
				if (scaleImage)
				{
					// height/width
					using (System.Drawing.Image image = System.Drawing.Image.FromFile(imageFileName))
					{
						// A zero-sized image returns null without adding a shape. ReplaceImage
						// then keeps the old shape, which it has already renamed.
						if (image.Height == 0 || image.Width == 0)
							return null;
						
						// The ratio is height divided by width. For example, an image 200 high and
						// 100 wide gives a ratio of 2.
						ratio = ((float)image.Height) / ((float)image.Width);
					}
				}


				// determine size
				float width = targetRectangle.Width;
				float height = targetRectangle.Height;

				// This fits the picture inside the target while keeping the ratio. For example, a
				// 100x100 target with ratio 2 gives a newWidth of 50, which fits, so the picture
				// becomes 50 wide and 100 high. Without scaling the ratio is the target's, so the
				// result is the target box.
				if (ratio > 1.0F)
				{
					// height * width = newWidth
					float newWidth = height / ratio;
					if (newWidth > width)
						height = width * ratio;
					else
						width = newWidth;
				}
				else
				{
					// height * width = newHeight
					float newHeight = width * ratio;
					if (newHeight > height)
						width = height / ratio;
					else
						height = newHeight;
				}
				timeElapsed.LogCurrentState("AddPicture.B");
				timeElapsed.LogCurrentState("Target: L:{0}, T:{1}, W:{2}, H:{3}, nW:{4}, nH:{5}"
					, targetRectangle.Left, targetRectangle.Top, targetRectangle.Width, targetRectangle.Height, width, height);
				// The picture is centred in the target, with offsets of half the leftover width
				// and height. It is not linked to the file and is saved with the document.
				Shape picture = worksheet.Shapes.AddPicture(imageFileName, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,
					targetRectangle.Left + (targetRectangle.Width - width) / 2, targetRectangle.Top + (targetRectangle.Height - height) / 2, width, height);
				timeElapsed.LogCurrentState("AddPicture.A");
				picture.Name = newPictureElementName;
				timeElapsed.LogCurrentState("Renamed");

				// xlMove makes the picture move with its cells but not resize with them.
				picture.Placement = XlPlacement.xlMove;
				timeElapsed.LogCurrentState("Placement type");

				timeElapsed.LogCurrentState("Done");
				return picture;
			}
		}

		/// <summary>
		/// Inserts a picture into <paramref name="worksheet"/>, sized into <paramref name="textBox"/>
		/// </summary>
		/// <param name="worksheet">Worksheet to insert the picture in</param>
		/// <param name="textBoxName">The TextBox/Rectangle name which defines the size of the shape</param>
		/// <param name="imageFileName">Fully qualified image file name</param>
		/// <param name="newPictureElementName">The name of the shape resulting</param>
		/// <returns></returns>
		public static Shape InsertPicture(_Worksheet worksheet, TextBox textBox, string imageFileName, string newPictureElementName)
		{
			if (textBox == null)
				throw new ArgumentNullException("textBox");
			
			RectangleF inflatedRect = new RectangleF(textBox.Left, textBox.Top, textBox.Width, textBox.Height);
			// Shrinks the rectangle by 2 points on every side, so the total width and height drop
			// by 4.
			inflatedRect.Inflate(-2,-2); //leave some margins
			return InsertPicture(worksheet, inflatedRect, imageFileName, newPictureElementName, true);
		}

		/// <summary>
		/// Inserts a picture into the text box named <paramref name="textBoxName"/>
		/// </summary>
		/// <param name="worksheet">Worksheet to insert the picture in</param>
		/// <param name="textBoxName">The TextBox/Rectangle name which defines the size of the shape</param>
		/// <param name="fullImageFileName">Fully qualified image file name</param>
		/// <param name="newPictureElementName">The name of the shape resulting</param>
		/// <returns></returns>
		public static Shape InsertPicture(_Worksheet worksheet, string textBoxName, string fullImageFileName,
			string newPictureElementName)
		{
			TextBox textBox = GetTextBox(worksheet, textBoxName);
			if (textBox == null)
				return null;

			return InsertPicture(worksheet, textBox, fullImageFileName, newPictureElementName);
		}

		/// <summary>
		/// Inserts a picture into the text box named <paramref name="textBoxName"/>, without margins
		/// </summary>
		/// <param name="worksheet">Worksheet to insert the picture in</param>
		/// <param name="textBoxName">The TextBox/Rectangle name which defines the size of the shape</param>
		/// <param name="fullImageFileName">Fully qualified image file name</param>
		/// <param name="newPictureElementName">The name of the shape resulting</param>
		/// <param name="scaleImage">Whether to scale the image to fit into the box to be filled</param>
		/// <returns></returns>
		public static Shape InsertPicture(_Worksheet worksheet, string textBoxName, string fullImageFileName,
			string newPictureElementName, bool scaleImage)
		{
			TextBox textBox = GetTextBox(worksheet, textBoxName);

			if (textBox == null)
				return null;

			RectangleF inflatedRect = new RectangleF(textBox.Left, textBox.Top, textBox.Width, textBox.Height);

			return InsertPicture(worksheet, inflatedRect, fullImageFileName, newPictureElementName, scaleImage);
		}

		/// <summary>
		/// Replaces all the images matching a certain name
		/// The TextBox/rectangle defining the space to be filled will be deleted (!) afterwards. 
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="imageBoxName"></param>
		/// <param name="fullImageFileName"></param>
		/// <param name="replaceAll"></param>
		public static void ReplaceImage(_Worksheet worksheet, string imageBoxName, string fullImageFileName, bool replaceAll)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (!File.Exists(fullImageFileName))
				throw new FileNotFoundException("File not found.", fullImageFileName);

			List<Shape> shapes;
			if (replaceAll)
			{
				shapes = new List<Shape>(GetElements<Shape, Shapes>(imageBoxName, worksheet.Shapes));
			}
			else
			{
				shapes = new List<Shape>();
				Shape shape = GetShape(worksheet, imageBoxName);
				if (shape != null)
					shapes.Add(shape);
			}

			foreach (Shape shape in shapes) 
			{
				String newPictureElementName = shape.Name;

				// The old shape is renamed before the insert so the new picture can take its name.
				// If the insert returns null, the old shape stays with the ".old" suffix.
				shape.Name += ".old";
				if (InsertPicture(worksheet, new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height), fullImageFileName,
					newPictureElementName, true) != null)
					shape.Delete();
			}
		}

		#endregion


		/// <summary>
		/// Sets cell text by comment
		/// </summary>
		/// <param name="worksheet"></param>
		/// <param name="commentName"></param>
		/// <param name="text"></param>
		public static void SetCellTextByComment(_Worksheet worksheet, string commentName, string text, CellOffset cellOffset)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");
			if (String.IsNullOrEmpty(commentName))
				throw new ArgumentNullException("commentName");

			List<Comment> allComments = new List<Comment>();
			System.Collections.IEnumerator enumerator = worksheet.Comments.GetEnumerator();

			while (enumerator.MoveNext())
			{
				// Unlike GetComment, this matches names case-sensitively. The hard cast throws if
				// an item is not a Comment.
				Comment comment = (Comment)enumerator.Current;
				if (comment.Shape != null && comment.Shape.Name == commentName)
					allComments.Add(comment);
			}

			foreach (Comment comment in allComments)
			{
				Range range = (Range)comment.Parent;
				worksheet.Cells[range.Row + OffsetToRowValue(cellOffset), 
					range.Column + OffsetToColumnValue(cellOffset)] = text;
				// Each matching comment is always deleted after its cell has been written.
				comment.Delete();
			} 
		}

	}
}

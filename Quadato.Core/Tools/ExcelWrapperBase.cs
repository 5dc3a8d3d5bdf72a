/*
 * Builds an Excel document from a template file by driving Excel through COM. CreateDocument
 * copies the source file to the target path, opens the copy as a new workbook and stores its first
 * worksheet, which the protected helpers pass on to ExcelTools while the subclass fills it in
 * OnPopulateWorksheetWithData. If filling succeeds the sheet is saved as .xlsx and
 * OnAfterWorkbookSaved runs; in every case the COM objects are then released, Excel is quit and
 * its process is killed, found by the process id behind the application window handle. Outside
 * CreateDocument the worksheet field is null, so the helpers are meant for the hook methods.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using QPin.Diagnostics;

namespace Quadato.Core.Tools
{
	public abstract class ExcelWrapperBase:IDisposable
	{
		/// <summary>
		/// Both COM references are set inside CreateDocument and released and set to null in its
		/// finally block.
		/// </summary>
		private _Worksheet _worksheet;
		private _Workbook  _workbook;

		/// <summary>
		/// Maps a window handle to the id of the process that owns it; the callers ignore the
		/// return value and use only the out parameter.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr GetWindowThreadProcessId( int hWnd, out IntPtr lpdwProcessId );

		/// <summary>
		/// Applied to the Excel process right after it starts, so a change made through
		/// SetExcelProcessPriorityClass only affects later CreateDocument calls.
		/// </summary>
		private ProcessPriorityClass _excelProcessPriorityClass = ProcessPriorityClass.Normal;


		/// <summary>
		/// Receives the Excel process id, and only when there is a subscriber and that process has
		/// not exited.
		/// </summary>
		public event Action<int> ExcelCreatedEvent;


		protected ExcelWrapperBase()
		{
			_timeLogger = new QPinLogTimeSpan( "Excel document creator", false );
		}


		/// <summary>
		/// The finalizer passes false, so the loggers are not disposed and the fields are only set
		/// to null.
		/// </summary>
		~ExcelWrapperBase()
		{
			Dispose( false );
		}


		/// <summary>
		/// Null outside a running CreateDocument call.
		/// </summary>
		protected _Worksheet CurrentWorksheet
		{
			get
			{
				return _worksheet;
			}
		}


		protected TextBox GetTextBox( string textBoxName )
		{
			return ExcelTools.GetTextBox( _worksheet, textBoxName );
		}


		protected Picture GetPicture( string pictureName )
		{
			return ExcelTools.GetPicture( _worksheet, pictureName );
		}


		protected Shape GetShape( string shapeName )
		{
			return ExcelTools.GetShape( _worksheet, shapeName );
		}


		protected GroupObject GetGroup( string groupName )
		{
			return ExcelTools.GetGroup( _worksheet, groupName );
		}


		protected Comment GetComment( string commentName )
		{
			return ExcelTools.GetComment( _worksheet, commentName );
		}


		protected CommentCell GetCommentLocation( string commentName )
		{
			return ExcelTools.GetCommentLocation( _worksheet, commentName );
		}


		protected NamedCell GetCellLocation( string cellName )
		{
			return ExcelTools.GetCellLocation( _worksheet, cellName );
		}


		/// <summary>
		/// Uses CellOffset.None and, through the overload below, passes true so the comment is
		/// deleted after the text is written.
		/// </summary>
		protected bool SetTextByComment( string commentName, string text )
		{
			return SetTextByComment( commentName, text, CellOffset.None );
		}


		protected bool SetTextByComment( string commentName, string text, CellOffset cellOffset )
		{
			return ExcelTools.SetTextByComment( _worksheet, commentName, text, cellOffset, true );
		}


		/// <summary>
		/// Created lazily by the four-argument SetTextByComment and shared by all its calls, so it
		/// adds up their time.
		/// </summary>
		private QPinLogTimeSpan _setTextByCommentTimeSpan;

		protected bool SetTextByComment( string commentName, string text, CellOffset cellOffset, bool deleteCommentAfterwards )
		{
			// Later calls resume the existing span; the finally suspends it even when ExcelTools
			// throws, so it counts only time spent inside that call.
			if( _setTextByCommentTimeSpan == null )
				_setTextByCommentTimeSpan = new QPinLogTimeSpan( "SetTextByComment measurment" );
			else
				_setTextByCommentTimeSpan.Resume();

			try
			{
				return ExcelTools.SetTextByComment( _worksheet, commentName, text, cellOffset, deleteCommentAfterwards );
			}
			finally
			{
				_setTextByCommentTimeSpan.Suspend();
			}
		}

		protected void NameCellsByComments( Regex commentNamePattern, bool removeComments )
		{
			ExcelTools.NameCellsByComments( _worksheet, commentNamePattern, removeComments );
		}

		protected string GetTextByComment( string commentName )
		{
			return ExcelTools.GetTextByComment( _worksheet, commentName );
		}


		protected string GetTextByCellName( string cellName )
		{
			return ExcelTools.GetTextByCellName( _worksheet, cellName );
		}


		/// <summary>
		/// The int and double overloads format with the current thread culture, which
		/// CreateDocument sets to en-US while the worksheet is filled, so 1.5 becomes "1.5" rather
		/// than "1,5".
		/// </summary>
		protected bool SetTextByComment( string commentName, int value )
		{
			return SetTextByComment( commentName, value.ToString() );
		}


		protected bool SetTextByComment( string commentName, int value, CellOffset cellOffset )
		{
			return SetTextByComment( commentName, value.ToString(), cellOffset );
		}


		protected bool SetTextByComment( string commentName, double value )
		{
			return SetTextByComment( commentName, value.ToString() );
		}


		protected bool SetTextByComment( string commentName, double value, CellOffset cellOffset )
		{
			return SetTextByComment( commentName, value.ToString(), cellOffset );
		}


		protected bool SetTextByCellName( string cellName, string text )
		{
			return ExcelTools.SetTextByCellName( _worksheet, cellName, text );
		}


		protected bool SetTextByCellName( string cellName, int value )
		{
			return ExcelTools.SetTextByCellName( _worksheet, cellName, value.ToString() );
		}


		protected bool SetTextByCellName( string cellName, double value )
		{
			return ExcelTools.SetTextByCellName( _worksheet, cellName, value.ToString() );
		}


		protected bool SetTextByCellName( string cellName, string text, CellOffset cellOffset )
		{
			return ExcelTools.SetTextByCellName( _worksheet, cellName, text, cellOffset );
		}


		protected Microsoft.Office.Interop.Excel.Font GetCellFont( string commentName )
		{
			return ExcelTools.GetCellFont( _worksheet, commentName );
		}


		protected Microsoft.Office.Interop.Excel.Font GetCellFont( int row, int column )
		{
			return ExcelTools.GetCellFont( _worksheet, row, column );
		}


		protected void RemoveComments( string commentName )
		{
			ExcelTools.RemoveComments( _worksheet, commentName );
		}


		protected static void RemoveElement<TElementType, TElementCollectionType>( string elementName, object collection )
		{
			ExcelTools.RemoveElement<TElementType, TElementCollectionType>( elementName, collection );
		}


		protected void DeleteRowName( string cellName )
		{
			ExcelTools.DeleteRowName( _worksheet, cellName );
		}


		protected void DeleteRow( string commentName )
		{
			ExcelTools.DeleteRow( _worksheet, commentName );
		}


		protected void SetTextBoxText( string textBoxName, string text )
		{
			ExcelTools.SetTextBoxText( _worksheet, textBoxName, text );
		}


		protected void SetCellTextByComment( string commentName, string text )
		{
			ExcelTools.SetCellTextByComment( _worksheet, commentName, text );
		}


		protected void SetCellTextByComment( string commentName, string text, CellOffset cellOffset )
		{
			ExcelTools.SetCellTextByComment( _worksheet, commentName, text, cellOffset );
		}


		protected Shape InsertPicture( System.Drawing.RectangleF targetRectangle, string imageFileName, string newPictureElementName, bool scaleImage )
		{
			return ExcelTools.InsertPicture( _worksheet, targetRectangle, imageFileName, newPictureElementName, scaleImage );
		}


		protected Shape InsertPicture( TextBox textBox, string imageFileName, string newPictureElementName )
		{
			return ExcelTools.InsertPicture( _worksheet, textBox, imageFileName, newPictureElementName );
		}


		protected Shape InsertPicture( string textBoxName, string fullImageFileName, string newPictureElementName )
		{
			return ExcelTools.InsertPicture( _worksheet, textBoxName, fullImageFileName, newPictureElementName );
		}


		protected Shape InsertPicture( string textBoxName, string fullImageFileName, string newPictureElementName, bool scaleImage )
		{
			return ExcelTools.InsertPicture( _worksheet, textBoxName, fullImageFileName, newPictureElementName, scaleImage );
		}


		/// <summary>
		/// Each pass inserts a blank row at rowIndex, then copies the row that the insert pushed
		/// down into it. Example: rowIndex 5 and count 2 leave three rows, 5 to 7, that look like
		/// the old row 5. A count of zero or less inserts nothing.
		/// </summary>
		protected void InsertRows( int rowIndex, int count )
		{
			// Excel rows are 1-based; rowIndex 5 gives the address "A5:A5".
			string dest = string.Format( "A{0}:A{0}", rowIndex );

			for( int i = 0; i<count; i++ )
			{
				Microsoft.Office.Interop.Excel.Range rangeFrom = _worksheet.get_Range( dest, System.Type.Missing ).EntireRow;
				rangeFrom.Insert( Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown, System.Type.Missing );

				Microsoft.Office.Interop.Excel.Range rangeTo = _worksheet.get_Range( dest, System.Type.Missing ).EntireRow;
				rangeFrom.Copy( rangeTo );
				rangeTo.ClearComments(); //Copying messes up the comments so we need to make sure the comments are cleared
			}
		}


		protected void InsertRowsBelowByComment( string commentName, int count )
		{
			CommentCell commentLocation = GetCommentLocation( commentName );
			// Because rows are inserted at Row + 1, the copies are made from the row below the
			// commented cell, not from the commented row itself.
			InsertRows( commentLocation.Row + 1, count );
		}


		protected void InsertRowsAboveByComment( string commentName, int count )
		{
			CommentCell commentLocation = GetCommentLocation( commentName );
			// The copies are made from the commented row. Their comments are cleared, and the
			// original row moves down with its comment.
			InsertRows( commentLocation.Row, count );
		}


		protected void InsertRowsAboveByCellName( string cellName, int count )
		{
			NamedCell cellLocation = GetCellLocation( cellName );
			InsertRows( cellLocation.Row, count );
		}


		protected void ReplaceImage( string imageBoxName, string fullImageFileName, bool replaceAll )
		{
			ExcelTools.ReplaceImage( _worksheet, imageBoxName, fullImageFileName, replaceAll );
		}


		/// <summary>
		/// Throws ArgumentNullException for a null or empty path and FileNotFoundException for a
		/// missing source. Any later exception is logged and swallowed. An existing target file is
		/// overwritten.
		/// </summary>
		protected void CreateDocument( string sourceExcelFile, string targetExcelFile, bool deleteSourceExcelFile )
		{
			if( string.IsNullOrEmpty( sourceExcelFile ) )
				throw new ArgumentNullException( "sourceExcelFile" );

			if( string.IsNullOrEmpty( targetExcelFile ) )
				throw new ArgumentNullException( "targetExcelFile" );

			if( !File.Exists( sourceExcelFile ) )
				throw new FileNotFoundException( "sourceExcelFile" );


			// The shared timer restarts for each document.
			_timeLogger.Clear();

			QPinLog.General( "Opening Excel" );

			Application excelApp = null;

			try
			{
				excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();

				fireExcelCreated( excelApp.Hwnd );

				QPinLog.General( "Version: {0}", excelApp.Version );

				excelApp.DisplayAlerts = false;
				excelApp.DisplayInfoWindow = false;
				excelApp.Visible = false;
				changeExcelProcessPriority( excelApp.Hwnd );

				// File.Copy fails if the target already exists, so the old file is removed first.
				if( File.Exists( targetExcelFile ) )
					File.Delete( targetExcelFile );

				File.Copy( sourceExcelFile, targetExcelFile );

				_workbook = excelApp.Workbooks.Add( targetExcelFile ); //We can open the copied excel file directly! Nice!
				if( _workbook == null )
					throw new Exception( "Unable to create workbook" );

				_workbook.Author = string.Format( "{0}@{1}", Environment.UserName, Environment.MachineName );

				// The Worksheets collection is 1-based, so this is the first sheet.
				_worksheet = (_Worksheet)_workbook.Worksheets[1];
				if( _worksheet == null )
					throw new Exception( "Unable to create worksheet" );
				
				QPinLog.General( "Data Filling" );

				Thread currentThread = Thread.CurrentThread;

				var currentCulture = currentThread.CurrentCulture;
				// The culture is switched to en-US only for the fill, and the inner finally
				// restores it even if the subclass throws.
				currentThread.CurrentCulture = new System.Globalization.CultureInfo( "en-US" );

				bool dataFill = false;

				try
				{
					_timeLogger.LogCurrentState( "Before populating with data" );

					Thread.Sleep( 10 );

					OnPopulateWorksheetWithData();

					Thread.Sleep( 10 );

					// Reached only if the fill hook returned normally. Otherwise the error hook
					// has run, the save is skipped and the target stays an unchanged copy of the
					// source.
					dataFill = true;
				}
				catch( System.Exception ex )
				{
					QPinLog.Error( "Fill content exception", ex );
					OnExceptionThrowDuringDocumentCreation();
				}
				finally
				{
					currentThread.CurrentCulture = currentCulture;
				}

				if( dataFill )
				{
					Thread.Sleep( 10 );

					_timeLogger.LogCurrentState( string.Format( "Before saving the worksheet to file: {0}", targetExcelFile ) );

					// Saves as .xlsx to the same path the workbook was opened from.
					_worksheet.SaveAs( targetExcelFile,
						Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook, //.xlsx
						Type.Missing,
						Type.Missing,
						false,							//Save with changes now.
						false,							//Don't share the workbook
						Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
						Type.Missing,													//ConflcitResolution
						Type.Missing,													//AddToMru
						Type.Missing													//TextCodePage
						);

					_workbook.Save();

					Thread.Sleep( 10 );

					OnAfterWorkbookSaved();
				}

			}
			catch( Exception ex )
			{
				QPinLog.Error( "Excel exception", ex );
			}
			finally
			{
				if( _worksheet != null )
				{
					Marshal.FinalReleaseComObject( _worksheet );
					_worksheet = null;
				}

				if( _workbook != null )
				{
					Marshal.FinalReleaseComObject( _workbook );
					_workbook = null;
				}

				if( excelApp != null )
				{
					// The handle is read while the application object is still usable, because the
					// process is looked up from it after the object is released.
					int excelAppHwnd = excelApp.Hwnd;

					// Collecting and running finalizers first lets leftover runtime wrappers of
					// Excel objects release their references before the workbooks are closed and
					// Excel quits.
					GC.Collect();
					GC.WaitForPendingFinalizers();

					excelApp.Workbooks.Close();
					excelApp.Quit();
					Marshal.FinalReleaseComObject( excelApp );

					excelApp = null;

					// Ends the process if it is still running after Quit.
					killExcel( excelAppHwnd );
				}

				QPinLog.General( "Excel was closed" );

				GC.Collect();
				GC.WaitForPendingFinalizers();
			}

			// The source is deleted even if document creation failed; a failed delete is only
			// logged.
			if( deleteSourceExcelFile )
			{
				try
				{
					File.Delete( sourceExcelFile );
				}
				catch( Exception ex )
				{
					QPinLog.Error( "Removing of the file '{0}' failed.\nException: {1}", sourceExcelFile, ex );
				}
			}
		}


		/// <summary>
		/// Returns early when nobody subscribes. Any exception, including one thrown by a
		/// subscriber, is swallowed.
		/// </summary>
		private void fireExcelCreated( int excelAppHwnd )
		{
			if( ExcelCreatedEvent == null )
				return;

			IntPtr processId;
			GetWindowThreadProcessId( excelAppHwnd, out processId );

			try
			{
				Process process = Process.GetProcessById( (int)processId );
				if( process.HasExited )
					return;

				ExcelCreatedEvent( (int)processId );
			}
			catch( Exception )
			{
			}
		}


		public void SetExcelProcessPriorityClass( ProcessPriorityClass priority )
		{
			_excelProcessPriorityClass = priority;
		}


		/// <summary>
		/// Cleared at the start of each CreateDocument and written to before filling and before
		/// saving; subclasses may log their own states to it.
		/// </summary>
		protected QPinLogTimeSpan _timeLogger;


		/// <summary>
		/// Any failure, such as a process that is gone or a priority that cannot be set, is
		/// swallowed.
		/// </summary>
		private void changeExcelProcessPriority( int excelAppHwnd )
		{
			IntPtr processId;
			GetWindowThreadProcessId( excelAppHwnd, out processId );

			try
			{
				Process process = Process.GetProcessById( (int)processId );
				if( process.HasExited )
					return;

				process.PriorityClass = _excelProcessPriorityClass;
			}
			catch( Exception )
			{
			}
		}


		/// <summary>
		/// Returns quietly when no process has that id (ArgumentException) or it has already
		/// exited.
		/// </summary>
		private static void killExcel( int excelAppHwnd )
		{
			IntPtr processId;
			GetWindowThreadProcessId( excelAppHwnd, out processId );

			Process process;

			try
			{
				process = Process.GetProcessById( (int)processId );
				if( process.HasExited )
					return;
			}
			catch( ArgumentException )
			{
				return;
			}

			// Excel may finish exiting after the check; Kill then throws InvalidOperationException.
			try
			{
				process.Kill();
			}
			catch( InvalidOperationException )
			{
			}
		}

		
		/// <summary>
		/// Every document has to override this method.
		/// </summary>
		protected abstract void OnAfterWorkbookSaved();

		/// <summary>
		/// Every document has to override this method.
		/// </summary>
		protected abstract void OnPopulateWorksheetWithData();

		/// <summary>
		/// Every document has to override this method to handle the data error.
		/// </summary>
		protected abstract void OnExceptionThrowDuringDocumentCreation();


		/// <summary>
		/// Only the disposing path disposes the two loggers. Both paths just set the COM fields to
		/// null without releasing them; CreateDocument does the releasing.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( _setTextByCommentTimeSpan != null )
					_setTextByCommentTimeSpan.Dispose();

				if( _timeLogger != null )
					_timeLogger.Dispose();
			}

			_setTextByCommentTimeSpan = null;
			_timeLogger = null;
			_workbook = null;
			_worksheet = null;
		}


		#region IDisposable Members
		/// <summary>
		/// Suppresses the finalizer because the loggers are already disposed here.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		#endregion
	}
}

/*
 * Covers a form with a second top-level form that copies its window settings and shows a snapshot
 * of its client area, and later removes that copy. SuspendNormalRefreshing copies size, position,
 * border, icon and caption to a new PmtTopLevelForm. It then makes that form an owned form of the
 * covered one, paints a BitBlt snapshot as its background and shows it. ResumeNormalRefreshing,
 * called with the same tag, detaches, hides and disposes it. All state is static, so at most one
 * overlay exists at a time. Moving or resizing the overlay moves or resizes the covered form and
 * retakes the snapshot.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Quadato.Api.Core;
using Quadato.Api.Core.Exceptions;
using static Quadato.Api.Core.Goliat;

namespace Quadato.Utils.Core.Forms
{
	/// <summary>
	/// LayIA uses its own top-level form for rendering.
	/// It is necessary to workaround problems in Quadato API and WEPTM
	/// that randomly crashes during rendering.
	/// </summary>
	public sealed class PmtTopLevelForm : Form
	{
		private Container components = null;
		/// <summary>
		/// Passed to BitBlt so that source pixels are copied to the destination unchanged.
		/// </summary>
		private const int SRCCOPY = 0x00CC0020; // raster operation code		
		static PmtTopLevelForm _instance = null;
		static Form _hiddenForm = null;
		/// <summary>
		/// Non-null only while an overlay is active; it blocks further SuspendNormalRefreshing
		/// calls and is the key ResumeNormalRefreshing must match by reference.
		/// </summary>
		static object _pmtTopLevelFormTag = null;
		/// <summary>
		/// True while settings are being copied, so the Move, LocationChanged and SizeChanged
		/// handlers do not push values back to the covered form.
		/// </summary>
		static bool _isPreparing = false;

        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool BitBlt([In()] IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, [In()] IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);
	#region assertAllSettings
		/// <summary>
		/// True only when all twelve copied properties equal the covered form's (Icon by
		/// reference). On a mismatch the overlay is torn down instead of being shown.
		/// </summary>
		static bool assertAllSettings()
		{
			return _instance.MaximumSize == _hiddenForm.MaximumSize 
				&& _instance.MinimumSize == _hiddenForm.MinimumSize
				&& _instance.Location == _hiddenForm.Location
				&& _instance.FormBorderStyle == _hiddenForm.FormBorderStyle
				&& _instance.MinimizeBox == _hiddenForm.MinimizeBox
				&& _instance.MaximizeBox == _hiddenForm.MaximizeBox
				&& _instance.Icon == _hiddenForm.Icon
				&& _instance.HelpButton == _hiddenForm.HelpButton
				&& _instance.ControlBox == _hiddenForm.ControlBox
				&& _instance.Size == _hiddenForm.Size
				&& _instance.Text == _hiddenForm.Text
				&& _instance.WindowState == _hiddenForm.WindowState
				;
		}
	#endregion
	#region SuspendNormalRefreshing
		public static void SuspendNormalRefreshing(Form formToHide, object tag)
		{
			// The main application window is never covered. A null form, a null tag or an already
			// active overlay also leave everything unchanged.
			if( GuiManager.IsGuiInitialized == true && formToHide == GuiManager.MainApplicationWindow )
                return;

			if( formToHide == null )
				return;
			if( tag == null )
				return;
			if( _pmtTopLevelFormTag != null )
				return;

			_instance = new PmtTopLevelForm();
			_instance.PerformLayout();
			lock(_instance)
			{
				_pmtTopLevelFormTag = tag;
				_hiddenForm = formToHide;
				_isPreparing = true;
				try
				{
					_instance.SuspendLayout();
					try
					{
						_instance.MaximumSize = _hiddenForm.MaximumSize;
						_instance.MinimumSize = _hiddenForm.MinimumSize;
						_instance.Location = _hiddenForm.Location;
						_instance.FormBorderStyle = _hiddenForm.FormBorderStyle;
						_instance.MinimizeBox = _hiddenForm.MinimizeBox;
						_instance.MaximizeBox = _hiddenForm.MaximizeBox;
						_instance.Icon = _hiddenForm.Icon;
						_instance.HelpButton = _hiddenForm.HelpButton;
						_instance.ControlBox = _hiddenForm.ControlBox;
						_instance.Size = _hiddenForm.Size;
						_instance.Text = _hiddenForm.Text;

						// WindowState is applied after Location and Size, and the whole set is
						// applied again, because a state change such as maximizing alters size and
						// location.
						_instance.WindowState = _hiddenForm.WindowState;
						// Repeat steps again
						_instance.MaximumSize = _hiddenForm.MaximumSize;
						_instance.MinimumSize = _hiddenForm.MinimumSize;
						_instance.FormBorderStyle = _hiddenForm.FormBorderStyle;
						_instance.MinimizeBox = _hiddenForm.MinimizeBox;
						_instance.MaximizeBox = _hiddenForm.MaximizeBox;
						_instance.Icon = _hiddenForm.Icon;
						_instance.HelpButton = _hiddenForm.HelpButton;
						_instance.ControlBox = _hiddenForm.ControlBox;
						_instance.Location = _hiddenForm.Location;
						_instance.Size = _hiddenForm.Size;
						_instance.Text = _hiddenForm.Text;
				
					}
					finally
					{
						_instance.ResumeLayout(true);
					}
					// Owning keeps the overlay above the covered form and minimizes it together
					// with that form.
					_hiddenForm.AddOwnedForm(_instance);
					// The snapshot is taken before Show, while the covered form itself is still on
					// screen.
					createSnapshot();
					// Ensure even more that PmtTopLevelForm has identical properties to the hidden form.
					if(assertAllSettings() == true)
					{
						// For an invisible covered form the overlay is set up but not shown.
						if( _hiddenForm.Visible == true )
						{
							_instance.Show();
							_instance.Activate();
							_instance.Refresh();						
						}
					}
					else
					{
						// The tag was stored above, so this call matches it and disposes the new
						// overlay at once.
						ResumeNormalRefreshing(formToHide, tag);					
					}
				}
				finally
				{
					_isPreparing = false;
				}
			}
		}
	#endregion
	#region ResumeNormalRefreshing
		/// <summary>
		/// Only the caller passing the same tag object (compared by reference) that started the
		/// overlay can end it. The overlay is disposed once it has ended; a call whose arguments do
		/// not match leaves it to its owner.
		/// </summary>
		public static void ResumeNormalRefreshing(Form formToHide, object tag)
		{
			if( _instance == null )
				return;
			try
			{
				lock(_instance)
				{
					// formToHide is only checked for null; the form that is detached is the one
					// stored when the overlay started.
					if( formToHide == null )
						return;
					if( tag == null )
						return;
					if( _pmtTopLevelFormTag != tag )
						return;
					try
					{
						_hiddenForm.RemoveOwnedForm(_instance);
						_hiddenForm.BringToFront();
						_hiddenForm.Focus();
					}
					finally
					{
						_instance.Hide();
						_hiddenForm = null;
						_pmtTopLevelFormTag = null;
					}
				}
			}
			catch(Exception ex)
			{
				// Make as much info available as possible
				IExceptionLogger exceptionLogger = (IExceptionLogger)Goliat.GetService(typeof(IExceptionLogger), null);
				if( exceptionLogger == null )
					Trace.WriteLine( string.Format("Failed to hide PmtTopLevelForm.\n{0}\n\n{1}", ex.Message, ex.StackTrace) );
				else
					exceptionLogger.LogException(ex);
			}
			finally
			{
				// Also runs after the early returns, so disposal depends only on whether the tag
				// was cleared.
				if( _pmtTopLevelFormTag == null )
				{
					_instance.Dispose();
					_instance = null;
				}
			}
		}
	#endregion
	#region createSnapshot
		/// <summary>
		/// Copies the covered form's client area into a new bitmap with BitBlt between two device
		/// contexts and sets it as the overlay's background. Minimized forms are skipped because
		/// there is no visible client area to copy.
		/// </summary>
		static void createSnapshot()
		{
			if( _instance == null || _hiddenForm == null || _hiddenForm.WindowState == FormWindowState.Minimized )
				return;
			Graphics g = _hiddenForm.CreateGraphics();
			Bitmap bmp = new Bitmap(_hiddenForm.ClientSize.Width, _hiddenForm.ClientSize.Height, g);
			Graphics g2 = Graphics.FromImage (bmp);
        
			IntPtr hdcDest = g2.GetHdc();
			IntPtr hdcSrc = g.GetHdc();
			// BitBlt will copy a bitmap from the source device context to a destination
        
			BitBlt(hdcDest, 0, 0, _hiddenForm.ClientSize.Width, _hiddenForm.ClientSize.Height, hdcSrc, 0, 0, SRCCOPY);
        
			// Each HDC taken with GetHdc is released before its Graphics object is disposed.
			g.ReleaseHdc(hdcSrc);
			g2.ReleaseHdc(hdcDest);
			g2.Dispose();
			g.Dispose();
			
			_instance.BackgroundImage = bmp;
		}
	#endregion
		/// <summary>
		/// Forces the window handle to exist immediately, so the property changes and Show in
		/// SuspendNormalRefreshing act on a real window.
		/// </summary>
		internal PmtTopLevelForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CreateControl();
			if( !IsHandleCreated )
				CreateHandle();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 271);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PmtTopLevelForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "";
			this.SizeChanged += new EventHandler(PmtTopLevelForm_SizeChanged);
			this.Move += new EventHandler(PmtTopLevelForm_Move);
			this.LocationChanged += new EventHandler(PmtTopLevelForm_LocationChanged);

		}
		#endregion
		#region Event handlers
		/// <summary>
		/// Keeps the covered form under the overlay while the overlay is moved.
		/// </summary>
		void PmtTopLevelForm_Move(object sender, EventArgs e)
		{
			if( _isPreparing == true )
				return;
			if( _hiddenForm != null )
				_hiddenForm.Location = this.Location;
		}
		
		void PmtTopLevelForm_LocationChanged(object sender, EventArgs e)
		{
			if( _isPreparing == true )
				return;
			if( _hiddenForm != null )
				_hiddenForm.Location = this.Location;
		}

		/// <summary>
		/// A resize also resizes the covered form, retakes the snapshot at the new size and
		/// repaints.
		/// </summary>
		void PmtTopLevelForm_SizeChanged(object sender, EventArgs e)
		{
			if( _isPreparing == true )
				return;
			if( _hiddenForm != null )
			{
				_hiddenForm.Size = this.Size;
				createSnapshot();
				this.Refresh();
			}
		}
		#endregion
	}
}

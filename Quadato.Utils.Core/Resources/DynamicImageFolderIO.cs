/*
 * Serves images and icons from one folder on disk. Each request checks that the file exists under
 * the working path, loads it, and returns a copy after disposing the loaded original. Load
 * failures are written to the console and give null. The constructor also stores a fallback image
 * under UNKNOWN_IMAGE when its file is present.
 */
using System;
using System.IO;

using System.Collections.Specialized;
using System.Drawing;

using Quadato.Api.Core.Resources;

namespace Quadato.Utils.Core.Resources
{
	public class DynamicImageFolderIO : IImageFolder
	{
		public static string UNKNOWN_IMAGE = "unknown";
		// for fast image accessing:
		private System.Collections.Specialized.HybridDictionary _images = new System.Collections.Specialized.HybridDictionary(/* caseInsensitive= */true);
		/// <summary>
		/// Folder that every requested file name is combined with; set once by the constructor.
		/// </summary>
		private string _workingPath = "";

		/// <summary>
		/// Ctor
		/// </summary>
		public DynamicImageFolderIO(string imageFolder)
		{
			_workingPath = imageFolder;
			// for unknown images:
			try
			{
				string uknownImageFullQualified = System.IO.Path.Combine(imageFolder, "Exception_1.png");
				// A missing fallback file is not an error: the dictionary just stays without the
				// UNKNOWN_IMAGE entry.
				if (File.Exists(uknownImageFullQualified))
					_images.Add(UNKNOWN_IMAGE, new Bitmap(uknownImageFullQualified));
			}
			catch (System.Exception e)
			{
				Console.WriteLine(e);
			}
		}
		/// <summary>
		/// Returns the named image or null.
		/// </summary>
		public Image GetImage(string imageFileName)
		{
			Image image = null;
			if (IsImage(imageFileName))
			{
				try
				{
					Bitmap bitmap = new Bitmap(System.IO.Path.Combine(_workingPath, imageFileName));
					// Copying into a new Bitmap and disposing the loaded one releases the source
					// file, so the caller's image does not keep it locked.
					image = new Bitmap(bitmap);
					bitmap.Dispose();
				}
				catch (System.Exception e)
				{
					Console.WriteLine(e);
				}
			}
			return image;
		}
		/// <summary>
		/// Returns the named icon or null.
		/// </summary>
		public Icon GetIcon(string iconFileName)
		{
			Icon icon = null;
			if (IsIcon(iconFileName))
			{
				try
				{
					Icon bitmap = new Icon(System.IO.Path.Combine(_workingPath, iconFileName));
					// Same copy-then-dispose step as for images, keeping the icon's own width and
					// height.
					icon = new Icon(bitmap, bitmap.Width, bitmap.Height);
					bitmap.Dispose();
				}
				catch (System.Exception e)
				{
					Console.WriteLine(e);
				}
			}
			return icon;
		}
		/// <summary>
		/// True if public available image
		/// </summary>
		public bool IsImage(string imageFileName)
		{
			return isFile(imageFileName);
		}
		/// <summary>
		/// True if public available icon
		/// </summary>
		public bool IsIcon(string iconFileName)
		{
			return isFile(iconFileName);
		}
		/// <summary>
		/// No file type is checked, so any existing file passes both IsImage and IsIcon.
		/// </summary>
		protected bool isFile(string fileName)
		{
			string fullQualified = System.IO.Path.Combine(_workingPath, fileName);
			return File.Exists(fullQualified);
		}
	}
}

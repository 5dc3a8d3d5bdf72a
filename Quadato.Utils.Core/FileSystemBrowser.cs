/*
 * Shows Windows Forms open, save and folder dialogs and remembers the last choice for each
 * caller-given ID in the option store under PathConfigSettings. BrowseFile moves to the main
 * window's thread when needed and reads the stored path. It repairs that path with GetValidPath
 * against the common documents location, then preselects the file name, folder and filter through
 * initializePreselection before showing the dialog. On OK the first chosen name is written back
 * under the same ID, so the next call starts there. SetPath, WritePath and ChangeFileName edit
 * that stored entry directly, and GetPath reads it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Quadato.Api.Core;
using static Quadato.Api.Core.Goliat;
using Quadato.Utils.Core.Diagnostics;
using Quadato.Utils.Core.Settings;
using Trace=System.Diagnostics.Trace;

namespace Quadato.Utils.Core {
	public static class FileSystemBrowser {
		/// <summary>
		/// Root key under which every browse ID is stored; it is public and writable, so changing
		/// it sends all later reads and writes to another branch.
		/// </summary>
		public static string PathConfigSettings="System\\Paths\\";

		/// <summary>
		/// Has the same signature as the six-argument BrowseFile, so that method can be passed to
		/// Control.Invoke.
		/// </summary>
		private delegate string[] BrowseFileDelegate(IWin32Window owner, string a_sIDBrowse, string a_sCaption, string a_sFilter, bool a_bIsOpen,bool a_bIsMultiSel);
        public static void SetPath(String a_sIDBrowse,string a_sNewPath)
        {
            OptionIO.WriteOption(PathConfigSettings, a_sIDBrowse ,true, a_sNewPath);
        }
        public static string GetPath(String a_sIDBrowse)
        {
            // A missing entry, or one holding a non-string value, becomes null through the as cast
            // and is returned as an empty string.
            string sPath = OptionIO.ReadOption(PathConfigSettings, a_sIDBrowse, true) as string;
            if (sPath != null)
                return sPath;
            return "";
        }

        public static string[] BrowseFile(System.Windows.Forms.IWin32Window owner , String a_sIDBrowse, String a_sCaption, String a_sFilter, Boolean a_bIsOpen, bool a_bIsMultiSel)
        {
            // When called off the main window's thread, the same call is run again through Invoke
            // on that window and its result is returned unchanged.
            if (GuiManager.MainApplicationWindow.InvokeRequired)
                return (string[])(GuiManager.MainApplicationWindow.Invoke(new BrowseFileDelegate(BrowseFile), owner, a_sIDBrowse, a_sCaption, a_sFilter, a_bIsOpen, a_bIsMultiSel));

            // Stays empty when the user cancels, so callers get a zero-length array rather than
            // null.
            System.String[] sRet = new System.String[0];
            System.Windows.Forms.FileDialog oOpenDialog;
            String sPath;

            if (a_bIsOpen == false)
            {
                oOpenDialog = new System.Windows.Forms.SaveFileDialog();
                // The save dialog does not require the typed folder to exist.
                oOpenDialog.CheckPathExists=false;
            }
            else
            {
                oOpenDialog = new System.Windows.Forms.OpenFileDialog();
                // The open dialog accepts only existing folders and files, and only it can allow
                // several files to be selected.
                oOpenDialog.CheckPathExists = true;
                oOpenDialog.CheckFileExists = true;
                ((OpenFileDialog) oOpenDialog).Multiselect = a_bIsMultiSel;
            }

            oOpenDialog.Filter = a_sFilter;

            // Preselection happens only when an entry is stored; otherwise the dialog opens with
            // its own defaults.
            if (OptionIO.IsOption(PathConfigSettings, a_sIDBrowse, true))
            {
                sPath=OptionIO.ReadOption(PathConfigSettings, a_sIDBrowse, true) as string;
                // If the stored folder no longer exists, the stored file name is placed in the
                // common documents folder instead.
                sPath = GetValidPath (sPath, LocationManager.GetAbsoluteLocation(Quadato.Api.Core.Locations.ShellCommonDocument));                
                initializePreselection(oOpenDialog, sPath, a_sFilter);
            }

            oOpenDialog.Title = a_sCaption;

            DialogResult dr;
            
            if (owner == null)
                dr = oOpenDialog.ShowDialog();
            else
                dr = oOpenDialog.ShowDialog(owner);

            if ( dr == DialogResult.OK)
            {
                sRet=oOpenDialog.FileNames;
                // Only the first selected file is stored, as a full path, so both its folder and
                // its extension drive the next preselection.
                OptionIO.WriteOption(PathConfigSettings, a_sIDBrowse , true, sRet[0]);
            }

            return sRet;
        }

        /// <summary>
        /// Fills FileName and InitialDirectory from the stored path and picks the filter whose
        /// pattern ends with the stored extension. Splitting the filter on '|' puts patterns at odd
        /// indices, and index i maps to the one-based FilterIndex i/2 + 1. Example: with
        /// "Text|*.txt|All|*.*" and "C:\a\b.txt", ".TXT" matches "*.TXT" at i=1, giving FilterIndex
        /// 1. For "b.csv" nothing matches, "*.*" at i=3 ends in '*', giving FilterIndex 2.
        /// </summary>
        private static void initializePreselection(System.Windows.Forms.FileDialog fileDialog, 
            string lastSelectedFilePath, string fileFilters)
        {
            if (fileDialog == null)
                throw new ArgumentNullException("fileDialog");

            if (string.IsNullOrEmpty(lastSelectedFilePath))
                return;

            // Path parsing throws on illegal characters; the whole stored string is then used as
            // the file name, and no filter is picked by its extension.
            try
            {
                fileDialog.FileName = Path.GetFileName(lastSelectedFilePath);
                fileDialog.InitialDirectory = Path.GetDirectoryName(lastSelectedFilePath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                fileDialog.FileName = lastSelectedFilePath;
                return;
            }

            string lastSelectedFileExtension = Path.GetExtension(lastSelectedFilePath);
            if (string.IsNullOrEmpty(lastSelectedFileExtension))
                return;

            lastSelectedFileExtension =
                lastSelectedFileExtension.ToUpper(CultureInfo.InvariantCulture);
            string[] supportedFileFilters = fileFilters.Split('|');
            int matchingFilterIndex = -1;
            int allFilesFilterIndex = -1;
            for (int i=1; i < supportedFileFilters.Length; i+=2)
            {
                string supportedFileFilter = 
                    supportedFileFilters[i].ToUpper(CultureInfo.InvariantCulture);
                string[] fileFilterExtensions = supportedFileFilter.Split(';');
                for (int j = 0; j < fileFilterExtensions.Length; ++j)
                {
                    // Both sides are upper-cased, so ".txt" and ".TXT" match. A pattern ending in
                    // '*' is kept as the fallback, and the last one seen before a match wins.
                    if (fileFilterExtensions[j].EndsWith(lastSelectedFileExtension))
                    {
                        matchingFilterIndex = i / 2;
                        break;
                    }
                    else if (fileFilterExtensions[j].EndsWith("*"))
                        allFilesFilterIndex = i / 2;
                }
                // The first filter with a matching pattern wins; later filters are not examined.
                if (matchingFilterIndex >= 0)
                    break;
            }

            if (matchingFilterIndex >= 0)
            {
                fileDialog.FilterIndex = (matchingFilterIndex + 1);
            } 
            else 
            {
                if(allFilesFilterIndex >= 0)
                {
                    fileDialog.FilterIndex = (allFilesFilterIndex + 1);
                }
            }
        }

        /// <summary>
        /// Returns defaultPath when pathToFile is null or empty. Otherwise it keeps pathToFile when
        /// its folder exists, or moves its file name into defaultPath. Example: "X:\gone\a.txt"
        /// with default "C:\Docs" gives "C:\Docs\a.txt". For empty input, a default of "C:\Docs\"
        /// loses its trailing backslash, while "C:\" keeps it because its only backslash is the
        /// last character.
        /// </summary>
        public static string GetValidPath( string pathToFile , string defaultPath)
        {
            int iIndex;
            if (defaultPath == null )
                throw ( new ArgumentException("Must be correct path","defaultPath") );

            if (String.IsNullOrEmpty(pathToFile))
            {
                iIndex=defaultPath.IndexOf("\\");
                if (defaultPath.EndsWith("\\") && iIndex < defaultPath.Length - 1)
                {
                    defaultPath = defaultPath.Substring(0, defaultPath.Length - 1);
                }
                return defaultPath;
            }

            try
            {
                string psDefPath = Path.GetDirectoryName(pathToFile);
                string psFileName = Path.GetFileName(pathToFile);

                if (Directory.Exists(psDefPath) == false)
                {
                    pathToFile = defaultPath;
                    if (psFileName != null && psFileName.Length > 0)
                        pathToFile = Path.Combine(pathToFile, psFileName);
                }
                else
                {
                    pathToFile = Path.Combine(psDefPath, psFileName);
                }
            }
            catch (ArgumentException ae)
            {
                // On an invalid path the input is returned unchanged; the error is traced only
                // when warning tracing is enabled.
                if (QuadatoTraceInfo.TraceLevel.TraceWarning)
                    Trace.WriteLine(ae.ToString());
            }
            return pathToFile;
        }

        /// <summary>
        /// Overload with no owner window, so ShowDialog runs without an explicit owner.
        /// </summary>
        public static String[] BrowseFile(String a_sIDBrowse, String a_sCaption, String a_sFilter, Boolean a_bIsOpen, bool a_bIsMultiSel)
        {
            return BrowseFile(null,a_sIDBrowse,a_sCaption,a_sFilter,a_bIsOpen,a_bIsMultiSel);
        }

        public static void WritePath(System.String a_sIDBrowse, System.String a_path)
        {
            OptionIO.WriteOption(PathConfigSettings, a_sIDBrowse, true, a_path);
        }

        /// <summary>
        /// Change file name in export file name, 
        /// if entry is not present the given file name is stored as it is
        /// </summary>
        /// <param name="a_sIDBrowse">Option entry ID</param>
        /// <param name="a_name">New file name</param>
        public static void ChangeFileName(System.String a_sIDBrowse, System.String a_name)
        {
            string sParent = (string)(OptionIO.ReadOption(PathConfigSettings, a_sIDBrowse, true));
            if (sParent == null)
            {
                sParent = a_name;
            }
            else
            {
                try
                {
                    // Keeps the stored folder and swaps in the new name: "C:\Out\old.csv" with
                    // "new.csv" becomes "C:\Out\new.csv". If the parent cannot be resolved, the
                    // exception is printed to the console and the entry is left as it was.
                    sParent = System.IO.Directory.GetParent(sParent).FullName;
                    sParent = System.IO.Path.Combine(sParent, a_name);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    return;
                }
            }

            if (sParent.Length == 0)
            {
                sParent = a_name;
            }

            WritePath(a_sIDBrowse, sParent);
        }
        /// <summary>
        /// Unlike BrowseFile, this neither switches threads nor takes an owner, and it uses the
        /// stored folder without GetValidPath. On OK it returns a one-element array and writes the
        /// folder back; otherwise it returns an empty array.
        /// </summary>
        public static String[] BrowseDirectory(String a_sIDBrowse, String a_sDescription)
        {
            System.String[] sRet=new System.String[0];
            System.Windows.Forms.FolderBrowserDialog oFolderDialog=new System.Windows.Forms.FolderBrowserDialog();
            oFolderDialog.Description = a_sDescription;
           
            if( OptionIO.IsOption(PathConfigSettings, a_sIDBrowse, true ))
            {
                String sSelectedPath=OptionIO.ReadOption(PathConfigSettings, a_sIDBrowse, true) as string;
                if (sSelectedPath!=null)
                {
                     oFolderDialog.SelectedPath=sSelectedPath;
                }
            }
            if (oFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
              sRet = new string[1];
              sRet[0]=oFolderDialog.SelectedPath;
              OptionIO.WriteOption(PathConfigSettings, a_sIDBrowse , true, sRet[0]);
            }
            return sRet;
        }
    }
}

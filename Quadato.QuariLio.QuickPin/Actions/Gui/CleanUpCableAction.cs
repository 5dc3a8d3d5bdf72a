using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using static Quadato.EplApi.DataModel.Function.Enums;
using Quadato.EplApi.HEServices;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Resources;
using Action = System.Action;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    /// <summary>
    /// Action that cleans up P8 information of cables.
    /// </summary>
    public class CleanUpCableAction : AbstractP8Action, IEplAction
    {
        /// <summary>
        /// Filled by collectCables; it is null until then and is rebuilt on every run.
        /// </summary>
        private List<Cable> _cables;

        private readonly IP8Service _p8Service;

        /// <summary>
        /// Performs instantiation of <see cref="CleanUpCableAction"/>.
        /// </summary>
        public CleanUpCableAction()
        {
            _p8Service = new P8Service();
        }

        /// <summary>
        /// Removes the P8 information from the chosen cable, or from all cables when none is chosen.
        /// </summary>
        /// <param name="ctx">
        /// Context of the call. Its parameter count decides whether the project
        /// is closed before the backup is made.
        /// </param>
        protected override bool OnExecute(ActionCallingContext ctx)
        {
            // Cleanup needs an open project; the selected cable and the backup both come from it.
            if (_p8Service.GetOpenedProject() == null)
            {
                TalsaniaMessageBox.ShowOk(
                    StringDefinitions.TITLE_INFO,
                    StringDefinitions.TITLE_INFO,
                    StringDefinitions.MESSAGE_P8PROJECTPAGEMUSTBEOPENEDFORCLEANUP);
                return false;
            }

            var contextCable = _p8Service.GetSelectedTalsaniaCable() as Cable;
            // The backup may close and reopen the project, and the objects of a closed project are
            // no longer valid, so the selected cable is found again afterwards by its database id.
            string contextCableId = contextCable != null ? contextCable.Properties.PROPUSER_DBOBJECTID.ToString() : null;

            // The flag is set only around the confirmation dialogs and reset right after, so other
            // dialogs keep their normal behaviour.
            TalsaniaMessageBox.CloseDialogWhateverClickOccurs = true;
            
            DialogResult dlgResult;
            // Overwritten by the dialog's out parameter, which reports whether the user asked for
            // a backup.
            bool needsBackup = true;
            if (contextCable == null)
            {
                dlgResult
                    = TalsaniaMessageBox.ShowYesNo(StringDefinitions.TITLE_INFO,
                                           StringDefinitions.TITLE_INFO,
                                           StringDefinitions.MESSAGE_CLEANUPALLCABLESCONFIRMATION,
                                           true,
                                           out needsBackup);
            }
            else
            {
                dlgResult
                    = TalsaniaMessageBox.ShowYesNo(StringDefinitions.TITLE_INFO,
                        StringDefinitions.TITLE_INFO,
                        StringDefinitions.MESSAGE_CLEANUPSELECTEDCABLECONFIRMATION, true, out needsBackup);   
            }

            TalsaniaMessageBox.CloseDialogWhateverClickOccurs = false;

            if (dlgResult == DialogResult.No ||
                dlgResult == DialogResult.Cancel)
            {
                return false;
            }

            // No parameters means an interactive start, so the project is closed for the backup
            // and reopened afterwards. Command-line calls pass "project" and keep it open.
            bool closeProjectBeforeBackup = ctx.GetParameterCount() == 0;

            if (needsBackup)
            {
                // if backup has not been made then
                if (!makeProjectBackup(closeProjectBeforeBackup))
                {
                    return false;
                }
            }

            // Re-read after the backup, because the backup may have closed and reopened the
            // project.
            collectCables((Project)_p8Service.GetOpenedProject());         

            if (contextCable == null)
            {
                foreach (var cable in _cables)
                {
                    _p8Service.RemoveTalsaniaMetadataFromCable(cable);
                }
                return true;
            }
            
            // Only the selected cable is cleaned, taken from the cables of the project open now.
            _p8Service.RemoveTalsaniaMetadataFromCable(_cables.Find(cable => cable.Properties.PROPUSER_DBOBJECTID.ToString() == contextCableId));
            return true;
        }
        
        /// <summary>
        /// The registered name must match the GuiActionName of CmdLineRunCleanupAction, or the
        /// command-line lookup fails.
        /// </summary>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "CleanUpCableAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of CleanUpCableAction";
        }

        /// <summary>
        /// Collects the cables of specified <paramref name="project"/>.
        /// </summary>
        /// <param name="project">A project contains cables.
        /// Cannot be <c>null</c>.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="project"/>
        /// cannot be <c>null</c>.
        /// </exception>
        private void collectCables(Project project)
        {
            if (project == null)
            {
                throw new System.ArgumentNullException("project");
            }

            // Collect cables
            _cables = new List<Cable>();
            var dmObjectsFinder = new DMObjectsFinder(project);
            var functionsFilter = new FunctionsFilter();
            functionsFilter.Category = Category.Cable;
            var functions = dmObjectsFinder.GetFunctions(functionsFilter);

            // The foreach casts each function to Cable; with the Cable category filter every
            // result is expected to be a cable.
            foreach (Cable cable in functions)
            {
                _cables.Add(cable);
            }
        }

        /// <summary>
        /// Internally executes <see cref="CommandLineInterpreter"/> with
        /// set of necessary parameters.
        /// </summary>
        /// <param name="backupProjectName">Name of a project to be backup.
        /// Should be valid name for a file.
        /// </param>
        /// <param name="projectLinkFilePath">Path to '*.elk'  file of current project.
        /// </param>
        /// <param name="destinationPath"> A destination path where backups should be stored.
        /// Cannot be null or empty.
        /// </param>
        /// <returns>The execution status.</returns>
        /// <exception cref="System.ArgumentException"><paramref name="destinationPath"/>
        /// cannot be null or empty.
        /// </exception>
        private static bool executeBackupAction(string backupProjectName, string projectLinkFilePath ,string destinationPath)
        {
            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new System.ArgumentException("null or empty", "destinationPath");
            }
            
            // Parameters for the host's "backup" command: an uncompressed disk backup of the whole
            // project, including external documents and images.
            var parameters = new ActionCallingContext();
            parameters.AddParameter("BACKUPMEDIA", "DISK");
            parameters.AddParameter("BACKUPMETHOD", "BACKUP");
            parameters.AddParameter("COMPRESSPRJ", "0");
            parameters.AddParameter("INCLEXTDOCS", "1");
            parameters.AddParameter("BACKUPAMOUNT", "BACKUPAMOUNT_ALL");
            parameters.AddParameter("INCLIMAGES", "1");
            parameters.AddParameter("LogMsgActionDone", "true");
            parameters.AddParameter("DESTINATIONPATH", destinationPath);
            // PROJECTNAME takes the .elk link path, not the display name.
            parameters.AddParameter("PROJECTNAME", projectLinkFilePath);
            parameters.AddParameter("ARCHIVENAME", backupProjectName);
            parameters.AddParameter("TYPE", "PROJECT");

            var interpreter = new CommandLineInterpreter();
            return interpreter.Execute("backup", parameters);
        }

        /// <summary>
        /// Makes backup of current project.
        /// </summary>
        /// <param name="closeProjectBeforeBackup">Whether a project should be closed before backup.</param>
        /// <returns> <b>true</b> if backup was made, otherwise <b>false</b> (occurs when exception is thrown or when action is canceled).</returns>
        private bool makeProjectBackup(bool closeProjectBeforeBackup)
        {
            // how to use 'FolderBrowserDialog':
            // http://stackoverflow.com/questions/2136658/show-a-folder-browse-dialog-using-wpf
            var browserDialog = new System.Windows.Forms.FolderBrowserDialog();
            browserDialog.Description = StringDefinitions.LABEL_SELECTBACKUPDIRECTORY;
            
            // Owned by the host's main window so the dialog stays in front of it.
            DialogResult folderDialogResult
                = browserDialog.ShowDialog(NativeWindow.FromHandle(Process.GetCurrentProcess().MainWindowHandle));
            // Only Cancel aborts; any other result carries on with SelectedPath.
            if (folderDialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }

            var project = (Project)_p8Service.GetOpenedProject();
            if (project == null)
            {
                throw new System.InvalidOperationException("cannot backup project which is not opened");
            }

            string projectName = project.ProjectName;
            string projectLinkFilePath = project.ProjectLinkFilePath; // *.elk path
            string destinationPath = browserDialog.SelectedPath;
            // For a project named "Plant1" the archive file is "Plant1.zw1" in the chosen folder.
            string backupProjectFileName = projectName + ".zw1";
            var projectBackupPath = Path.Combine(destinationPath, backupProjectFileName);
            if (File.Exists(projectBackupPath))
            {
                DialogResult overwriteDialogResult
                    = TalsaniaMessageBox.ShowYesNo(StringDefinitions.TITLE_INFO,
                           StringDefinitions.TITLE_INFO,
                           StringDefinitions.MESSAGE_OVERWRITEEXISTINGBACKUP);
                if (overwriteDialogResult != DialogResult.Yes)
                {
                    return false;
                }
            }

            if (closeProjectBeforeBackup)
            {
                // After this the project object is no longer used; only the saved strings are.
                project.Close();
            }
            // Make project backup
            var progress = new Progress("SimpleProgress");

            // The outer part lets the user cancel before the backup starts. Cancel is checked
            // again afterwards so a late cancel also counts as failure.
            progress.BeginPart(100, "");
            progress.SetAllowCancel(true);
            bool result = false;
            if (!progress.Canceled())
            {
                progress.BeginPart(100, "Backup");
                result = executeBackupAction(backupProjectFileName, projectLinkFilePath, destinationPath);
                progress.EndPart();
            }

            var canceled = progress.Canceled();
            progress.EndPart(true);

            // Reopens from the saved link path even when the backup failed or was cancelled, so
            // the user gets the project back.
            if (closeProjectBeforeBackup)
            {
                // open project back if it was closed earlier
                var manager = new ProjectManager();
                manager.OpenProject(projectLinkFilePath);
            }

            // A successful backup still returns false when the user pressed cancel during it.
            return result && !canceled;
        }
    }
}

/*
 * Prepares the QuickPin verification scheme and then starts the host's verification through the
 * action found by name. On first use it writes the embedded settings resource to ISve.QuickPin.xml
 * in the add-in settings directory. It derives a customer prefix from the project's database
 * object id. It imports the settings when the scheme is missing and makes QuickPin the last-used
 * scheme. Any exception is logged and swallowed, so the action still reports success.
 */
using System;
using System.IO;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.HEServices;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using QPin.Diagnostics;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    public class VerifyCableConfigurationAction : AbstractP8Action, IEplAction
    {
        /// <summary>
        /// Static, so the project from the latest run is shared by all instances and readable
        /// through CurrentProject until the next run replaces it.
        /// </summary>
        private static Project _currentProject;
        public static Project CurrentProject
        {
            get { return _currentProject; }
            private set { _currentProject = value; }
        }

        protected override bool OnExecute(ActionCallingContext ctx)
        {
            var selectionSet = new SelectionSet();
            CurrentProject = selectionSet.GetCurrentProject(false);
            OpenCheckProjectDialog(_currentProject);

            return true;
        }

        /// <summary>
        /// returns a unique action name for the Quadato menu editor
        /// </summary>
        /// <returns>bool</returns>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "VerifyCableConfigurationAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of VerifyCableConfigurationAction";
        }

        private void OpenCheckProjectDialog(Project oProject)
        {
            try
            {
                #region Einstelling check Projekt

                var projectSettings = new ProjectSettings(oProject);

                var projectSetting = Properties.Resources.ISve_QuickPin;

                const string fileName = "ISve.QuickPin.xml";

                var quickPinExtensionPath = System.IO.Path.Combine(LocationDefaults.ADDIN_SETTINGSDIRECTORY, fileName);

                // The file is written only when absent, so an existing file is kept and later
                // changes to the resource do not reach it.
                if (!File.Exists(quickPinExtensionPath))
                {
                    var sw = new StreamWriter(quickPinExtensionPath);
                    sw.Write(projectSetting);
                    sw.Close();
                }

                //to get the latest customer number in case it has changed
                var schemeSetting = new SchemeSetting();

                // 1. Generate full path at Scheme_Settings.CHECK plugin-customer or userfolder
                var currentDBObjectId = (string)oProject.Properties.PROPUSER_DBOBJECTID;
                // Looks for the first '/' from index 1; the number before it, plus one, becomes
                // the customer prefix. Example: an id 41/1234 gives index 2 and customer 42.
                int index = currentDBObjectId.IndexOf("/", 1, currentDBObjectId.Length - 1, StringComparison.InvariantCultureIgnoreCase);
                var customer = Convert.ToString(Convert.ToInt32(currentDBObjectId.Substring(0, index)) + 1);

                schemeSetting.Init(customer + ".XEsInspectionGui.Scheme_Verifications");
                // When the scheme is missing, the settings file is imported into the project, and
                // the scheme setting is initialised again before QuickPin is marked last used.
                if (!schemeSetting.CheckIfSchemeExists("QuickPin"))
                {
                    projectSettings.ReadSettings(quickPinExtensionPath);
                    schemeSetting.Init(customer + ".XEsInspectionGui.Scheme_Verifications");
                    schemeSetting.SetLastUsed("QuickPin");
                }

                if (!schemeSetting.GetLastUsed().Equals("QuickPin"))
                    schemeSetting.SetLastUsed("QuickPin");
                showVerificationDialog();
                #endregion
            }
            catch (Exception ex)
            {
                QPinLog.Error(ex.Message);                
            }

        }
        private static void showVerificationDialog()
        {

            var actionManager = new ActionManager();

            // If no action with this name exists, nothing is run and no message is shown.
            Quadato.EplApi.ApplicationFramework.Action verificationAction = actionManager.FindAction("XMsgActionStartVerification");

            if (verificationAction == null)
            {
                return;
            }

            var context = new ActionCallingContext();
            verificationAction.Execute(context);
        }
    }
}

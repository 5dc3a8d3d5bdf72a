/*
 * Lets the user reopen the configurator web page for a cable selected in the project. It reads the
 * configuration id of the selected function and checks whether the cable still matches that
 * configuration. If it does not, the user chooses between reconfiguring it and creating a new one.
 * Reconfiguring fills the URL format from the stored options with a hashed session id, client
 * country, language, the id and a translated token. Creating new uses the URL prepared by
 * OpenConfiguratorAction. The chosen URL is then started as a process.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.HEServices;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Resources;
using Quadato.QuariLio.QuickPin.Verifications;
using QPin.Diagnostics;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    public class ReconfigureCableConfigurationAction : AbstractP8Action, IEplAction
    {
        private QuickPinCableVerification _quickPinCableVerification;

        private P8Service _p8Service;

        protected override bool OnExecute(ActionCallingContext ctx)
        {
            // Both services are created on the first run and reused for later runs of the same
            // action instance.
            if (_p8Service == null) _p8Service = new P8Service();
            if (_quickPinCableVerification == null) _quickPinCableVerification = new QuickPinCableVerification();
            
            ThreadedCableConfigurationRetriever.Resume();

            // get session id
            var macroManagerFactory = new MacroManagerFactory();
            var macroManager = macroManagerFactory.Create();

            var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());

            // The format is read from the stored options on every run, so changes made in the
            // options dialog take effect on the next call.
            string url = optionsFormDao.LoadOptions().RedirectUrlFormatForReconfiguration;

            var selectedCableConfiguratorId = getSelectedObjectConfigurationId();

            // An empty id means no selected function carries a configuration id, so the action
            // stops with an error box and returns false.
            if (string.IsNullOrEmpty(selectedCableConfiguratorId))
            {
                TalsaniaMessageBox.ShowOk(StringDefinitions.TITLE_ERROR,
                    StringDefinitions.TITLE_OBJECTSELECTION,
                    StringDefinitions.RECONFIGURE_CABLE_NOT_SELECTED_MSG);

                return false;
            }

            // Defaults to Yes, so a consistent cable goes straight to reconfiguration without a
            // question.
            var result = DialogResult.Yes;
            if (!_quickPinCableVerification.IsCableWithConfigurationIdConsistent(selectedCableConfiguratorId))
            {
                // The flag is set only around this one question and cleared right after it, so
                // other message boxes are not affected.
                TalsaniaMessageBox.CloseDialogWhateverClickOccurs = true;
                // Yes maps to the reconfigure button, No to create new, and Cancel ends the
                // action.
                result = TalsaniaMessageBox.ShowCustomYesNoCancel(StringDefinitions.TITLE_QUESTION,
                    StringDefinitions.TITLE_QUESTION,
                    StringDefinitions.RECONFIGURE_CABLE_CONFIGURATIONISNOTCONSISTENT,
                    StringDefinitions.MESSAGEBOX_BUTTON_RECONFIGURE,
                    StringDefinitions.MESSAGEBOX_BUTTON_CREATENEW);
                TalsaniaMessageBox.CloseDialogWhateverClickOccurs = false;
            }

            switch (result)
            {
                case DialogResult.Yes:
                    {
                        string hashedSessionId;
                        // If the session hash cannot be obtained, an unknown-error box is shown
                        // and false is returned before any URL is opened.
                        try
                        {
                            hashedSessionId = macroManager.GetHashedSessionId();
                        }
                        catch (Exception)
                        {
                            TalsaniaMessageBox.ShowOk(StringDefinitions.P8_MENUITEM_RECONFIGURECABLECONFIGURATION,
                                StringDefinitions.P8_MENUITEM_RECONFIGURECABLECONFIGURATION,
                                StringDefinitions.RECONFIGURE_CABLE_UNKNOWN);
                            return false;
                        }

                        // translate CC-id
                        var accessToken = Translator.Translate(selectedCableConfiguratorId);

                        // Placeholders are filled in this order: {0} session hash, {1} country,
                        // {2} language, {3} configuration id, {4} translated token.
                        url = String.Format(url, hashedSessionId, Helper.GetClientCountry(),
                            Helper.GetClientLanguage(), selectedCableConfiguratorId, accessToken);
                    }
                    break;
                case DialogResult.No:
                    url = OpenConfiguratorAction.PrepareQuickPinUrl();
                    break;
                case DialogResult.Cancel:
                    return false;
                default:
                    // A yes/no/cancel box should give no other result, so any other value throws.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                        "Dialog result: {0} is not supported here", result));
            }

            // Starting a URL string hands it to the system's registered handler for that address.
            Process.Start(url);

            return true;
        }


        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "ReconfigureCableConfigurationAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of ReconfigureCableConfigurationAction";
        }

        /// <summary>
        /// Walks the current selection and returns the configuration id of the first Function that
        /// has a non-empty one. Objects that are not functions are skipped. Returns an empty string
        /// when nothing is selected or no function has an id.
        /// </summary>
        private string getSelectedObjectConfigurationId()
        {
            var selectionSet = new SelectionSet();
            StorableObject[] selectedCableIds = selectionSet.Selection;
            string dbObjectId = "";
            if (selectedCableIds.Length > 0)
            {
                foreach (StorableObject storableObject in selectedCableIds)
                {
                    if (storableObject is Function)
                    {
                        dbObjectId = _p8Service.GetTalsaniaConfigurationId(storableObject);

                        if (!string.IsNullOrEmpty(dbObjectId))
                        {
                            return dbObjectId;
                        }
                    }
                }
            }
            return dbObjectId;
        }
    }
}

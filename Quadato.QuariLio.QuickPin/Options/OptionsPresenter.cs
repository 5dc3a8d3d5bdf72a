/*
 * Connects an options dialog to its settings model. The constructor copies the stored settings
 * into the view and then subscribes to three view events. Because subscription comes second, the
 * proxy-enable logic runs once by a direct call rather than through its event. Applying copies
 * every view field back to the model and saves, but only when the macro download path passes the
 * directory check. Browsing for a folder runs the same check, only to show or clear the error
 * indicator.
 */
using System;
using System.IO;
using Quadato.QuariLio.QuickPin.Api;
using Quadato.QuariLio.QuickPin.Gui.Api;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using Quadato.QuariLio.QuickPin.Resources;

namespace Quadato.QuariLio.QuickPin.Options
{
    /// <summary>
    /// Holds no state beyond the view and model it is given, and neither can be replaced after
    /// construction.
    /// </summary>
    internal class OptionsPresenter
    {
        private readonly IOptionsView _view;
        private readonly IOptionsModel _model;

        public OptionsPresenter(IOptionsView view, IOptionsModel model)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _view = view;
            _model = model;
            // Values are loaded before the handlers are wired, so setting view properties here
            // cannot trigger the presenter's own handlers.
            initializeDialogValues();
            wireUpEvents();
        }

        /// <summary>
        /// A true result means the path was rejected. A path is accepted if it names an existing
        /// directory or is the literal text "empty". A saved folder that has since been deleted
        /// shows the error and returns true, while "empty" clears the error even though no such
        /// directory exists.
        /// </summary>
        public bool validateMacroDownloadPath(string path)
        {
            if (!Directory.Exists(path) && !path.Equals("empty"))
            {
                _view.InvalidPathErrorProvider(true, StringDefinitions.MACRO_DOWNLOAD_WRONG_PATH_SELECTION_MSG);
                return true;
            }
            _view.InvalidPathErrorProvider(false, "");
            return false;
        }

        private void initializeDialogValues()
        {
            IQuariLioOptions optionSettings = _model.LoadOptionsSettings();
            _view.MacroLocalizationText = optionSettings.MacroDownloadLocation;
            _view.TaskBarCheckBox = optionSettings.TaskbarNotificationEnabled;
            _view.ProxyRequired = optionSettings.IsProxyRequired;
            _view.Proxy = optionSettings.HostForProxy;
            _view.ProxyPort = optionSettings.PortForProxy;
            _view.MarkingGenerationMode = optionSettings.MarkingGenerationMode;
            _view.MarkingSeparator = optionSettings.MarkingSeparator;
            if (!string.IsNullOrEmpty(optionSettings.DomainForProxy))
            {
                _view.ProxyUser = optionSettings.DomainForProxy + "\\" + optionSettings.UserNameForProxy;
            }
            else
            {
                _view.ProxyUser = optionSettings.UserNameForProxy;
            }
            _view.ProxyPassword = optionSettings.PasswordForProxy;
            // ProxyRequiredChanged is not subscribed yet, so the handler is called directly to set
            // the enabled state of the four proxy fields from the loaded flag.
            _view_ProxyRequiredChanged(this, EventArgs.Empty);

            _view.EnableTextChange(true);
        }

        private void wireUpEvents()
        {
            _view.BrowseMacroSaveFolder += _view_BrowseMacroSaveFolder;
            _view.ApplyConfigDataSaving += _view_ApplyConfigDataSaving;
            _view.ProxyRequiredChanged += _view_ProxyRequiredChanged;
        }

        private void _view_ApplyConfigDataSaving(object sender, EventArgs e)
        {
            // A rejected path aborts the whole apply: no field reaches the model and nothing is
            // saved.
            if (validateMacroDownloadPath(_view.MacroLocalizationText))
                return;

            _model.MacroDownloadPath = _view.MacroLocalizationText;
            _model.TaskbarNotificationChecked = _view.TaskBarCheckBox;
            _model.ProxyRequired = _view.ProxyRequired;
            _model.Proxy = _view.Proxy;
            _model.ProxyPort = _view.ProxyPort;
            _model.ProxyUser = _view.ProxyUser;
            _model.ProxyPassword = _view.ProxyPassword;
            _model.MarkingGenerationMode = _view.MarkingGenerationMode;
            _model.MarkingSeparator = _view.MarkingSeparator;

            // Saving happens once, after all nine fields have been copied to the model.
            _model.SaveOptionsSettings();
        }

        private void _view_BrowseMacroSaveFolder(object sender, EventArgs e)
        {
            string selectedPath;
            _view.BrowseProjectFileToOpen(out selectedPath);
            // Only the error indicator is updated; the selected path is not written to the view or
            // the model here.
            validateMacroDownloadPath(selectedPath);
        }

        private void _view_ProxyRequiredChanged(object sender, EventArgs e)
        {
            // All four proxy inputs follow the same flag, so turning the proxy off disables host,
            // port, user and password together.
            _view.SetProxyTextBoxEnabled(_view.ProxyRequired);
            _view.SetProxyPortTextBoxEnabled(_view.ProxyRequired);
            _view.SetProxyUserTextBoxEnabled(_view.ProxyRequired);
            _view.SetProxyPasswordTextBoxEnabled(_view.ProxyRequired);
        }
    }
}

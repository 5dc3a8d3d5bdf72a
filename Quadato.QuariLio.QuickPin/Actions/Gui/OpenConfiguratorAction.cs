/*
 * Opens the configurator web page for a new session. OnExecute resumes the background cable
 * retriever, asks PrepareQuickPinUrl for the address and hands it to Process.Start.
 * PrepareQuickPinUrl fills the configured redirect format with a fresh session id and the client
 * country and language. When no session id is obtained, it shows a connection error and returns an
 * empty string, so OnExecute returns false without starting anything.
 */
using System.Diagnostics;
using System.Security.Principal;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.DataModel;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Resources;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    /// <summary>
    /// Opens the website configurator with a generated URL and can retrieve the result cable data
    /// with a new or updated TALSANIA P8 cable configuration.
    /// </summary>
    public class OpenConfiguratorAction : AbstractP8Action, IEplAction
    {
        protected override bool OnExecute(ActionCallingContext ctx)
        {

            // Resumed on every run and before the URL is built, so it stays resumed even when
            // building the URL fails.
            Quadato.QuariLio.QuickPin.Infrastructure.Persistence.ThreadedCableConfigurationRetriever.Resume();
            string url = PrepareQuickPinUrl();
            if (string.IsNullOrEmpty(url))
                return false;
            Process.Start(url);
            return true;
        }

        public static string PrepareQuickPinUrl()
        {
            var optionsDao
                = new OptionsFormDao(new WindowsProxySettingsDao());
            // The format's placeholders are {0} session id, {1} country and {2} language. A
            // placeholder above {2} makes string.Format throw, which Execute logs and turns into
            // false.
            var format = optionsDao.LoadOptions().RedirectUrlFormat;
            var macroManagerFactory = new MacroManagerFactory();
            var macroManager = macroManagerFactory.Create();
            string p8SessionId = macroManager.CreateNewSessionId();

            if (string.IsNullOrEmpty(p8SessionId))
            {
                TalsaniaMessageBox.ShowOkProxy(
                    StringDefinitions.TITLE_ERROR,
                    StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                    StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
                return "";
            }

            format =
                string.Format(
                    format,
                    p8SessionId,
                    Helper.GetClientCountry(),
                    Helper.GetClientLanguage());

            return format;
        }

        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "OpenConfiguratorAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of OpenConfiguratorAction";
        }
    }
}

/*
 * Shows the macro manager as a modal dialog over the host's main window. Each opening builds a new
 * MacroManagerForm and a new manager, and a presenter joins the two. All of them come from one
 * factory that this action keeps for its whole lifetime. A flag stops a second run while the
 * dialog is open. Taskbar notifications from the factory's service are hidden before the dialog
 * opens and again after it closes.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.MacroManager;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    ///<summary>
    /// Opens the macro manager.
    ///</summary>
    public class OpenMacroManagerAction : AbstractP8Action, IEplAction
    {
        /// <summary>
        /// Created once per action instance, so the same TaskBarNotificationService is used for
        /// both hide calls around every dialog.
        /// </summary>
        private readonly MacroManagerFactory _macroManagerFactory;
        private bool _managerWindowIsVisible;

        public OpenMacroManagerAction()
        {
            _macroManagerFactory = new MacroManagerFactory();
        }

        protected override bool OnExecute(ActionCallingContext ctx)
        {
            // Stops re-entry: if the action is triggered again while the modal dialog is still
            // shown, it returns success without opening a second form.
            if (_managerWindowIsVisible)
            {
                return true;
            }

            ThreadedCableConfigurationRetriever.Resume();

            var managerForm = new MacroManagerForm();

            _macroManagerFactory.TaskBarNotificationService.HideNotifications();

            var macroManager = _macroManagerFactory.Create();
            
            checkIfWebServicesAreAvailable();

            // The presenter is disposed only after the dialog closes, the flag is cleared and
            // notifications are hidden again.
            using (new MacroManagerPresenter(managerForm, macroManager))
            {
                _managerWindowIsVisible = true;
                // The owner is the current process's main window, so the dialog blocks the host
                // until it closes.
                managerForm.ShowDialog(NativeWindow.FromHandle(Process.GetCurrentProcess().
                    MainWindowHandle));

                _managerWindowIsVisible = false;

                _macroManagerFactory.TaskBarNotificationService.HideNotifications();
            }

            return true;
        }

        ///<summary>
        /// returns a unique action name for the Quadato menu editor
        ///</summary> 
        public bool OnRegister(ref string name, ref int ordinal)
        {
            name = "OpenMacroManagerAction";
            ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "Beschreibung von OpenMacroManagerAction";
        }

        private void checkIfWebServicesAreAvailable()
        {
        }
    }
}

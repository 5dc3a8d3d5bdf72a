/*
 * Answers the help command with an information box saying that no help is available, and reports
 * success. The box is owned by the host's main window and takes its title and text from the string
 * resources. OnRegister and GetActionProperties supply the listing data.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Resources;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    public class ShowQuickPinHelpAction : AbstractP8Action, IEplAction
    {
        /// <summary>
        /// returns a unique action name for the Quadato menu editor
        /// </summary>
        /// <returns>bool</returns>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "ShowQuickPinHelpAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of ShowQuickPinHelpAction";
        }

        protected override bool OnExecute(ActionCallingContext actionCallingContext)
        {
            // The owner is taken from the current process's main window handle, so the box stays
            // on top of the host window.
            TalsaniaMessageBox.ShowOk(NativeWindow.FromHandle(Process.GetCurrentProcess().MainWindowHandle),
                StringDefinitions.TITLE_INFO, StringDefinitions.MSG_NO_HELP_AVAILABLE, "");

            return true;
        }

    }
}

/*
 * Opens the options dialog through OptionFormHelper and reports success on every run. OnRegister
 * and GetActionProperties supply the name, ordinal and description that the host uses to list the
 * action.
 */
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Helpers;


namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    ///<summary>
    /// Opens the options dialog.
    ///</summary>
    public class OpenOptionsDialogAction : AbstractP8Action, IEplAction
    {
        protected override bool OnExecute(ActionCallingContext ctx)
        {
            openOptionsDialog();

            return true;
        }

        /// <summary>
        /// returns a unique action name for the Quadato menu editor
        /// </summary>
        /// <returns>bool</returns>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            // Ordinal 20 is the value that every action in these files registers with.
            Name = "OpenOptionsDialogAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "Beschreibung von OpenOptionsDialogAction";
        }

        private void openOptionsDialog()
        {
            OptionFormHelper.OpenOptionDialog();
        }

    }
}

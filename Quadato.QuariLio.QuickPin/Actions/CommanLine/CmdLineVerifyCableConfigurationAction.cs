using Quadato.EplApi.ApplicationFramework; 

namespace Quadato.QuariLio.QuickPin.Actions.CommanLine
{
    /// <summary>
    /// Action used in execution from QuadaTo's CMD KSRrunSilent.bat for verification
    /// of a project.
    /// </summary>
    public class CmdLineVerifyCableConfigurationAction : AbstractCmdLineAction, IEplAction
    {
        /// <summary>
        /// Gets <see cref="VerifyCableConfigurationAction"/> full name
        /// </summary>
       protected override string GuiActionName
        {
            // Must match the registered name of the GUI verification action; it is looked up by
            // name at run time.
            get { return "VerifyCableConfigurationAction"; }
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of CmdLineVerifyCableConfigurationAction";
        }

        public bool OnRegister(ref string name, ref int ordinal)
        {
            // The name that KSRrunSilent.bat calls. It also appears in the "no project name"
            // console message.
            name = "QuickPinVerification";
            ordinal = 20;
            return true;
        }
    }
}
namespace Quadato.QuariLio.QuickPin.Actions.CommanLine
{
    /// <summary>
    /// Action used in execution from QuadaTo's CMD KSRrunSilent.bat for cleanup
    /// of a project.
    /// </summary>
    public class CmdLineRunCleanupAction : AbstractCmdLineAction, IEplAction
    {
        /// <summary>
        /// Gets <see cref="CleanUpCableAction"/> full name
        /// </summary>
        protected override string GuiActionName
        {
            // Must equal the name that CleanUpCableAction registers in OnRegister.
            get { return "CleanUpCableAction"; }
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of CmdLineRunCleanupAction";
        }

        public bool OnRegister(ref string name, ref int ordinal)
        {
            // The command-line name for cleanup. It differs from the GUI action name it forwards
            // to.
            name = "QuickPinCleanup";
            ordinal = 20;
            return true;
        }
    }
}

/*
 * Holds the string identifiers by which actions and commands are referred to, split into control
 * actions, whose names end in Action, and command names. Callers pass these constants wherever an
 * action or command is named, so each value must match the name the host resolves.
 */
namespace Quadato.QuariLio.QuickPin.Domain
{
    public static class P8ActionIds
    {
        // control
        public const string OpenConfigurator                    = "OpenConfiguratorAction";
        public const string OpenConfiguratorFromEditor          = "OpenConfiguratorFromEditorAction";
        public const string OpenOptionsDialog                   = "OpenOptionsDialogAction";
        public const string OpenMacroManager                    = "OpenMacroManagerAction";
        public const string ReconfigureCableConfiguration       = "ReconfigureCableConfigurationAction";
        public const string CleanUpCable                        = "CleanUpCableAction";
        public const string SynchronizeDevicesForCables         = "SynchronizeDevicesForCablesAction";
        public const string ShowQuickPinHelp                    = "ShowQuickPinHelpAction";
        public const string VerifyCableConfiguration            = "VerifyCableConfigurationAction";

        // commands
        public const string CmdRunVerification                  = "QuickPinVerification";
        /// <summary>
        /// Command names follow a separate pattern from the Action-suffixed identifiers above;
        /// changing either string changes what gets looked up.
        /// </summary>
        public const string CmdRunCleanup                       = "QuickPinCleanup";
    }
}

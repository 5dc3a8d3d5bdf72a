/*
 * Holds parameter key strings for actions, here the help action's parent control.
 */
namespace Quadato.QuariLio.QuickPin.Domain
{
    public static class P8ActionParameterIds
    {
        public const string ShowQuickPinHelpParentControl = "ParentControl";
    }
}

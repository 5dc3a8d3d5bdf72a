using System.Diagnostics;

namespace Quadato.Utils.Core.Diagnostics
{
    /// <summary>
    /// Helper class for getting switches that are relevant for all Bluemark users
    /// </summary>
    public static class BluemarkTraceInfo
    {
        /// <summary>
        /// An empty description is used; the switch is enabled by name in the application config.
        /// </summary>
        public static readonly BooleanSwitch TraceBluemark = new BooleanSwitch("TraceBluemark", "");
    }
}

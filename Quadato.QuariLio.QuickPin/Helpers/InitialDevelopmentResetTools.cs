using System;
using Quadato.EplApi.Base;

namespace Quadato.QuariLio.QuickPin.Helpers {
    /// <summary>
    /// What the add-in reads about the way the host was started.
    /// </summary>
    static internal class InitialDevelopmentResetTools {

        /// <summary>
        /// Whether the host runs in quiet mode (without its user interface): the host setting
        /// "QuietMode" is "true".
        /// </summary>
        public static bool IsP8QuietMode() {
            return string.Equals(new Settings().GetStringSetting("QuietMode", 0), "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}

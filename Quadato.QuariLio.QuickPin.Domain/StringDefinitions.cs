using Quadato.Utils.Resources;

namespace Quadato.QuariLio.QuickPin.Domain
{
    class StringDefinitions
    {
        /// <summary>
        /// The {0} placeholder is filled by a caller's format call; the pattern expects a DateTime,
        /// e.g. a day-name, date and 24-hour time.
        /// </summary>
        public static ResourceString TXT_NEW_CABLE_CONFIGURATION_DESCRIPTION = 
            new ResourceString ("quadato.quarilio.quickpin.p8.txt.newcableconfigurationdescription", "New - created on: {0:dddd, d MMMM yyyy, HH:mm}");

        /// <summary>
        /// Fallback text shown when a new cable configuration has no material number; the first
        /// argument is the resource key.
        /// </summary>
        public static ResourceString TXT_NEW_CABLE_CONFIGURATION_MATERIAL_NUMBER =
            new ResourceString ("quadato.quarilio.quickpin.p8.txt.newcableconfigurationmaterialnumber", "Unassinged MAT number");
    }
}

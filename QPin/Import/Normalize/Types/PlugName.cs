/*
 * Holds the fixed text under which the catalogue stores manufacturers and plug types. The strings,
 * not the constant names, are what is stored and compared, so a constant's name and its text need
 * not read alike, and changing a string changes the stored value.
 */
namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names that the catalogue stores plug types and manufacturers under.
    /// </summary>
    public static class PlugName
    {
        public const string ManufacturerTalsania = "Talsania";
        public const string ManufacturerIlme = "Ilme";
        public const string ManufacturerHarting = "Harting";
        public const string ManufacturerFtc = "FCT";
        public const string ManufacturerDaldelio = "Daldelio";
        public const string ManufacturerPxc = "Phoenix Contact";
        public const string ManufacturerHtp = "Htp";

        public const string PlugNameSignal = "Signal";
        public const string PlugNamePower = "Power";
        public const string PlugNameRectangle = "Rectangle";
        public const string PlugNameDSub = "DSub";
        public const string PlugNameFreeWire = "Free Wire";
        public const string PlugNamePxcHtp = "PxC.Htp";
    }
}

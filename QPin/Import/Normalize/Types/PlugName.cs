namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names that the catalogue stores plug types and manufacturers under.
    /// </summary>
    public static class PlugName
    {
        public const string ManufacturerTalsania = "Talsania";
    }
}

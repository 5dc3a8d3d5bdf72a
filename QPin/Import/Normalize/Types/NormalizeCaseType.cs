namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names of the casing types.
    /// </summary>
    public static class NormalizeCaseType
    {
        public const string Hood = "Tüllengehäuse";
        public const string Bulkhead = "Anbaugehäuse";
        public const string Coupling = "Kupplungsgehäuse";

        public static readonly string[] Names = { Hood, Bulkhead, Coupling };
    }
}

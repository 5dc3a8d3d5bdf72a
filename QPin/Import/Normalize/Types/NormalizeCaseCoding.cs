namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names of the casing codings.
    /// </summary>
    public static class NormalizeCaseCoding
    {
        public const string None = "Ohne Codierung";
        public const string Coded = "Codiert";

        public static readonly string[] Names = { None, Coded };
    }
}

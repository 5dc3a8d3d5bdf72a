namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names of the casing shapes.
    /// </summary>
    public static class NormalizeCaseShapeType
    {
        public const string Straight = "Gerade";
        public const string Angled = "Gewinkelt";

        public static readonly string[] Names = { Straight, Angled };
    }
}

namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names of the ways a wire is attached to a pin.
    /// </summary>
    public static class NormalizePiaAttachmentType
    {
        public const string CrimpGold = "Crimp vergoldet";
        public const string CrimpSilver = "Crimp versilbert";
        public const string Schraubanschluss = "Schraubanschluss";
        public const string Kafigzugfeder = "Käfigzugfeder";
        public const string HARAX_Schnellanschluss = "HARAX Schnellanschluss";

        public static readonly string[] Names = { CrimpGold, CrimpSilver, Schraubanschluss, Kafigzugfeder, HARAX_Schnellanschluss };
    }
}

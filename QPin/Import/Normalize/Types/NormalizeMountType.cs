namespace QPin.Import.Normalize.Types
{
    /// <summary>
    /// The normalised names of the mount types of the circular plugs: plug (Stecker) or coupling
    /// (Kupplung), fastened with a union nut (UWM), an outer thread (AG), push-pull or SpeedTec.
    /// </summary>
    public static class NormalizeMountType
    {
        public const string SteckerUWM = "Stecker UWM";
        public const string KupplungAG = "Kupplung AG";
        public const string PushPull = "Stecker Push-Pull";
        public const string SpeedTecUWM = "Stecker SpeedTec UWM";
        public const string SteedTecUWM = "Kupplung SpeedTec";
        public const string SteckerEinzelUMW = "Stecker einzeln UWM";
        public const string KupplunkgEinzelAG = "Kupplung einzeln AG";

        public static readonly string[] Names = { SteckerUWM, KupplungAG, PushPull, SpeedTecUWM, SteedTecUWM, SteckerEinzelUMW, KupplunkgEinzelAG };
    }
}

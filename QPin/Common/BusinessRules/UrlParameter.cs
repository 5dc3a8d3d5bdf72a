/*
 * Holds the query parameter names under which the add-in passes values to the web configurator.
 * Each constant's text is the same as its identifier, so changing a value changes the key the
 * configurator is sent. Values sent under these keys can be escaped with
 * StringConverterForCommunication.ConvertForSending, e.g. "=A1+K1" becomes "%3DA1%2BK1".
 */
namespace QPin.Common.BusinessRules
{
    /// <summary>
    /// The names of the query parameters that the add-in passes to the web configurator.
    /// </summary>
    public static class UrlParameter
    {
        public const string AddinSessionId = "AddinSessionId";
        public const string ApplicationCountry = "ApplicationCountry";
        public const string ApplicationLanguage = "ApplicationLanguage";
        public const string ConfigurationId = "ConfigurationId";
        public const string HashedConfigurationId = "HashedConfigurationId";
        public const string CableFilterPartNumber = "CableFilterPartNumber";
        public const string CableFilterDiameter = "CableFilterDiameter";
        public const string CableFilterWireCount = "CableFilterWireCount";
        public const string CableFilterIsShielded = "CableFilterIsShielded";
        public const string CableMarking1 = "CableMarking1";
        public const string CableMarking2 = "CableMarking2";
        public const string CableDescription = "CableDescription";
        public const string CableLength = "CableLength";
    }
}

using System;

namespace QPin.Api.P8Addin.Connection
{
    /// <summary>
    /// A cable configuration of the user as the file service lists it.
    /// </summary>
    public interface IConfigurationInfoWebContract
    {
        string IdForP8 { get; }
        string MaterialNumber { get; }
        string UserConfigurationDescription { get; }
        string ConfigurationDescription { get; }
        /// <summary>The name of the macro file on the server.</summary>
        string FileName { get; }
        bool IsMacroFileGenerated { get; }
        /// <summary>When the macro file was generated; null when it was not.</summary>
        DateTime? FileGeneratedTime { get; }
    }

    /// <summary>The form in which the file service sends a configuration (XmlSerializer).</summary>
    [Serializable]
    public class ConfigurationInfoWebContract : IConfigurationInfoWebContract
    {
        public string IdForP8 { get; set; }
        public string MaterialNumber { get; set; }
        public string UserConfigurationDescription { get; set; }
        public string ConfigurationDescription { get; set; }
        public string FileName { get; set; }
        public bool IsMacroFileGenerated { get; set; }
        public DateTime? FileGeneratedTime { get; set; }
    }
}

using System;
using Quadato.QuariLio.QuickPin.Domain;
using System.Xml.Serialization;

namespace Quadato.QuariLio.QuickPin.Persistence.ConfigurationData
{
    /// <summary>
    /// Defines a cable spatial configuration within <see cref="UserConfigurations"/>
    /// provides access to the data of a QuickPin cable configuration
    /// </summary>
    [Serializable]
    public class CableConfiguration : ICableConfiguration
    {
        /// <summary>
        /// Each field has a public read/write property so XmlSerializer can round-trip it, even
        /// those the interface exposes read-only.
        /// </summary>
        private DateTime _creationDate;
        private MacroFileStatus _macroFileStatus;
        private string _userConfigurationDescription;
        private string _configurationDescription;
        private string _macroFilePath;
        private string _materialNumber;
        private string _idForP8;
        private bool _isMacroFileAvailable;
        /// <summary>
        /// Defaults to true so configurations loaded from XML without this element still appear in
        /// the list.
        /// </summary>
        private bool _visibleInList=true;
        private bool _isCreationDateValid;
        /// <summary>
        /// Never written to XML, so it is always false after loading; it only lives for the current
        /// run.
        /// </summary>
        private bool _generatedInUnknownSession;

        /// <summary>
        /// Default constructor for serializer
        /// </summary>
        public CableConfiguration(){}

        /// <summary>
        /// Initialize a new instance of CableConfiguration with a creation date specified
        /// </summary>
        /// <param name="configurationDescription">configuration description needed to verify if the configuration is still available</param>
        /// <param name="userConfigurationDescription">user entered configuration description</param>
        /// <param name="materialNumber">internal material number</param>
        /// <param name="creationDate">Date the configuration was initially retrieved</param>
        /// <param name="macroFileStatus">status of the assigned MacroFile</param>
        public CableConfiguration(string configurationDescription, string userConfigurationDescription, string materialNumber, DateTime creationDate, MacroFileStatus macroFileStatus)
        {
            // The parameterless constructor skips these checks, so objects built by the serializer
            // may still carry null or empty descriptions and material numbers.
            if (String.IsNullOrEmpty(configurationDescription))
            {
                throw new ArgumentException("null or empty", "configurationDescription");
            }
            if (String.IsNullOrEmpty(userConfigurationDescription))
            {
                // With the single-argument ArgumentException the name ends up as the message text,
                // not in ParamName, unlike the first check.
                throw new ArgumentException("userConfigurationDescription");
            }
            if (String.IsNullOrEmpty(materialNumber))
            {
                throw new ArgumentException("materialNumber");
            }

            _configurationDescription = configurationDescription;
            _userConfigurationDescription = userConfigurationDescription;
            _materialNumber = materialNumber;
            _creationDate = creationDate;
            // IdForP8, MacroFilePath and the flags are not set here; they stay null or false until
            // assigned through their properties.
            _macroFileStatus = macroFileStatus;
        }

        /// <summary>
        /// the creation date of an initially retrieved configuration
        /// </summary>
        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }
        
        /// <summary>
        /// indicates if the creation date could be retrieved once
        /// </summary>
        public bool IsCreationDateValid
        {
            get { return _isCreationDateValid; }
            set { _isCreationDateValid = value; }
        }

        /// <summary>
        /// defines the state of the MacroFile
        /// </summary>
        public MacroFileStatus MacroFileStatus
        {
            get { return _macroFileStatus; }
            set { _macroFileStatus = value; }
        }

        /// <summary>
        /// User description of the configuration
        /// </summary>
        public string UserConfigurationDescription
        {
            get { return _userConfigurationDescription; }
            set { _userConfigurationDescription = value; }
        }

        /// <summary>
        /// configuration description needed to verify if the configuration is still available
        /// </summary>
        public string ConfigurationDescription
        {
            get { return _configurationDescription; }
            set { _configurationDescription = value; }
        }

        /// <summary>
        /// contains the file name and path of the macro file
        /// </summary>
        public string MacroFilePath
        {
            get { return _macroFilePath; }
            set {
                _macroFilePath = value;
                }
        }

        /// <summary>
        /// internal material number
        /// </summary>
        public string MaterialNumber
        {
            get { return _materialNumber; }
            set { _materialNumber = value; }
        }

        /// <summary>
        /// id of cable kind  assigned by the p8 addin
        /// <remarks> the property is used to verify the against client session configurations </remarks>
        /// </summary>
        public string IdForP8
        {
            get { return _idForP8; }
            set {
                _idForP8 = value;
                }
        }

        /// <summary>
        /// indicates if the configuration should be visible in the user session the cable configuration list 
        /// </summary>
        public bool VisibleInList
        {
            get { return _visibleInList; }
            set { _visibleInList = value; }
        }

        /// <summary>
        /// configurations which are session dependent valid, but are persisted when client logs out
        /// in a new session those configuration should be removed
        /// </summary>
        [XmlIgnore]
        public bool GeneratedInUnknownSession
        {
            get { return _generatedInUnknownSession; }
            set { _generatedInUnknownSession = value; }
        }

        /// <summary>
        /// Indicating that the macro file was downloaded.
        /// If it isn't downloaded and cannot be, the
        /// macro file is not available
        /// </summary>
        public bool IsMacroFileAvailable
        {
            get { return _isMacroFileAvailable; }
            set { _isMacroFileAvailable = value; }
        }
    }
}

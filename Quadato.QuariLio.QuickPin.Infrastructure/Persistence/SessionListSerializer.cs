/*
 * Stores the user's cable configuration list as an XML file in one directory, wrapped in a
 * SessionSerializationModel that is stamped with a version and the user's ids. Load unwraps
 * UserConfigurations again and returns a new empty list when the file is absent. Save creates the
 * directory if needed and writes the file. The default constructor uses the add-in settings
 * directory, and the other constructor accepts any non-empty directory.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure.Persistence
{
    using System;
    using System.IO;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;
    using Quadato.QuariLio.QuickPin.Infrastructure.SettingsPersistence;
    using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;

    /// <summary>
    /// Keeps the user's list of cable configurations, with the user's ids, as sessions.xml in the
    /// settings folder.
    /// </summary>
    public class SessionListSerializer : ISessionListSerializer
    {
        /// <summary>
        /// Written into each saved file. Load does not compare it, so every file is deserialized
        /// the same way.
        /// </summary>
        private const string CURRENTLY_SUPPORTED_SESSION_VERSION = "1.0";
        private const string SESSION_FILE_NAME = "sessions.xml";

        private readonly string _sessionFileDirectory;

        public SessionListSerializer() : this(LocationDefaults.ADDIN_SETTINGSDIRECTORY)
        {
        }

        public SessionListSerializer(string sessionFileDirectory)
        {
            // An empty string is refused like null, because Path.Combine("", "sessions.xml") would
            // give a bare file name relative to the current directory.
            if (String.IsNullOrEmpty(sessionFileDirectory))
            {
                throw new ArgumentNullException("sessionFileDirectory");
            }

            _sessionFileDirectory = sessionFileDirectory;
        }

        /// <summary>The saved list; an empty one while nothing was saved.</summary>
        public UserConfigurations Load()
        {
            string path = getSessionFilePath();
            // A missing file is the first-run case and gives an empty list rather than an error.
            if (!File.Exists(path))
            {
                return new UserConfigurations();
            }

            return PersistenceHelper.GetXmlDeserialized<SessionSerializationModel>(path).UserConfigurations;
        }

        public void Save(UserConfigurations userConfigurations)
        {
            if (userConfigurations == null)
            {
                throw new ArgumentNullException("userConfigurations");
            }

            // The directory is created here rather than in the constructor, so loading never
            // creates folders.
            if (!Directory.Exists(_sessionFileDirectory))
            {
                Directory.CreateDirectory(_sessionFileDirectory);
            }

            // The user's ids are set on the model alongside the list it wraps; Load reads back
            // only the UserConfigurations property.
            var model = new SessionSerializationModel(userConfigurations)
                            {
                                Version = CURRENTLY_SUPPORTED_SESSION_VERSION,
                                UserId = userConfigurations.UserId,
                                HashedUserId = userConfigurations.HashedUserId
                            };
            PersistenceHelper.SerializeXml(model, getSessionFilePath());
        }

        private string getSessionFilePath()
        {
            return Path.Combine(_sessionFileDirectory, SESSION_FILE_NAME);
        }
    }
}

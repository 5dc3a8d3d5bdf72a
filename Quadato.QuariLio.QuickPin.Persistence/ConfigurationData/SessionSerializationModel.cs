using System;
using System.Xml.Serialization;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Persistence.ConfigurationData
{
    /// <summary>
    /// Encapsulates current client session related saved configurations
    /// </summary>
    [Serializable]
    public class SessionSerializationModel
    {
        /// <summary>
        /// attribute for version validation
        /// </summary>
        [XmlAttribute]
        public string Version;

        /// <summary>
        /// Identification of cable configuration client user
        /// </summary>
        [XmlAttribute]
        public Guid UserId;

        /// <summary>
        /// Hashed identification of cable configuration client user
        /// </summary>
        [XmlAttribute]
        public string HashedUserId;


        /// <summary>
        /// Configurations created in client session
        /// </summary>
        public UserConfigurations UserConfigurations;

        /// <summary>
        /// for serialization only
        /// </summary>
        public SessionSerializationModel() : this (new UserConfigurations()){}
    
        /// <summary>
        /// Initialize a new instance of SessionSerializationModel
        /// </summary>
        /// <param name="userConfigurations">Local configuration persisted and created in client session</param>
        public SessionSerializationModel(UserConfigurations userConfigurations)
        {
            // A null set is rejected so the UserConfigurations field starts non-null; the field
            // stays public and can still be set to null afterwards.
            if (userConfigurations == null) throw new ArgumentNullException("userConfigurations");
            // The instance is stored, not copied, so later changes through the caller's reference
            // show up when this model is serialized.
            UserConfigurations = userConfigurations;
        }

    }
}

using System;
using System.Collections.Generic;
using System.IO;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Persistence.ConfigurationData
{
    /// <summary>
    /// Serialized by name through XmlSerializer, so renaming a member changes what stored files
    /// contain and can stop older files from loading.
    /// </summary>
    [Serializable]
    public enum UserConfigurationsState
    {
        Normal,
        Hidden,
        Invalid,
    }

    /// <summary>
    /// Needs a public parameterless constructor and public read/write properties so XmlSerializer
    /// can rebuild it from a session file.
    /// </summary>
    [Serializable]
    public class UserConfigurations
    {
        #region properties

        /// <summary>
        /// provides a list of configurations for each user
        /// </summary>
        public List<CableConfiguration> CableConfigurations
        {
            get { return _cableConfigurations; }
            set
            {
                // A null assignment, such as from the serializer or a caller, is replaced by an
                // empty list, so the getter never returns null and the methods below can use the
                // list without a null check.
                _cableConfigurations = value;
                if (_cableConfigurations == null) _cableConfigurations = new List<CableConfiguration>();
            }
        }

        private UserConfigurationsState _state;
        private Guid _userId;
        private string _hashedUserId;


        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string HashedUserId
        {
            get { return _hashedUserId; }
            set { _hashedUserId = value; }
        }

        #endregion

 

        /// <summary>
        /// contains a collection of cable configurations
        /// </summary>
        private List<CableConfiguration> _cableConfigurations = new List<CableConfiguration>();


        /// <summary>
        /// Initialize a new instance of UserConfigurations
        /// </summary>
        public UserConfigurations()
        {
        }

        #region methods

        /// <summary>
        /// Filters the configuration by the macro files state
        /// </summary>
        /// <param name="status">the status of the configuration</param>
        /// <returns>List of cable configurations</returns>
        public List<CableConfiguration> GetCableConfigurationByStatus(MacroFileStatus status)
        {
            // MacroFileStatus is tested as bit flags: a configuration matches when it shares any
            // bit with status. A status of zero therefore matches nothing, and a combined status
            // returns every configuration that has any one of its flags.
            return _cableConfigurations.FindAll(
                                                    delegate(CableConfiguration configuration)
                                                    {
                                                        return (configuration.MacroFileStatus & status) != 0;
                                                    }
                                               );
        }

        public bool ContainsCableConfigurationWithId (string idForP8)
        {
            // Compares by exact, case-sensitive string equality; a null idForP8 matches
            // configurations whose IdForP8 is also null. Only the first match is needed, because
            // the result is just tested against null.
            return _cableConfigurations.Find(
                                                delegate(CableConfiguration configuration)
                                                {
                                                    return configuration.IdForP8 == idForP8;
                                                }
                                            ) != null;
        }

        /// <summary>
        /// if the download location is changed, check if the macro file is still available
        /// </summary>
        /// <param name="macroDownloadLocation">the new macro download location</param>
        public void CheckIfFilesExist(string macroDownloadLocation)
        {
            _cableConfigurations.ForEach(
                                            delegate(CableConfiguration configuration)
                                            {
                                                // Only entries currently marked Downloaded are checked,
                                                // so entries already Failed or in another state are
                                                // never promoted back by this method.
                                                if (configuration.MacroFileStatus != MacroFileStatus.Downloaded) return;
                                                // MacroFilePath is treated as relative to the
                                                // download location; if it is rooted, Path.Combine
                                                // returns it unchanged and the location is ignored.
                                                string path = Path.Combine(macroDownloadLocation,
                                                                           configuration.MacroFilePath);
                                                if (File.Exists(path)) return;
                                                // The status is changed in place on the shared
                                                // configuration objects, so callers holding
                                                // references see the downgrade without a save.
                                                configuration.MacroFileStatus = MacroFileStatus.Failed;
                                            });
        }

        #endregion

        /// <summary>
        /// Defaults to Normal, the first enum value, when never set or missing from the XML.
        /// </summary>
        public UserConfigurationsState State
        {
            get { return _state; }
            set { _state = value; }
        }
    

        /// <summary>
        /// remove all saved configurations
        /// </summary>
        public void Clear()
        {
            // Only the configuration list is emptied; UserId, HashedUserId and State are kept.
            _cableConfigurations.Clear();
        }
    }
}

/*
 * Keeps the user's list of cable configurations in step with the web service and the local macro
 * download folder. The list is loaded once from the session-list serializer. UpdateConfigurations
 * merges server records into the list by IdForP8 and marks new or changed entries Failed.
 * DownloadMacros then fetches the files for Failed entries, writes them as .ema files, marks each
 * one Downloaded and saves after every file. The list is guarded by _lock, and both events are
 * raised only after that lock is released. User and session ids come from separate web services;
 * the user id is created on first read and saved with the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using Quadato.Utils.Core.Diagnostics;
using QPin.Api.P8Addin.Connection;
using Quadato.Utils.Core.Events;
using QPin.Api.P8Addin.Tools;
using QPin.Diagnostics;
using QPin.Tools.P8Addin.Connection;

namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    /// <summary>
    /// Disposal clears the shared configuration list, and afterwards the members that call
    /// checkNotDisposed throw ObjectDisposedException.
    /// </summary>
    public class MacroManager : IMacroManager, IDisposable
    {
        /// <summary>
        /// Guards _userConfigurations and every CableConfiguration in it.
        /// ValidSessionsConfigurations hands out these same objects, so callers see changes made in
        /// place.
        /// </summary>
        private readonly object _lock = new object();

        private readonly ISessionListSerializer _sessionListSerializer;

        /// <summary>
        /// Loaded once in the constructor and set to null by Dispose.
        /// </summary>
        private UserConfigurations _userConfigurations;
        private bool _isDisposed;
        private readonly IP8Service _p8Service;
        private readonly IOptionsFormDao _optionsDao;

        /// <summary>
        /// All three arguments are required. The saved list is loaded at once, and downloaded files
        /// that have gone missing are reconciled before any member can be called.
        /// </summary>
        internal MacroManager(ISessionListSerializer sessionListSerializer, IP8Service p8Service, IOptionsFormDao optionsDao)
            
        {
            if (sessionListSerializer == null)
            {
                throw new ArgumentNullException("sessionListSerializer");
            }

            if (p8Service == null)
            {
                throw new ArgumentNullException("p8Service");
            }

            if (optionsDao == null)
            {
                throw new ArgumentNullException("optionsDao");
            }

            _sessionListSerializer = sessionListSerializer;
            // Must run before checkForMissingMacroFiles, which walks the loaded list.
            _userConfigurations = _sessionListSerializer.Load();
            _p8Service = p8Service;
            _optionsDao = optionsDao;

            checkForMissingMacroFiles();
        }

        /// <summary>
        /// Turns entries marked Downloaded whose file no longer exists back into Failed, so the
        /// next DownloadMacros pass fetches them again. It runs only from the constructor, before
        /// the instance can be shared, so it takes no lock.
        /// </summary>
        private void checkForMissingMacroFiles()
        {
            foreach (CableConfiguration cableConfiguration in _userConfigurations.CableConfigurations)
            {
                if (cableConfiguration.MacroFileStatus != MacroFileStatus.Downloaded)
                {
                    // don't need to download the file: do nothing
                }
                else if (File.Exists(cableConfiguration.MacroFilePath) == false)
                {
                    // file is marked downloaded, however the file doesn't exists: mark it as failed
                    cableConfiguration.MacroFileStatus = MacroFileStatus.Failed;
                    // Reduces the stored value to a bare name, so getFullMacroFilePath can rebuild
                    // the path inside the current download folder. For example, C:\Macros\abc.ema
                    // becomes abc.
                    cableConfiguration.MacroFilePath = Path.GetFileNameWithoutExtension(cableConfiguration.MacroFilePath);
                }
            }
        }

        #region IMacroManager Members

        public List<CableConfiguration> ValidSessionsConfigurations
        {
            get
            {
                checkNotDisposed();
                // Read under the lock, as the retriever thread merges into the same list.
                lock (_lock)
                {
                    // The returned list is new, but its items are the shared objects: only those
                    // with VisibleInList set, in stored order.
                    var validConfigurations = new List<CableConfiguration>();
                    // Sets the flag on the shared configuration objects, not on copies. It is true
                    // only when the state is Normal.
                    bool generatedInUnknownSession = _userConfigurations.State ==
                                                     UserConfigurationsState.Normal;
                    List<CableConfiguration> configurations =
                        _userConfigurations.CableConfigurations.FindAll(
                            delegate(CableConfiguration configuration) { return configuration.VisibleInList; });
                    configurations.ForEach(
                        delegate(CableConfiguration configuration)
                            {
                                configuration.GeneratedInUnknownSession = generatedInUnknownSession;
                            });
                    validConfigurations.AddRange(configurations);
                    return validConfigurations;
                }
            }
        }

        /// <summary>
        /// Checks on every read whether the file service can be reached. Options are loaded afresh,
        /// and a proxy from WebProxyFactory is used only when IsProxyRequired is set. It takes no
        /// lock and does not check for disposal.
        /// </summary>
        public bool CanAccessWebServices
        {
            get
            {
                var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());
                IQuariLioOptions quariLioOptions = optionsFormDao.LoadOptions();
                string p8AddinFileServiceUrl = quariLioOptions.P8AddinFileServiceUrl;
                var communicationHelper = new ConfigurationInfoCommunicationHelper(
                    new P8AddinFileServiceConnection(
                        p8AddinFileServiceUrl,
                        quariLioOptions.IsProxyRequired ? WebProxyFactory.Create() : null));
                return communicationHelper.CanAccessWebService();
            }
        }

        /// <summary>
        /// Works through entries whose status is Failed and that the server reports as generated. A
        /// web error, an empty payload or a name that resolves outside the download folder skips
        /// that entry and leaves it Failed for a later call. A success writes the file, stores its
        /// full path, marks the entry Downloaded and saves the list. MacroDownloaded fires only if
        /// at least one file was written.
        /// </summary>
        public void DownloadMacros( ConfigurationInfoCommunicationHelper communicationHelper )
        {
            if (communicationHelper == null) {throw new ArgumentNullException("communicationHelper"); }

            // Created before the loop so FileStream does not fail on a missing folder.
            ensureMacroDownloadFolderExists();

            bool anyMacroDownloaded = false;
            lock (_lock)
            {
                // Returning here also skips both events.
                if (_userConfigurations.CableConfigurations.Count == 0) return; // Do not save the settings if the list is empty

                List<CableConfiguration> cableConfigurations = _userConfigurations.GetCableConfigurationByStatus(
                    MacroFileStatus.Failed);

                foreach (CableConfiguration cableConfiguration in cableConfigurations)
                {
                    byte[] content;
                    string macroFileNameWithoutExtension;
                    try
                    {
                        macroFileNameWithoutExtension =
                            Path.GetFileNameWithoutExtension(cableConfiguration.MacroFilePath);

                        if (!cableConfiguration.IsMacroFileAvailable)
                        {
                            continue; // File was not generated, no need to try to download it
                        }

                        // Reading UserId can send a user id request the first time. That getter
                        // takes _lock again, which works because Monitor locks are re-entrant on
                        // the same thread.
                        content = communicationHelper.GetMacroFile(macroFileNameWithoutExtension, UserId);
                    }
                    catch (System.Net.WebException)
                    {
                        continue;
                    }
                    catch (WebRequestFailedException)
                    {
                        continue;
                    }

                    // An empty payload counts as not ready, and no file is written.
                    if (content.Length == 0)
                    {
                        continue;
                    }

                    // Null means the name resolves outside the download folder.
                    string path = getFullMacroFilePath(cableConfiguration.MacroFilePath);
                    if (path == null)
                    {
                        continue;
                    }
                    // FileMode.Create overwrites an earlier file with the same name.
                    using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        using (var binaryWriter = new BinaryWriter(fileStream))
                        {
                            binaryWriter.Write(content);
                        }
                    }

                    cableConfiguration.MacroFilePath = path;
                    cableConfiguration.MacroFileStatus = MacroFileStatus.Downloaded;
                    // Saving after each file keeps earlier downloads recorded as Downloaded even
                    // if a later write throws.
                    _sessionListSerializer.Save(_userConfigurations);
                    anyMacroDownloaded = true;
                }
            }

            // Both events are raised outside the lock, after every change has been saved.
            if (anyMacroDownloaded)
            {
                EventHandlingHelper.RaiseEvent(MacroDownloaded, this, EventArgs.Empty);
            }

            fireOnConfigurationListChanged();
        }

        private void ensureMacroDownloadFolderExists()
        {
            string macroDownloadLocation = _optionsDao.LoadOptions().MacroDownloadLocation;
            if (!Directory.Exists(macroDownloadLocation))
            {
                Directory.CreateDirectory(macroDownloadLocation);
            }
        }

        /// <summary>
        /// Resolves a bare name into the download folder with the .ema extension, or returns null
        /// when the result lies outside that folder. For example, with base C:\Macros, abc gives
        /// C:\Macros\abc.ema, while ..\abc gives C:\abc.ema and so returns null. A rooted name also
        /// escapes the folder, because Path.Combine keeps it as it is.
        /// </summary>
        private string getFullMacroFilePath( string macroFileName )
        {
            string baseFolder = Path.GetFullPath(
                Path.Combine(_optionsDao.LoadOptions().MacroDownloadLocation, "."));
            string fullPath = Path.GetFullPath( 
                Path.Combine(baseFolder, 
                    Path.ChangeExtension(macroFileName, "ema")));

            // The trailing separator stops a sibling folder such as C:\MacrosOld from passing the
            // prefix test for C:\Macros. The comparison ignores case.
            string basePrefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString())
                                    ? baseFolder
                                    : baseFolder + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return fullPath;
        }


        /// <summary>
        /// Same network calls and exceptions as CreateNewSessionId.
        /// </summary>
        public string GetHashedSessionId()
        {
            checkNotDisposed();
            return CreateNewSessionId();
        }

        /// <summary>
        /// Determines if the add-in has information for the specified configuration
        /// </summary>
        /// <param name="configurationId">The identifier for the configuration</param>
        /// <returns>true if the configuration is known, else false</returns>
        public bool IsKnownConfiguration(string configurationId)
        {
            checkNotDisposed();
            lock (_lock)
            {
                if (_userConfigurations.ContainsCableConfigurationWithId(configurationId))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Removes the entry only from memory; it is persisted at the next call that saves the
        /// list. Returns false when the item is not in the list.
        /// </summary>
        public bool RemoveCableConfiguration(CableConfiguration cableConfiguration)
        {
            if (cableConfiguration == null)
            {
                throw new ArgumentNullException("cableConfiguration");
            }
            checkNotDisposed();
            lock (_lock)
            {
                if (_userConfigurations.CableConfigurations.Contains(cableConfiguration) == false)
                {
                    return false;
                }

                _userConfigurations.CableConfigurations.Remove(cableConfiguration);
                return true;
            }
        }


        /// <summary>
        /// Saving under the lock means the serializer never sees a merge or download that is half
        /// done.
        /// </summary>
        public void SaveCableConfigurations()
        {
            checkNotDisposed();
            lock (_lock)
            {
                _sessionListSerializer.Save(_userConfigurations);
            }
        }

        public void HelpRequested()
        {
            _p8Service.ExecuteAction("ShowQuickPinHelpAction");
        }

        public bool IsP8ProjectOpened()
        {
            return _p8Service.IsProjectPageOpened();
        }

        public void PauseCableConfigurationRetreiver()
        {
            ThreadedCableConfigurationRetriever.Pause();
        }

        /// <summary>
        /// Resume is queued on the thread pool after a 2-second delay, so this call returns at once
        /// and the retriever restarts later.
        /// </summary>
        public void ResumeCableConfigurationRetreiver()
        {
            ThreadPool.QueueUserWorkItem((e) =>
            {
                Thread.Sleep(2000);
                ThreadedCableConfigurationRetriever.Resume();
            });
        }

        /// <summary>
        /// Merges server records into the stored list by IdForP8. A matching local entry is left as
        /// it is while its downloaded file still matches (see isDownloadedMacroFileValid).
        /// Otherwise it takes the server's fields and is marked Failed for download. Server records
        /// with no local match are appended. Local entries that are absent on the server, or that
        /// have no IdForP8, stay unchanged.
        /// </summary>
        public void UpdateConfigurations(IConfigurationInfoWebContract[] configurationsFromWeb)
        {
            checkNotDisposed();
            lock (_lock)
            {

                var serverCableConfigurationsIndexedByP8Id = new Dictionary<string, IConfigurationInfoWebContract>();
                foreach (IConfigurationInfoWebContract cableConfigurationFromWeb in configurationsFromWeb)
                {
                    // Dictionary.Add throws on a duplicate or null IdForP8. That aborts the merge
                    // before any entry is changed or saved.
                    serverCableConfigurationsIndexedByP8Id.Add(cableConfigurationFromWeb.IdForP8,
                                                               cableConfigurationFromWeb);
                }

                foreach (CableConfiguration cableConfiguration in _userConfigurations.CableConfigurations)
                {
                    if (string.IsNullOrEmpty(cableConfiguration.IdForP8) || 
                        serverCableConfigurationsIndexedByP8Id.ContainsKey(cableConfiguration.IdForP8) == false)
                    {
                        continue;
                    }

                    IConfigurationInfoWebContract cableConfigurationFromWeb =
                        serverCableConfigurationsIndexedByP8Id[cableConfiguration.IdForP8];
                    // After matched ids are removed, only the server records with no local entry
                    // remain, and the last loop adds them.
                    serverCableConfigurationsIndexedByP8Id.Remove(cableConfiguration.IdForP8);
                    if (isDownloadedMacroFileValid(cableConfiguration, cableConfigurationFromWeb))
                    {
                        continue;
                    }
                    else
                    {
                        cableConfiguration.MaterialNumber = cableConfigurationFromWeb.MaterialNumber;
                        cableConfiguration.UserConfigurationDescription = cableConfigurationFromWeb.UserConfigurationDescription;
                        cableConfiguration.ConfigurationDescription = cableConfigurationFromWeb.ConfigurationDescription;
                        // The server's FileName replaces any full local path. DownloadMacros later
                        // resolves it into the download folder.
                        cableConfiguration.MacroFilePath = cableConfigurationFromWeb.FileName;
                        cableConfiguration.IsMacroFileAvailable = cableConfigurationFromWeb.IsMacroFileGenerated;
                        // A missing generation time is stored as DateTime.MinValue, with
                        // IsCreationDateValid set to false.
                        cableConfiguration.IsCreationDateValid =
                            cableConfigurationFromWeb.FileGeneratedTime != null;
                        cableConfiguration.CreationDate =
                            cableConfigurationFromWeb.FileGeneratedTime ?? DateTime.MinValue;
                        setMacroDownloadStatusBasedOnWebContractInfo(cableConfiguration, cableConfigurationFromWeb);
                    }
                }

                foreach (IConfigurationInfoWebContract cableConfigurationFromWeb in serverCableConfigurationsIndexedByP8Id.Values)
                {
                    // New entries start as Failed so the next DownloadMacros call tries them.
                    // DateTime.Now goes to the constructor, and the initializer then sets
                    // CreationDate from the server time.
                    var cableConfiguration =
                        new CableConfiguration(cableConfigurationFromWeb.ConfigurationDescription,
                                               cableConfigurationFromWeb.UserConfigurationDescription,
                                               cableConfigurationFromWeb.MaterialNumber,
                                               DateTime.Now, MacroFileStatus.Failed)
                            {
                                ConfigurationDescription = cableConfigurationFromWeb.ConfigurationDescription,
                                MacroFilePath = cableConfigurationFromWeb.FileName,
                                IsMacroFileAvailable = cableConfigurationFromWeb.IsMacroFileGenerated,
                                IdForP8 = cableConfigurationFromWeb.IdForP8,
                                IsCreationDateValid = cableConfigurationFromWeb.FileGeneratedTime != null,
                                CreationDate = cableConfigurationFromWeb.FileGeneratedTime ?? DateTime.MinValue
                            };
                    setMacroDownloadStatusBasedOnWebContractInfo(cableConfiguration, cableConfigurationFromWeb);
                    _userConfigurations.CableConfigurations.Add(cableConfiguration);
                }
                _sessionListSerializer.Save(_userConfigurations);
            }
            fireOnConfigurationListChanged();
        }

        /// <summary>
        /// True only when the local file exists, is not empty, and both the material number and the
        /// server's generation time equal the stored values. A null server time never equals
        /// CreationDate, so such entries are always refreshed. A 0-byte file with otherwise
        /// matching data also returns false.
        /// </summary>
        private static bool isDownloadedMacroFileValid(ICableConfiguration configuration,
                                                       IConfigurationInfoWebContract configurationFromWeb)
        {
            string macroFilePath = configuration.MacroFilePath;
            FileInfo fileInfo = string.IsNullOrEmpty(macroFilePath) ? null : new FileInfo(macroFilePath);

            bool fileExists = fileInfo != null && fileInfo.Exists;
            bool fileSizeGreaterThanZero = fileExists && fileInfo.Length > 0;
            bool materialNumberEquals = configuration.MaterialNumber == configurationFromWeb.MaterialNumber;
            bool fileCreationDateEquals = configurationFromWeb.FileGeneratedTime == configuration.CreationDate;

            return fileExists && fileSizeGreaterThanZero && materialNumberEquals && fileCreationDateEquals;
        }

        private void fireOnConfigurationListChanged()
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // check and the call cannot lead to a call on null.
            ConfigurationListChanged onConfigurationListChanged = OnConfigurationListChanged;
            if (onConfigurationListChanged != null)
            {
                onConfigurationListChanged();
            }
        }

        /// <summary>
        /// Every call sets the status to Failed whatever the web data says; the arguments are only
        /// checked for null.
        /// </summary>
        private static void setMacroDownloadStatusBasedOnWebContractInfo(CableConfiguration cableConfiguration, IConfigurationInfoWebContract cableConfigurationFromWeb)
        {
            if (cableConfiguration == null)
            {
                throw new ArgumentNullException("cableConfiguration");
            }

            if (cableConfigurationFromWeb == null)
            {
                throw new ArgumentNullException("cableConfigurationFromWeb");
            }
            
            cableConfiguration.MacroFileStatus = MacroFileStatus.Failed;
        }

        public event EventHandler MacroDownloaded;
        public event ConfigurationListChanged OnConfigurationListChanged;

        #endregion

        /// <summary>
        /// Created on first read while still empty. The lock means concurrent readers send only one
        /// request. On failure a warning is logged and Guid.Empty is returned. A
        /// WebRequestFailedException from the request reaches the caller.
        /// </summary>
        public Guid UserId
        {
            get
            {
                lock (_lock)
                {
                    if (_userConfigurations.UserId == Guid.Empty)
                    {
                        if (!CreateNewUserId())
                            QPinLog.Warning("Failure while trying to get a new user id.");
                    }
                    return _userConfigurations.UserId;
                }
            }
        }

        /// <summary>
        /// Two server steps: fetch a fresh GUID, then validate it to get its hashed form. The id
        /// and hash are stored, and the list saved, only when both values are non-empty; otherwise
        /// it returns false and stores nothing. Errors are rethrown as WebRequestFailedException
        /// carrying the formatted original.
        /// </summary>
        private bool CreateNewUserId()
        {
            checkNotDisposed();

            var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());
            IQuariLioOptions quariLioOptions = optionsFormDao.LoadOptions();
            string userIdServiceUrl = quariLioOptions.P8AddinUserIdServiceUrl;

            UserIdCommunicationHelper userIdCommunicationHelper;
            try
            {
                userIdCommunicationHelper = new UserIdCommunicationHelper(
                    new P8AddinUserIdServiceConnection(
                        userIdServiceUrl,
                        quariLioOptions.IsProxyRequired ? WebProxyFactory.Create() : null));
            }
            catch (Exception exception)
            {
                throw new WebRequestFailedException(Tracer.FormatException(exception));
            }

            Guid newUserId = getNewUserIdFromServer(userIdCommunicationHelper);

            if (newUserId == Guid.Empty) 
                return false;

            string hashedUserId = validateUserIdThroughServer(userIdCommunicationHelper, newUserId);
          
            if (string.IsNullOrEmpty(hashedUserId))
                return false;

            _userConfigurations.UserId = newUserId;
            _userConfigurations.HashedUserId = hashedUserId;
            _sessionListSerializer.Save(_userConfigurations);
            return true;
        }

        private static string validateUserIdThroughServer( UserIdCommunicationHelper userIdCommunicationHelper, Guid newUserId )
        {
            string hashedUserId;
            try
            {
                hashedUserId = userIdCommunicationHelper.ValidateUserId(newUserId);
            }
            catch (Exception exception)
            {
                throw new WebRequestFailedException(Tracer.FormatException(exception));

            }
            return hashedUserId;
        }


        private static Guid getNewUserIdFromServer( UserIdCommunicationHelper userIdCommunicationHelper )
        {
            Guid newUserId;
            try
            {
                newUserId = userIdCommunicationHelper.GetNewUserId();
            }
            catch (Exception exception)
            {
                throw new WebRequestFailedException(Tracer.FormatException(exception));

            }
            return newUserId;
        }

        /// <summary>
        /// Requests a session id for the current user and returns the server's validated string, or
        /// an empty string when the server returns Guid.Empty. Reading UserId first can create a
        /// user id. Errors during setup and the request are wrapped in WebRequestFailedException.
        /// ValidateSessionId is called outside the try, so its exceptions pass through unwrapped.
        /// </summary>
        public string CreateNewSessionId()
        {
            checkNotDisposed();

            var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());
            IQuariLioOptions quariLioOptions = optionsFormDao.LoadOptions();
            string sessionIdServiceUrl = quariLioOptions.P8AddinSessionIdServiceUrl;

            var userId = UserId;

            Guid newSessionId = Guid.Empty;
            SessionIdCommunicationHelper sessionIdCommunicationHelper;
            try
            {
                sessionIdCommunicationHelper = new SessionIdCommunicationHelper(
                    new P8AddinSessionIdServiceConnection(
                        sessionIdServiceUrl,
                        quariLioOptions.IsProxyRequired ? WebProxyFactory.Create() : null));

                newSessionId = sessionIdCommunicationHelper.GetNewSessionId(userId);
            }
            catch (Exception exception)
            {
                throw new WebRequestFailedException(Tracer.FormatException(exception));
            }
            
            if (newSessionId == Guid.Empty)
                return "";

            return sessionIdCommunicationHelper.ValidateSessionId(newSessionId, userId);

        }

        /// <summary>
        /// Runs only when Dispose was not called. It drops the reference without calling Clear.
        /// </summary>
        ~MacroManager()
        {
            Dispose(false);
        }

        private void checkNotDisposed()
        {
            if (_isDisposed)
                throw new ObjectDisposedException("MacroManagerModel");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set first, so a second call returns at once. Only the explicit path calls
        /// Clear on the configurations.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            if (disposing)
            {
                _userConfigurations.Clear();
            }
            _userConfigurations = null;
        }

        #region IMacroManager Members

        /// <summary>
        /// Throws FileNotFoundException, with the path as its message, before passing the path to
        /// the P8 service. It takes no lock and does not check for disposal.
        /// </summary>
        public void InsertCableConfigurationMacro(CableConfiguration cableConfiguration)
        {
            if (cableConfiguration == null)
            {
                throw new ArgumentNullException("cableConfiguration");
            }

            if (!File.Exists(cableConfiguration.MacroFilePath))
            {
                throw new FileNotFoundException(cableConfiguration.MacroFilePath);
            }

            _p8Service.InsertMacro(cableConfiguration.MacroFilePath);
        }

        #endregion
    }
}

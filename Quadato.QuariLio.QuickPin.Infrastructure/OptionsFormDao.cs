/*
 * Loads and saves add-in options as settings.xml in a settings directory. One loaded instance is
 * cached in static fields shared by every OptionsFormDao, even one built with another directory.
 * LoadOptions reads the file or, when it is missing, builds defaults and writes them; it then
 * ensures the macro folder exists and decrypts the proxy password. SaveOptions raises a static
 * reload flag, so the next LoadOptions call rereads the file. Only the written file holds the
 * password encrypted with Rijndael, using the key and IV from resources, and Base64-encoded.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    using System;
    using System.IO;
    using Quadato.QuariLio.QuickPin.Persistence.Api;
    using Quadato.QuariLio.QuickPin.Persistence.Options;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;
    using Quadato.QuariLio.QuickPin.Infrastructure.SettingsPersistence;
    using Quadato.QuariLio.QuickPin.Infrastructure.Properties;
    using System.Security.Cryptography;

    public class OptionsFormDao : IOptionsFormDao
    {
        private const string CURRENTLY_SUPPORTED_SETTINGS_VERSION = "1.0";
        private const string SETTINGS_FILE_NAME = "settings.xml";

        private readonly string _macroSettingsFileDirectory;

        /// <summary>
        /// Static, so a save through any instance makes the next load through any instance reread
        /// the file.
        /// </summary>
        private static bool _reloadOptionsFlag = false;
        /// <summary>
        /// Static cache; callers receive this same object, not a copy, until a reload replaces it.
        /// </summary>
        private static IQuariLioOptions _optionsSettingsInstance;
        private readonly IWindowsProxySettingsDao _windowsProxySettingsDao;

        public OptionsFormDao(IWindowsProxySettingsDao windowsProxySettingsDao)
        {
            if (windowsProxySettingsDao == null)
            {
                throw new ArgumentNullException("windowsProxySettingsDao");
            }

            this._windowsProxySettingsDao = windowsProxySettingsDao;
            this._macroSettingsFileDirectory = LocationDefaults.ADDIN_SETTINGSDIRECTORY;
        }

        public OptionsFormDao(string macroSettingsFileDirectory, IWindowsProxySettingsDao windowsProxySettingsDao)
        {
            if (String.IsNullOrEmpty(macroSettingsFileDirectory))
            {
                throw new ArgumentNullException("macroSettingsFileDirectory");
            }

            if (windowsProxySettingsDao == null)
            {
                throw new ArgumentNullException("windowsProxySettingsDao");
            }

            this._macroSettingsFileDirectory = macroSettingsFileDirectory;
            this._windowsProxySettingsDao = windowsProxySettingsDao;
        }

        public IQuariLioOptions LoadOptions()
        {
            // Example: after one load returns the cached object, a SaveOptions call sets the flag,
            // so the following LoadOptions rereads settings.xml and returns a new object.
            if ((_optionsSettingsInstance == null) || _reloadOptionsFlag)
            {
                // Cleared before loading; the default branch calls SaveOptions, which sets it
                // again, so the next call rereads the freshly written file.
                _reloadOptionsFlag = false;
                string settingsFilePath = getSettingsFilePath();
                this.ensureSettingsDirectoryExists();

                if (File.Exists(settingsFilePath))
                {
                    // The deserialized password is still Base64 cipher text here; it becomes plain
                    // text only at the decrypt step below.
                    _optionsSettingsInstance = PersistenceHelper.GetXmlDeserialized<OptionsFormSettings>(settingsFilePath);
                }
                else
                {
                    _optionsSettingsInstance = new OptionsFormSettings();
                    _optionsSettingsInstance.MacroDownloadLocation = LocationDefaults.ADDIN_MACRODOWNLOADDIRECTORY;
                    _optionsSettingsInstance.TaskbarNotificationEnabled = true;
                    _optionsSettingsInstance.MarkingSeparator = ':';
                    var proxy = _windowsProxySettingsDao.Load();
                    if (proxy != null)
                    {
                        _optionsSettingsInstance.HostForProxy = proxy.Server;
                        _optionsSettingsInstance.PortForProxy = proxy.Port;
                    }
                    // The defaults hold no password, so the decrypt below leaves it empty.
                    this.SaveOptions(_optionsSettingsInstance);
                }

                // Runs on both branches, so a location read from the file is created on disk too.
                ensureMacroDownloadFolderExists(_optionsSettingsInstance);

                // Decrypts in place on the cached object, so callers always see the plain
                // password.
                _optionsSettingsInstance.PasswordForProxy = decrypt(_optionsSettingsInstance.PasswordForProxy);
                return _optionsSettingsInstance;
            }

            return _optionsSettingsInstance;
        }

        /// <summary>
        /// Null or empty text passes through unchanged, so a missing password is stored as-is
        /// rather than encrypted.
        /// </summary>
        static string encrypt(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }

            var rijndael = Rijndael.Create();
            rijndael.IV = Resources.SymmetricIv;
            rijndael.Key = Resources.SymmetricKey;

            using (var inputMemoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(
                    inputMemoryStream,
                    rijndael.CreateEncryptor(),
                    CryptoStreamMode.Write))
                {
                    using (var streamWriter = new StreamWriter(cryptoStream))
                    {
                        // WriteLine appends a line break that decrypt's ReadLine strips; text
                        // containing a line break keeps only its first line after a round trip.
                        streamWriter.WriteLine(text);
                    }
                }
                // Read after the CryptoStream is disposed, since disposing it writes the final
                // padded block; MemoryStream.ToArray still works on a closed stream.
                return Convert.ToBase64String(inputMemoryStream.ToArray());
            }
        }

        /// <summary>
        /// Expects Base64 produced by encrypt; other text makes FromBase64String throw
        /// FormatException, and cipher text made with another key or IV fails in the decryptor.
        /// </summary>
        static string decrypt(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }

            var rijndael = Rijndael.Create();
            rijndael.IV = Resources.SymmetricIv;
            rijndael.Key = Resources.SymmetricKey;

            using (var inputMemoryStream = new MemoryStream(Convert.FromBase64String(text)))
            {
                using (var cryptoStream = new CryptoStream(
                   inputMemoryStream,
                   rijndael.CreateDecryptor(),
                   CryptoStreamMode.Read))
                {
                    using (var streamReader = new StreamReader(cryptoStream))
                    {
                        return streamReader.ReadLine();
                    }
                }
            }
        }

        private void ensureSettingsDirectoryExists()
        {
            if (!Directory.Exists(this._macroSettingsFileDirectory))
            {
                Directory.CreateDirectory(this._macroSettingsFileDirectory);
            }
        }

        private static void ensureMacroDownloadFolderExists(IQuariLioOptions optionsFormSettings)
        {
            if (!Directory.Exists(optionsFormSettings.MacroDownloadLocation))
            {
                Directory.CreateDirectory(optionsFormSettings.MacroDownloadLocation);
            }
        }

        private string getSettingsFilePath()
        {
            return Path.Combine(this._macroSettingsFileDirectory, SETTINGS_FILE_NAME);
        }

        /// <summary>
        /// Stamps Version on the passed object; only the written file holds the encrypted
        /// password, and the object keeps its plain one.
        /// </summary>
        public void SaveOptions(IQuariLioOptions optionsSettings)
        {
            // Set before the null check, so the flag is raised even when the argument check
            // throws.
            _reloadOptionsFlag = true;

            if (optionsSettings == null)
            {
                throw new ArgumentNullException("optionsSettings");
            }

            string settingsFilePath = this.getSettingsFilePath();
            // An existing file is deleted before writing; when there is none, the directory is
            // created so serialization has somewhere to write.
            if (File.Exists(settingsFilePath))
            {
                File.Delete(settingsFilePath);
            }
            else
            {
                this.ensureSettingsDirectoryExists();
            }

            // Version is overwritten with the supported version on the caller's object, whatever
            // it held.
            optionsSettings.Version = OptionsFormDao.CURRENTLY_SUPPORTED_SETTINGS_VERSION;
            string password = optionsSettings.PasswordForProxy;
            optionsSettings.PasswordForProxy = encrypt(password);
           PersistenceHelper.SerializeXml(((OptionsFormSettings)optionsSettings), settingsFilePath);
            // The plain password is put back, so the caller's object and the cache keep the
            // unencrypted value.
            optionsSettings.PasswordForProxy = password;
        }
    }
}

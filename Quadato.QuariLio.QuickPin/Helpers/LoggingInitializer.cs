/*
 * Sets up logging once per process. It makes sure the add-in settings directory exists, writes a
 * default log4net configuration file there if there is none, and hands that file to
 * QPinLog.Configure. On failure the user sees an error message box.
 */
using System;
using System.IO;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Resources;
using QPin.Diagnostics;
using Console = System.Console;

namespace Quadato.QuariLio.QuickPin.Helpers {

    static internal class LoggingInitializer {

        /// <summary>
        /// Set only after configuration succeeds, so after a failure the next Initialize call tries
        /// again.
        /// </summary>
        private static bool IsLoggingInitialized;

        public static void Initialize() {

            if (IsLoggingInitialized) { return; }

            try {
                ensureSettingsExist();

                FileInfo settings = getLoggingSettingsFileInfo();
                QPinLog.Configure(settings);

                IsLoggingInitialized = true;

            }
            catch (Exception e) {
                // The exception is shown and printed rather than rethrown, so the caller continues
                // without logging.
                TalsaniaMessageBox.ShowOk(StringDefinitions.TITLE_ERROR, StringDefinitions.MSG_FAILED_LOG_INITIALIZATION, e.Message);
                Console.WriteLine(e);
            }
        }


        private static void ensureSettingsExist() {
            if (!Directory.Exists(LocationDefaults.ADDIN_SETTINGSDIRECTORY)) Directory.CreateDirectory(LocationDefaults.ADDIN_SETTINGSDIRECTORY);
        }


        private static FileInfo getLoggingSettingsFileInfo() {
            const string fileName = Constants.LOG4NET_CONFIGURATION_FILE_NAME;
            string settingsFileName = Path.Combine(LocationDefaults.ADDIN_SETTINGSDIRECTORY, fileName);
            // An existing file is used as it is, so changes already made to it are not
            // overwritten.
            if (!File.Exists(settingsFileName)) createSettingsFile(settingsFileName);
            return new FileInfo(settingsFileName);
        }


        private static void createSettingsFile(string settingsFileName) {
            string pathToLogFile = Path.Combine(LocationDefaults.ADDIN_SETTINGSDIRECTORY, Constants.LOG4NET_LOG_FILE_NAME);
            string resourcesFileContent = Properties.Resources.DefaultSettingsForLog4Net;
            // Puts the full log file path, inside the same settings directory, into the embedded
            // default configuration wherever the replacement token occurs.
            resourcesFileContent = resourcesFileContent.Replace(Constants.LOG4NET_DEFAULT_SETTINGS_LOGGER_PATH_REPLACEMENT_STRING, pathToLogFile);
            using (TextWriter tw = new StreamWriter(settingsFileName)) {
                tw.Write(resourcesFileContent);
            }
        }

    }

}

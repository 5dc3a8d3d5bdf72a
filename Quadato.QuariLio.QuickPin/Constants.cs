/*
 * Constant names used to configure log4net logging: a placeholder token plus the log and
 * configuration file names.
 */
namespace Quadato.QuariLio.QuickPin
{
    internal static class Constants
    {
        public const string LOG4NET_DEFAULT_SETTINGS_LOGGER_PATH_REPLACEMENT_STRING = "###FullPathToLogFile###";
        public const string LOG4NET_LOG_FILE_NAME = "QuickPin.P8.Addin.Logging.log";
        public const string LOG4NET_CONFIGURATION_FILE_NAME = "QuickPin.P8.Addin.Logging.config";
    }
}

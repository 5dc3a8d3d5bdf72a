/*
 * Reads named values from the application's appSettings and returns a given default when the key
 * is missing or empty. CableDataFolder defaults to a CableData folder under the application's base
 * directory.
 */
using System.Configuration;

namespace Quadato.Core
{
    internal class Settings
    {
        internal static string CableDataFolder
        {
            get { return getSetting("CableDataFolder", System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CableData")); }
        }

        static string getSetting(string settingName, string defaultResult)
        {
            string settingsValue = ConfigurationManager.AppSettings[settingName];

            if (string.IsNullOrEmpty(settingsValue))
                return defaultResult;

            return settingsValue;
        }

        static int getSetting(string settingName, int defaultResult)
		{
			string settingValue = ConfigurationManager.AppSettings[settingName];

			if (string.IsNullOrEmpty(settingValue))
				return defaultResult;

			int result;
			// A value that does not parse as an int, such as "12a", also yields the default
			// instead of throwing.
			if (int.TryParse(settingValue, out result))
				return result;

			return defaultResult;
        }
    }
}

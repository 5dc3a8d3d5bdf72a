// Stand-in for the CAD host's own settings: a plain "key=value" file, named by the environment
// variable QUADATO_HOST_SETTINGS, else "host.settings" beside the application. Keys in use:
// Version (the host version it plays), USER.SYSTEM.GUI.LANGUAGE (the GUI language, e.g. "en_US"),
// USER.TrDMProject.Masterdata.Pathnames.Projects (the projects folder), and per verification
// settings path "{path}.Schemes" and "{path}.LastUsed" (Base.SchemeSetting), QuietMode ("true" when
// the host runs without its user interface).
using global::System;
using global::System.Collections.Generic;
using global::System.IO;

// The host program stand-in (stubs/QuickPinHost) reaches the project's pages and functions.
[assembly: global::System.Runtime.CompilerServices.InternalsVisibleTo("QuickPinHost")]

namespace Quadato.EplApi
{
    public static class HostSettings
    {
        private static Dictionary<string, string> _values;

        public static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("QUADATO_HOST_SETTINGS")
                       ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host.settings");
            }
        }

        public static string Get(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>Sets a value for this run (the host's start and tests).</summary>
        public static void Set(string key, string value)
        {
            Values[key] = value;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int equals = line.IndexOf('=');
                        if (equals <= 0 || line.TrimStart().StartsWith("#")) continue;
                        _values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
                return _values;
            }
        }
    }
}

/*
 * Detects the running host release by reading the application's version string, parsing it and
 * mapping major/minor pairs to the known enum values; any exception, from creating the application
 * object or from parsing, yields Unknown.
 */
using Quadato.EplApi.System;
using System;

namespace Quadato.QuariLio.QuickPin.Domain.Tools
{
    static class P8VersionRetriever
    {
        public static CurrentP8Version GetCurrentVersion()
        {
            try
            {
                var quadatoApplication = new EplApplication ();
                var quadatoVersion     = new Version (quadatoApplication.Version);

                return determineVersion (quadatoVersion);
            }
            catch (Exception)
            {
                return CurrentP8Version.Unknown;
            }
        }

        private static CurrentP8Version determineVersion (Version version)
        {
            switch (version.Major)
            {
                // Example: version 1.9.x gives Version1_9, while 1.8 or 2.1 give Unknown.
                case 1                      : return (version.Minor == 9) ? CurrentP8Version.Version1_9 : CurrentP8Version.Unknown;
                case 2                      : return (version.Minor == 0) ? CurrentP8Version.Version2_0 : CurrentP8Version.Unknown;
                default                     : return CurrentP8Version.Unknown;
            }
        }
    }
}

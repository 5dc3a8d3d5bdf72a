/*
 * Reports the client's region code and a language code taken from the host application's GUI
 * language setting, and caches the language after it is first read.
 */
using System.Globalization;
using Quadato.EplApi.Base;

namespace Quadato.QuariLio.QuickPin.Helpers {
    public static class Helper {


        /// <summary>
        /// Cache for GetClientLanguage; an empty or null value triggers a new read of the setting.
        /// </summary>
        private static string _clientLanguage;

        public static string GetClientCountry() {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }


        public static string GetClientLanguage() {
            if (string.IsNullOrEmpty(_clientLanguage)) {
                analyzeClientLanguageBasedOnP8Language();
            }
            return _clientLanguage;

        }

        private static void analyzeClientLanguageBasedOnP8Language() {
            // Keeps the text before the first underscore; for example "de_DE" gives "de". If the
            // setting is empty the cache stays empty, and the setting is read again on the next
            // call.
            _clientLanguage = GetP8Language().Split('_')[0];
        }

        public static string GetP8Language() {
            var settings = new Settings();
            const string p8LanguageKey = "USER.SYSTEM.GUI.LANGUAGE";
            return settings.GetStringSetting(p8LanguageKey, 0);
        }
    }
}

using System;

namespace Quadato.Core
{
    /// <summary>
    /// Where the library finds its data.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// The folder of the cable data files (setting "CableDataFolder").
        /// </summary>
        public static string CableDataFolder
        {
            get { return Settings.CableDataFolder; }
        }

        /// <summary>
        /// Cuts a cable data URL down to its path on the server, e.g.
        /// "http://host:port/QuickPin/Services/x" to "/QuickPin/Services/x". The path must hold a
        /// "Services" segment.
        /// </summary>
        public static string NormalizeCableDataUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException("url");

            string path = new Uri(url).AbsolutePath;
            if (Array.IndexOf(path.Split('/'), "Services") < 0)
                throw new ArgumentException(string.Format("The URL '{0}' has no Services path.", url), "url");

            return path;
        }
    }
}

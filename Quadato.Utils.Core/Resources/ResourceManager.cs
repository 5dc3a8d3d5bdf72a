using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Quadato.Utils.Resources
{
    /// <summary>
    /// The localisation of the ResourceStrings: a resource assembly holds one resource set per
    /// language, named "baseName.language.resources", with the ResourceString ids as keys.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager _instance;

        private readonly Assembly _resourceAssembly;
        private readonly string _baseName;
        private readonly Dictionary<string, ResourceSet> _sets = new Dictionary<string, ResourceSet>(StringComparer.InvariantCultureIgnoreCase);
        private string _languageShortName = "en";

        private ResourceManager(Assembly resourceAssembly, string baseName)
        {
            _resourceAssembly = resourceAssembly;
            _baseName = baseName;
        }

        public static ResourceManager Instance
        {
            get { return _instance; }
        }

        public static bool Initialized
        {
            get { return _instance != null; }
        }

        /// <summary>
        /// Sets up the manager on the resource assembly, looked up as given, beside the calling
        /// assembly, then beside the application. Without one every text is its default.
        /// </summary>
        public static void Init(string resourceDll, string baseName)
        {
            string callerFolder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) ?? string.Empty;
            Assembly resourceAssembly = null;
            foreach (string path in new[] { resourceDll, Path.Combine(callerFolder, resourceDll), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, resourceDll) })
            {
                if (!File.Exists(path)) continue;
                resourceAssembly = Assembly.LoadFrom(path);
                break;
            }
            _instance = new ResourceManager(resourceAssembly, baseName);
        }

        public string LanguageShortName
        {
            get { return _languageShortName; }
            set { _languageShortName = value; }
        }

        /// <summary>
        /// The short names of the languages that the resource assembly holds.
        /// </summary>
        public string[] GetLanguageShortNameResource()
        {
            var languages = new List<string>();
            if (_resourceAssembly == null) return languages.ToArray();
            string prefix = _baseName + ".";
            foreach (string name in _resourceAssembly.GetManifestResourceNames())
            {
                if (name.StartsWith(prefix) && name.EndsWith(".resources"))
                    languages.Add(name.Substring(prefix.Length, name.Length - prefix.Length - ".resources".Length));
            }
            return languages.ToArray();
        }

        /// <summary>
        /// The text of the id in the current language, or null where there is none.
        /// </summary>
        public string GetString(string id)
        {
            if (_resourceAssembly == null || string.IsNullOrEmpty(id)) return null;
            ResourceSet set;
            if (!_sets.TryGetValue(_languageShortName, out set))
            {
                Stream stream = _resourceAssembly.GetManifestResourceStream(_baseName + "." + _languageShortName + ".resources");
                set = stream == null ? null : new ResourceSet(stream);
                _sets[_languageShortName] = set;
            }
            return set == null ? null : set.GetString(id);
        }
    }
}

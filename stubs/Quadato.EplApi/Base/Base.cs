// Stand-in for the CAD host's base services: its settings (kept in the stand-in's settings file,
// see HostSettings), the verification schemes, languages, message levels, system messages and
// the progress display.
using System;
using System.Linq;
using System.Xml.Linq;
using Quadato.EplApi.DataModel;

namespace Quadato.EplApi.Base
{
    public class ISOCode
    {
        public enum Language
        {
            /// <summary>Language neutral; the stand-in keeps one text per property.</summary>
            L___ = 0,
        }
    }

    public enum MessageLevel
    {
        Message,
        Warning,
        Error,
    }

    /// <summary>A host settings value by its path, e.g. "USER.SYSTEM.GUI.LANGUAGE".</summary>
    public class Settings
    {
        public string GetStringSetting(string name, int index)
        {
            return HostSettings.Get(name, "");
        }

        /// <summary>The setting with its environment variables (%NAME%) expanded.</summary>
        public string GetExpandedStringSetting(string name, int index)
        {
            return Environment.ExpandEnvironmentVariables(GetStringSetting(name, index));
        }
    }

    /// <summary>
    /// The schemes under a settings path: host settings "{path}.Schemes" (names separated by ';')
    /// and "{path}.LastUsed".
    /// </summary>
    public class SchemeSetting
    {
        private string _path;

        public void Init(string path)
        {
            _path = path;
        }

        public bool CheckIfSchemeExists(string name)
        {
            return HostSettings.Get(_path + ".Schemes", "").Split(';').Contains(name);
        }

        public string GetLastUsed()
        {
            return HostSettings.Get(_path + ".LastUsed", "");
        }

        public void SetLastUsed(string name)
        {
            HostSettings.Set(_path + ".LastUsed", name);
        }
    }

    /// <summary>
    /// Imports a settings file into the project's settings. The stand-in reads its
    /// &lt;Scheme node="XEsInspectionGui.Scheme_Verifications" name="QuickPin"/&gt; elements and adds each
    /// scheme under "{n}.{node}", where n is the project's number (its DB object id before "/") + 1.
    /// </summary>
    public class ProjectSettings
    {
        private readonly Project _project;

        public ProjectSettings(Project project)
        {
            _project = project;
        }

        public void ReadSettings(string fileName)
        {
            foreach (var scheme in XDocument.Load(fileName).Descendants("Scheme"))
            {
                string key = (int.Parse(_project.Number) + 1) + "." + (string)scheme.Attribute("node") + ".Schemes";
                string schemes = HostSettings.Get(key, "");
                HostSettings.Set(key, schemes.Length == 0 ? (string)scheme.Attribute("name") : schemes + ";" + (string)scheme.Attribute("name"));
            }
        }
    }

    /// <summary>A system message; FixMessage writes it to the host's message output (the console).</summary>
    public class BaseException : Exception
    {
        private readonly MessageLevel _level;

        public BaseException(string message, MessageLevel level) : base(message)
        {
            _level = level;
        }

        public void FixMessage()
        {
            Console.WriteLine("{0}: {1}", _level, Message);
        }
    }

    /// <summary>The progress display; the stand-in shows none, so nothing is ever cancelled.</summary>
    public class Progress
    {
        public Progress(string kind)
        {
        }

        public void BeginPart(int percent, string text)
        {
        }

        public void SetAllowCancel(bool allowCancel)
        {
        }

        public bool Canceled()
        {
            return false;
        }

        public void EndPart()
        {
        }

        public void EndPart(bool final)
        {
        }
    }
}

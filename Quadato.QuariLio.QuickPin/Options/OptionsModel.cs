/*
 * Keeps the options dialog's values in plain properties and copies them onto stored options
 * through the injected DAO. SaveOptionsSettings reads the current stored options first and
 * overwrites the fields held here. It then splits ProxyUser into a domain and a user with a
 * regular expression and writes everything back in one save. LoadOptionsSettings skips the
 * properties and returns what the DAO holds.
 */
using Quadato.QuariLio.QuickPin.Api;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using System;
using System.Text.RegularExpressions;

namespace Quadato.QuariLio.QuickPin.Options {
    /// <summary>
    /// Holds the values edited in the options dialog. Saving writes them over freshly loaded
    /// options, so stored fields this model doesn't hold keep their values.
    /// </summary>
    class OptionsModel : IOptionsModel {

        private readonly IOptionsFormDao _dao;
        /// <summary>
        /// Any number of backslash-terminated segments may come before a final segment that has no
        /// backslash. For example, "CORP\jdoe" gives domain "CORP" and user "jdoe", and "jdoe"
        /// alone matches with only the user group.
        /// </summary>
        private readonly Regex _domainUserRegex = new Regex(@"^((?<domain>[^\\]+)\\)*(?<user>[^\\]+)$");

        /// <summary>
        /// The DAO is required because both save and load go through it.
        /// </summary>
        public OptionsModel(IOptionsFormDao dao) {
            if (dao == null) {
                throw new ArgumentNullException("dao");
            }
            _dao = dao;
        }

        #region IOptionsModel Members

        /// <summary>
        /// These properties only store what they are given and check nothing. Values reach storage
        /// only when SaveOptionsSettings runs.
        /// </summary>
        private string _macroDownloadPath;
        public string MacroDownloadPath {
            get { return _macroDownloadPath; }
            set { _macroDownloadPath = value; }
        }

        private Boolean _taskbarNotificationChecked;
        public Boolean TaskbarNotificationChecked {
            get { return _taskbarNotificationChecked; }
            set { _taskbarNotificationChecked = value; }
        }

        private string _proxy;
        public string Proxy {
            get { return _proxy; }
            set { _proxy = value; }
        }

        /// <summary>
        /// The port is not range-checked, so any int, including zero or a negative value, is copied
        /// to the stored options.
        /// </summary>
        private int _proxyPort;
        public int ProxyPort {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        private string _proxyUser;
        public string ProxyUser {
            get { return _proxyUser; }
            set { _proxyUser = value; }
        }

        private string _proxyPassword;
        public string ProxyPassword {
            get { return _proxyPassword; }
            set { _proxyPassword = value;  }
        }

        private bool _proxyRequired;
        public bool ProxyRequired {
            get { return _proxyRequired; }
            set { _proxyRequired = value;  }
        }

        private char _markingSeparator;
        public char MarkingSeparator {
            get { return _markingSeparator; }
            set { _markingSeparator = value  ; }
        }

        private MarkingGenerationMode _markingGenerationMode;
        public MarkingGenerationMode MarkingGenerationMode {
            get { return _markingGenerationMode; }
            set { _markingGenerationMode = value; }
        }

        public void SaveOptionsSettings() {
            IQuariLioOptions options = _dao.LoadOptions();
            options.MacroDownloadLocation = _macroDownloadPath;
            options.TaskbarNotificationEnabled = _taskbarNotificationChecked;
            options.MarkingGenerationMode = _markingGenerationMode;
            options.IsProxyRequired = _proxyRequired;
            options.HostForProxy = _proxy;
            options.PortForProxy = _proxyPort;
            options.PasswordForProxy = _proxyPassword;

            options.MarkingSeparator = _markingSeparator;

            // ProxyUser must not be null here, since Regex.Match throws on null. Text that doesn't
            // match, or has no domain part, stores an empty domain, and a non-matching name also
            // stores an empty user.
            var groups = _domainUserRegex.Match(_proxyUser).Groups;
            // A group that repeats keeps only its last capture. For example, "a\b\c" stores domain
            // "b" and user "c", and the "a" part is dropped.
            var domainGroup = groups["domain"];
            if (domainGroup != null) {
                options.DomainForProxy = domainGroup.ToString();
            }
            var userNameGroup = groups["user"];
            if (userNameGroup != null) {
                options.UserNameForProxy = userNameGroup.ToString();
            }
            // This is the only write. If LoadOptions or the regex match throws before this line,
            // the stored options stay as they were.
            _dao.SaveOptions(options);
        }

        /// <summary>
        /// Returns the stored options, not this model's current field values.
        /// </summary>
        public IQuariLioOptions LoadOptionsSettings() {
            // A fresh load each time, so values set on this model but not yet saved are not
            // reflected.
            return _dao.LoadOptions();
        }

        #endregion
    }
}

using System;
using System.Xml.Serialization;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using Quadato.QuariLio.QuickPin.Domain;
using QPin.Common.BusinessRules;

namespace Quadato.QuariLio.QuickPin.Persistence.Options
{
    /// <summary>
    /// Provides access to and a serialize capability for the Options XML configuration file.
    /// </summary>
    [Serializable]
    public class OptionsFormSettings : IQuariLioOptions
    {
        /// <summary>
        /// The same values as the minimum and maximum below: 30000 ms is 30 seconds and 86400000 ms
        /// is 24 hours.
        /// </summary>
        private const int HALF_A_MINUTE_IN_MILLISECONDS = 30000;
        private const int ONE_DAY_IN_MILLISECONDS = 86400000;
        private const int MINIMUM_WEB_SERVICE_CHECKING_PERIOD = HALF_A_MINUTE_IN_MILLISECONDS;
        private const int MAXIMUM_WEB_SERVICE_CHECKING_PERIOD = ONE_DAY_IN_MILLISECONDS;
        /// <summary>
        /// Defaults used when an options file has no element for a URL; a value read from the file
        /// replaces them.
        /// </summary>
        private const string DEFAULT_URL_ROOT = "http://quickpin.vendor.example/Quickpin2";
        private const string DEFAULT_URL_QUICK_PIN_REDIRECT_PAGE = "http://quickpin.vendor.example/redirectQP.aspx";
        private const string DEFAULT_URL_SESSION_WEB_SERVICE = "http://quickpin.vendor.example/Quickpin2/Services/P8AddinSessionIdService.svc";
        private const string DEFAULT_URL_USER_WEB_SERVICE = "http://quickpin.vendor.example/Quickpin2/Services/P8AddinUserIdService.svc";
        private const string DEFAULT_URL_FILE_WEB_SERVICE = "http://quickpin.vendor.example/Quickpin2/Services/P8AddinFileService.svc";
        private const string DEFAULT_URL_CABLE_VERIFICATION_SERVICE = "http://quickpin.vendor.example/Quickpin2/Services/P8AddinCableVerificationService.svc";

        /// <summary>
        /// Version of the options form, used to control proper serialization.
        /// </summary>
        [XmlAttribute]
        private string _version = null;

        /// <summary>
        /// The download location for downloading Quadato Macros from QuickPin.
        /// </summary>
        [XmlAttribute]
        private string _macroDownloadLocation = null;

        /// <summary>
        /// Should a taskbar notification be shown when background processing completes.  This 
        /// is typically not prefered since it could be a distraction while working in Quadato.
        /// </summary>
        [XmlAttribute]
        private bool _taskbarNotificationEnabled = false;

 
        /// <summary>
        /// Delimiter utilized for concatenating multiple cable markings.
        /// </summary>
        [XmlAttribute]
        private char _markingSeparator = ':';

        /// <summary>
        /// The periodic interval for checking the availability to QuickPin Web Services
        /// </summary>
        [XmlAttribute]
        private int _webServiceCheckingPeriod = HALF_A_MINUTE_IN_MILLISECONDS;

        /// <summary>
        /// The QuickPin redirect page URL.
        /// </summary>
        private string _redirectPageUrl = DEFAULT_URL_QUICK_PIN_REDIRECT_PAGE;

        /// <summary>
        /// The service URL for QuickPin session management.
        /// </summary>
        private string _p8AddinSessionIdServiceUrl = DEFAULT_URL_SESSION_WEB_SERVICE;

        /// <summary>
        /// The service URL for QuickPin user management.
        /// </summary>
        private string _p8AddinUserIdServiceUrl = DEFAULT_URL_USER_WEB_SERVICE;

        /// <summary>
        /// The service URL for file download management.
        /// </summary>
        private string _p8AddinFileServiceUrl = DEFAULT_URL_FILE_WEB_SERVICE;

        /// <summary>
        /// The service URL for cable attribute retrieval.
        /// </summary>
        private string _p8AddinCableVerificationServiceUrl = DEFAULT_URL_CABLE_VERIFICATION_SERVICE;

        /// <summary>
        /// The optional network proxy flag indicating if a proxy is required for QuickPin communication.
        /// </summary>
        private bool _isProxyRequired;

        /// <summary>
        /// The optional network proxy user name used if required during QuickPin communication.
        /// </summary>
        private string _proxyUser = "";
 
        /// <summary>
        /// The optional network proxy password used if required during QuickPin communication.
        /// </summary>
        private string _proxyPassword = "";

        /// <summary>
        /// The optional domain for the proxy if required during QuickPin communication.
        /// </summary>
        private string _domainForProxy = "";

        /// <summary>
        /// The optional host name for the proxy if required during QuickPin communication.
        /// </summary>
        private string _hostForProxy = "";

        /// <summary>
        /// The port number for the proxy if required during QuickPin communication.
        /// </summary>
        private int _portForProxy;

        /// <summary>
        /// The mode used for generating cable markings.
        /// </summary>
        private MarkingGenerationMode _markingGenerationMode = MarkingGenerationMode.AllSeparated;

        /// <summary>
        /// The required template string used when initiating QR for a NEW cable.
        /// </summary>
        private readonly string REDIRECT_PARAMS_FOR_NEW_SESSION = string.Format("?{0}={{0}}&{1}={{1}}&{2}={{2}}",
                                                                                UrlParameter.AddinSessionId,
                                                                                UrlParameter.ApplicationCountry,
                                                                                UrlParameter.ApplicationLanguage);

        /// <summary>
        /// The required template string used when initiating QR for an EXISTING cable.
        /// </summary>
        private readonly string REDIRECT_PARAMS_FOR_EDITOR_CONFIGURATION = string.Format("?{0}={{0}}&{1}={{1}}&{2}={{2}}&{3}={{3}}&{4}={{4}}&{5}={{5}}&{6}={{6}}&{7}={{7}}&{8}={{8}}&{9}={{9}}&{10}={{10}}",
                                                                                         
                                                                                         UrlParameter.AddinSessionId,
                                                                                         UrlParameter.ApplicationCountry,
                                                                                         UrlParameter.ApplicationLanguage,
                                                                                         UrlParameter.CableFilterPartNumber,
                                                                                         UrlParameter.CableFilterDiameter,
                                                                                         UrlParameter.CableFilterWireCount,
                                                                                         UrlParameter.CableFilterIsShielded,
                                                                                         UrlParameter.CableMarking1,
                                                                                         UrlParameter.CableMarking2,
                                                                                         UrlParameter.CableDescription,
                                                                                         UrlParameter.CableLength);

        /// <summary>
        /// The required template string used when initiating QR for an already configured cable
        /// passed to QuickPin as new string.
        /// </summary>
        private readonly string REDIRECT_PARAMS_FOR_NEW_RECONFIGURATION = string.Format("?{0}={{0}}&{1}={{1}}&{2}={{2}}&{3}={{3}}&{4}={{4}}", 
                                                                                         UrlParameter.AddinSessionId,
                                                                                         UrlParameter.ApplicationCountry,
                                                                                         UrlParameter.ApplicationLanguage,
                                                                                         UrlParameter.ConfigurationId,
                                                                                         UrlParameter.HashedConfigurationId);
        
        //  configuration data - initially retrieved and retrieved by the p8 pre-processor
        public string Version
        {
            // Serialized as an element named after the property; the XmlAttribute marks on the
            // private fields have no effect because XmlSerializer writes only public members.
            get { return _version; }
            set { _version = value; }
        }
 
        public string MacroDownloadLocation
        {
            get { return _macroDownloadLocation; }
            set { _macroDownloadLocation = value; }
        }

        public bool TaskbarNotificationEnabled
        {
            get { return _taskbarNotificationEnabled; }
            set { _taskbarNotificationEnabled = value; }
        }
        
        public char MarkingSeparator
        {
            get { return _markingSeparator; }
            set { _markingSeparator = value; }
        }

        /// <summary>
        /// Values are clamped into 30000 to 86400000 ms, including values read from XML. For
        /// example 1000 becomes 30000, and 100000000 becomes 86400000.
        /// </summary>
        public int WebServiceCheckingPeriod 
        { 
            get { return _webServiceCheckingPeriod;  }
            set
            {
                _webServiceCheckingPeriod = value;
                if (_webServiceCheckingPeriod < MINIMUM_WEB_SERVICE_CHECKING_PERIOD)
                    _webServiceCheckingPeriod = MINIMUM_WEB_SERVICE_CHECKING_PERIOD;
                if (_webServiceCheckingPeriod > MAXIMUM_WEB_SERVICE_CHECKING_PERIOD)
                    _webServiceCheckingPeriod = MAXIMUM_WEB_SERVICE_CHECKING_PERIOD;
            }
        }

        /// <summary>
        /// The dotted element names are the stored file format; changing them makes existing
        /// options files lose these values and fall back to the defaults.
        /// </summary>
        [XmlElement(ElementName = "Url.QuickPinRedirectPage")]
        public string RedirectPageUrl 
        {
            get { return _redirectPageUrl;  }
            set { _redirectPageUrl = value; }
        }

        [XmlElement(ElementName = "Url.SessionWebService")]
        public string P8AddinSessionIdServiceUrl
        {
            get { return _p8AddinSessionIdServiceUrl; }
            set { _p8AddinSessionIdServiceUrl = value; }
        }

        [XmlElement(ElementName = "Url.UserWebService")]
        public string P8AddinUserIdServiceUrl
        {
            get { return _p8AddinUserIdServiceUrl; }
            set { _p8AddinUserIdServiceUrl = value; }
        }

        [XmlElement(ElementName = "Url.FileWebService")]
        public string P8AddinFileServiceUrl
        {
            get { return _p8AddinFileServiceUrl; }
            set { _p8AddinFileServiceUrl = value; }
        }

        [XmlElement(ElementName = "Url.CableVerificationWebService")]
        public string P8AddinCableVerificationServiceUrl
        {
            get { return _p8AddinCableVerificationServiceUrl; }
            set { _p8AddinCableVerificationServiceUrl = value; }
        }

        // Not serialized, derived at run time
        public string RedirectUrlFormat
        {
            // Result is a composite format string with placeholders {0} to {2} for session id,
            // country and language, to be filled with string.Format. With the default page it
            // begins "redirectQP.aspx?" followed by the three name={n} pairs joined by "&".
            get { return _redirectPageUrl + REDIRECT_PARAMS_FOR_NEW_SESSION;  }
        }

        // Not serialized, derived at run time
        public string RedirectUrlFormatForReconfiguration
        {
            // Five placeholders, {0} to {4}: session id, country, language, configuration id and
            // hashed configuration id.
            get { return _redirectPageUrl + REDIRECT_PARAMS_FOR_NEW_RECONFIGURATION; }
        }

        // Not serialized, derived at run time
        public string RedirectUrlFormatForEditorConfiguration
        {
            // Eleven placeholders, {0} to {10}, in the order the UrlParameter names are listed in
            // the template; callers must supply arguments in that same order.
            get { return _redirectPageUrl + REDIRECT_PARAMS_FOR_EDITOR_CONFIGURATION; }
        }

        public MarkingGenerationMode MarkingGenerationMode
        {
            get { return _markingGenerationMode;  }
            set { _markingGenerationMode = value; }
        }

        /// <summary>
        /// The optional network proxy flag indicating if a proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.IsRequired")]
        public bool IsProxyRequired 
        {
            get { return _isProxyRequired; }
            set { _isProxyRequired = value;  }
        }
        
        /// <summary>
        /// Optional user name if a network proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.UserName")]
        public string UserNameForProxy
        {
            get { return this._proxyUser; }
            set { this._proxyUser = value; }
        }

        /// <summary>
        /// Optional password if a network proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.Password")]
        public string PasswordForProxy
        {
            // OptionsFormDao, the writer of the options file, encrypts it there.
            get { return this._proxyPassword; }
            set { this._proxyPassword = value; }
        }

        /// <summary>
        /// Optional domain if a network proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.Domain")]
        public string DomainForProxy
        {
            get { return this._domainForProxy; }
            set { this._domainForProxy = value; }
        }

        /// <summary>
        /// Optional host name if a network proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.Host")]
        public string HostForProxy
        {
            get { return this._hostForProxy; }
            set { this._hostForProxy = value; }
        }

        /// <summary>
        /// Optional port number if a network proxy is required for QuickPin communication.
        /// </summary>
        /// <remarks>Not surfaced to the UI.</remarks>
        [XmlElement(ElementName = "Proxy.Port")]
        public int PortForProxy
        {
            get { return this._portForProxy; }
            set { this._portForProxy = value; }
        }
    }
}

using System;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Persistence.Api
{
    /// <summary>
    /// Interface for accessing Quadato add-in options.
    /// </summary>
    public interface IQuariLioOptions 
    {
        #region properties
    
        /// <summary>
        /// Properties without a setter are not round-tripped by XmlSerializer, so the three URL
        /// format properties are always derived and never stored.
        /// </summary>
        string Version
        {
            get;
            set;
        }

        string MacroDownloadLocation
        {
            get;
            set;
        }
        
        bool TaskbarNotificationEnabled
        {
            get;
            set;
        }

        int WebServiceCheckingPeriod
        {
            get;
            set;
        }
        
        /// <summary>
        /// the service url for session management
        /// </summary>
        string P8AddinSessionIdServiceUrl
        {
            get;
            set;
        }

        /// <summary>
        /// the service url for user management
        /// </summary>
        string P8AddinUserIdServiceUrl
        {
            get;
            set;
        }

        /// <summary>
        /// the service url for file download management
        /// </summary>
        string P8AddinFileServiceUrl
        {
            get;
            set;
        }

        string P8AddinCableVerificationServiceUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a composite format string meant for string.Format, not a finished URL.
        /// </summary>
        string RedirectUrlFormat
        {
            get;
        }

        string RedirectUrlFormatForReconfiguration
        {
            get;
        }

        string RedirectUrlFormatForEditorConfiguration
        {
            get;
        }


        /// <summary>
        /// the optional network proxy user name used if required during QuickPin communication
        /// </summary>
        string UserNameForProxy
        {
            get;
            set;
        }

        /// <summary>
        /// the optional network id proxy password used if required during QuickPin communication
        /// </summary>
        string PasswordForProxy
        {
            get;
            set;
        }

        /// <summary>
        /// the optional domain for the proxy if required during QuickPin communication
        /// </summary>
        string DomainForProxy
        {
            get;
            set;
        }

        /// <summary>
        /// the optional host name for the proxy if required during QuickPin communication
        /// </summary>
        string HostForProxy
        {
            get;
            set;
        }


        /// <summary>
        /// the port number for the proxy if required during QuickPin communication
        /// </summary>
        int PortForProxy
        {
            get;
            set;
        }

        /// <summary>
        /// The optional network proxy flag indicating if a proxy is required for QuickPin communication
        /// </summary>
        bool IsProxyRequired
        {
            get;
            set;
        }

        /// <summary>
        /// the delimiter utilized for concatenating multiple cable markings.
        /// </summary>
        char MarkingSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Selects how markings are combined; MarkingSeparator is the delimiter used when they are
        /// concatenated.
        /// </summary>
        MarkingGenerationMode MarkingGenerationMode
        {
            get;
            set;
        }
        #endregion

    }
}

/*
 * Obtains cable configuration descriptors from a remote cable verification service. The
 * constructor loads the options through OptionsFormDao to get the service URL and proxy flag, then
 * builds the connection and communication helper once for the instance's lifetime. CheckService
 * probes the URL with a plain HTTP request. IsCableValidationAllowed and GetDescriptor each ask
 * the factory for a macro manager: the first checks the configuration id locally, and the second
 * sends the id with the manager's UserId to the helper. Failures in construction or lookup are
 * rethrown as WebRequestFailedException carrying Tracer's formatted text.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure.Api
{
    using System;
    using QPin.Api.P8Addin.Serialization;
    using QPin.Api.P8Addin.Tools;
    using QPin.Tools.P8Addin.Connection;
    using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
    using Quadato.Utils.Core.Diagnostics;
    using System.Net;
    using Quadato.QuariLio.QuickPin.Persistence.Api;
    using Quadato.QuariLio.QuickPin.Persistence;

    public class CableConfigurationDescriptorProvider : ICableConfigurationDescriptorProvider
    {
        private readonly CableVerificationCommunicationHelper _communicationHelper;
        private readonly MacroManagerFactory _macroManagerFactory;
        private readonly string _p8AddinCableVerificationServiceUrl;

        public CableConfigurationDescriptorProvider()
        {
            var windowsProxySettingsDao = new WindowsProxySettingsDao();
            var optionsFormDao = new OptionsFormDao(windowsProxySettingsDao);
            var optionsSettings = optionsFormDao.LoadOptions();
            this._p8AddinCableVerificationServiceUrl = optionsSettings.P8AddinCableVerificationServiceUrl;

            try
            {
                // A proxy from WebProxyFactory is passed only when the options require one;
                // otherwise the connection gets null.
                var cableVerificationServiceProvider =
                    new P8AddinCableVerificationConnection(
                        _p8AddinCableVerificationServiceUrl,
                        optionsSettings.IsProxyRequired ? WebProxyFactory.Create() : null);

                this._communicationHelper =
                    new CableVerificationCommunicationHelper(cableVerificationServiceProvider);
            }
            catch (Exception communicationException)
            {
                // If building the connection or helper throws, the constructor fails, so no
                // instance exists without a communication helper.
                throw new WebRequestFailedException(Tracer.FormatException(communicationException));
            }

            _macroManagerFactory = new MacroManagerFactory();
        }

        public void CheckService()
        {
            string exceptionMessage = string.Format("Unable to connect to web service: {0}", _p8AddinCableVerificationServiceUrl);
            // A 4xx or 5xx reply already makes GetResponse throw WebException, so the status check
            // below only catches other non-200 replies, such as 204.
            var request = (HttpWebRequest)WebRequest.Create(_p8AddinCableVerificationServiceUrl);
            // Timeout is in milliseconds, so the probe waits at most five seconds for a response.
            request.Timeout = 5000;
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    response.Close();
                    throw new WebException(exceptionMessage);
                }
                else
                {
                    response.Close();
                }
            }
        }

        public bool IsCableValidationAllowed(string configurationId)
        {
            var macroManager = _macroManagerFactory.Create();
            return macroManager.IsKnownConfiguration(configurationId);
        }

        public CableConfigurationDescriptor GetDescriptor(string configurationId)
        {
            var macroManager = _macroManagerFactory.Create();
            // The user id comes from the macro manager rather than the options, and goes to the
            // service with the configuration id.
            var userId = macroManager.UserId;

            CableConfigurationDescriptor result;
            try
            {
                result = _communicationHelper.GetCableConfigurationDescriptor(configurationId, userId);
            }
            catch (Exception exception)
            {
                // Any exception from the service call, whatever its type, reaches callers as
                // WebRequestFailedException.
                throw new WebRequestFailedException(Tracer.FormatException(exception));
            }

            return result;
        }
    }
}

using System.Net;

namespace QPin.Tools.P8Addin.Connection
{
    /// <summary>
    /// Gives the proxy for the web services when the add-in's options ask for one.
    /// </summary>
    public static class WebProxyFactory
    {
        /// <summary>The system's proxy for the current user, with the user's own credentials.</summary>
        public static IWebProxy Create()
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultCredentials;
            return proxy;
        }
    }
}

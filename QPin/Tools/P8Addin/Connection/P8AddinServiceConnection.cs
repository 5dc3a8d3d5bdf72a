using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using QPin.Api.P8Addin.Tools;

namespace QPin.Tools.P8Addin.Connection
{
    /// <summary>
    /// A connection to one of the add-in's web services. They speak plain HTTP: an operation is
    /// <c>GET {service url}/{Operation}?{name}={value}&amp;...</c> and its answer (status 200) is the
    /// result written by XmlSerializer (e.g. &lt;guid&gt;, &lt;string&gt;, &lt;base64Binary&gt;,
    /// &lt;ArrayOfConfigurationInfoWebContract&gt;, &lt;CableConfigurationDescriptor&gt;).
    /// <c>GET {service url}</c> itself answers 200 while the service is up. Another status fails
    /// with a WebException, an answer that can't be read with a WebRequestFailedException.
    /// </summary>
    public abstract class P8AddinServiceConnection
    {
        private readonly string _serviceUrl;
        private readonly IWebProxy _proxy;

        /// <param name="serviceUrl">The service's address.</param>
        /// <param name="proxy">The proxy to go through; null goes direct.</param>
        protected P8AddinServiceConnection(string serviceUrl, IWebProxy proxy)
        {
            if (string.IsNullOrEmpty(serviceUrl))
            {
                throw new ArgumentException("null or empty", "serviceUrl");
            }

            _serviceUrl = new Uri(serviceUrl).AbsoluteUri.TrimEnd('/');
            _proxy = proxy;
        }

        /// <summary>True when the service answers with status 200.</summary>
        public bool IsAvailable()
        {
            try
            {
                using (var response = (HttpWebResponse)createRequest(_serviceUrl).GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Calls the operation with the parameters given as name, value, name, value...</summary>
        public T Call<T>(string operation, params object[] namesAndValues)
        {
            var url = new StringBuilder(_serviceUrl).Append('/').Append(operation);
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                url.Append(i == 0 ? '?' : '&').Append(namesAndValues[i]).Append('=')
                   .Append(Uri.EscapeDataString(Convert.ToString(namesAndValues[i + 1], CultureInfo.InvariantCulture) ?? ""));
            }

            using (var response = createRequest(url.ToString()).GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                try
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                catch (InvalidOperationException exception)
                {
                    throw new WebRequestFailedException("Unreadable answer of " + url, exception);
                }
            }
        }

        private HttpWebRequest createRequest(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.KeepAlive = false;
            request.Proxy = _proxy;
            return request;
        }
    }

    /// <summary>The service that lists the user's configurations and hands out their macro files.</summary>
    public class P8AddinFileServiceConnection : P8AddinServiceConnection
    {
        public P8AddinFileServiceConnection(string serviceUrl, IWebProxy proxy) : base(serviceUrl, proxy)
        {
        }
    }

    /// <summary>The service that gives out and validates user ids.</summary>
    public class P8AddinUserIdServiceConnection : P8AddinServiceConnection
    {
        public P8AddinUserIdServiceConnection(string serviceUrl, IWebProxy proxy) : base(serviceUrl, proxy)
        {
        }
    }

    /// <summary>The service that gives out and validates configurator session ids.</summary>
    public class P8AddinSessionIdServiceConnection : P8AddinServiceConnection
    {
        public P8AddinSessionIdServiceConnection(string serviceUrl, IWebProxy proxy) : base(serviceUrl, proxy)
        {
        }
    }

    /// <summary>The service that describes configured cables for their verification.</summary>
    public class P8AddinCableVerificationConnection : P8AddinServiceConnection
    {
        public P8AddinCableVerificationConnection(string serviceUrl, IWebProxy proxy) : base(serviceUrl, proxy)
        {
        }
    }
}

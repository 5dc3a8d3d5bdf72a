// Stand-in for the maker's web services and web configurator page: an HttpListener on 127.0.0.1.
// A service is the path segment ending in ".svc" (whatever comes before it):
//   GET .../{Service}.svc                    200 while up
//   GET .../{Service}.svc/{Operation}?a=b    the operation's result written by XmlSerializer
//                                            (404 when the operation or what it asks for is unknown)
//   GET .../redirectQP.aspx?...              the configurator page (see Configure)
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using QPin.Api.P8Addin.Connection;
using QPin.Common.BusinessRules;

namespace QuickPinServer
{
    public class Server
    {
        /// <summary>What the add-in appends to a configuration id before hashing it for a reconfiguration.</summary>
        private const string ConfigurationIdSalt = "SALT_PLACEHOLDER";

        private readonly int _port;
        private readonly Store _store;
        private HttpListener _listener;

        public Server(int port, string dataFolder)
        {
            _port = port;
            _store = Store.Load(dataFolder);
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", _port));
            _listener.Start();
            new Thread(listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void listen()
        {
            var listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                try
                {
                    lock (_store)
                    {
                        handle(context);
                    }
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception);
                    reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(exception.Message));
                }
            }
        }

        private void handle(HttpListenerContext context)
        {
            string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            NameValueCollection query = context.Request.QueryString;
            int service = Array.FindIndex(segments, s => s.EndsWith(".svc", StringComparison.OrdinalIgnoreCase));

            if (service >= 0 && service == segments.Length - 1)
            {
                reply(context, 200, "text/plain", Encoding.UTF8.GetBytes(segments[service] + " is up"));
            }
            else if (service >= 0 && service == segments.Length - 2)
            {
                object result = call(segments[service] + "/" + segments[service + 1], query);
                if (result == null)
                {
                    reply(context, 404, "text/plain", new byte[0]);
                    return;
                }

                var body = new MemoryStream();
                new XmlSerializer(result.GetType()).Serialize(body, result);
                reply(context, 200, "text/xml", body.ToArray());
            }
            else if (segments.Length > 0 && segments.Last().Equals("redirectQP.aspx", StringComparison.OrdinalIgnoreCase))
            {
                int status;
                string text = configure(query, out status);
                reply(context, status, "text/html", Encoding.UTF8.GetBytes("<html><body><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>"));
            }
            else
            {
                reply(context, 404, "text/plain", new byte[0]);
            }
        }

        private object call(string operation, NameValueCollection query)
        {
            Guid userId = guid(query["userId"]);
            bool knownUser = _store.Users.Contains(userId);
            switch (operation)
            {
                case "P8AddinUserIdService.svc/GetNewUserId":
                    userId = Guid.NewGuid();
                    _store.Users.Add(userId);
                    _store.Save();
                    return userId;
                case "P8AddinUserIdService.svc/ValidateUserId":
                    return knownUser ? hash(userId.ToString()) : "";
                case "P8AddinSessionIdService.svc/GetNewSessionId":
                    if (!knownUser) return Guid.Empty;
                    var session = new Session { Id = Guid.NewGuid(), UserId = userId };
                    _store.Sessions.Add(session);
                    _store.Save();
                    return session.Id;
                case "P8AddinSessionIdService.svc/ValidateSessionId":
                    Guid sessionId = guid(query["sessionId"]);
                    return _store.Sessions.Any(s => s.Id == sessionId && s.UserId == userId) ? hash(sessionId.ToString()) : "";
                case "P8AddinFileService.svc/GetConfigurations":
                    return _store.Configurations.Where(c => c.UserId == userId).Select(c => new ConfigurationInfoWebContract
                    {
                        IdForP8 = c.Id.ToString(),
                        MaterialNumber = c.MaterialNumber,
                        UserConfigurationDescription = c.Description,
                        ConfigurationDescription = c.TechnicalDescription,
                        FileName = c.FileName,
                        IsMacroFileGenerated = File.Exists(_store.MacroPath(c)),
                        FileGeneratedTime = c.Generated
                    }).ToArray();
                case "P8AddinFileService.svc/GetMacroFile":
                    var withFile = _store.Configurations.FirstOrDefault(
                        c => c.UserId == userId && Path.GetFileNameWithoutExtension(c.FileName) == query["fileName"]);
                    return withFile == null ? null : File.ReadAllBytes(_store.MacroPath(withFile));
                case "P8AddinCableVerificationService.svc/GetCableConfigurationDescriptor":
                    var described = _store.Configurations.FirstOrDefault(c => c.UserId == userId && c.Id.ToString() == query["configurationId"]);
                    return described == null ? null : described.Descriptor();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stands in for the user's work in the web configurator: a known (hashed) session id stores
        /// a configuration for its user from the request's parameters and generates its macro file;
        /// a configuration id with its hashed id (a reconfiguration) updates that configuration.
        /// Parameters the request doesn't carry keep their values (a new configuration's are set in
        /// Configuration).
        /// </summary>
        private string configure(NameValueCollection query, out int status)
        {
            status = 403;
            Session session = _store.Sessions.FirstOrDefault(s => hash(s.Id.ToString()) == query[UrlParameter.AddinSessionId]);
            if (session == null) return "Unknown session.";

            Configuration configuration;
            string id = query[UrlParameter.ConfigurationId];
            if (string.IsNullOrEmpty(id))
            {
                configuration = new Configuration { Id = _store.Configurations.Select(c => c.Id).DefaultIfEmpty(0).Max() + 1, UserId = session.UserId };
                _store.Configurations.Add(configuration);
            }
            else
            {
                configuration = _store.Configurations.FirstOrDefault(c => c.Id.ToString() == id);
                if (configuration == null || query[UrlParameter.HashedConfigurationId] != md5(id + ConfigurationIdSalt))
                    return "Unknown configuration " + id + ".";
                configuration.Revision++;
            }

            Func<string, string, string> given = (name, current) => string.IsNullOrEmpty(query[name]) ? current : query[name];
            configuration.Description = given(UrlParameter.CableDescription, configuration.Description ?? "Cable " + configuration.Id);
            configuration.PartNumber = given(UrlParameter.CableFilterPartNumber, configuration.PartNumber);
            configuration.Diameter = given(UrlParameter.CableFilterDiameter, configuration.Diameter);
            configuration.Length = given(UrlParameter.CableLength, configuration.Length);
            configuration.Marking1 = given(UrlParameter.CableMarking1, configuration.Marking1);
            configuration.Marking2 = given(UrlParameter.CableMarking2, configuration.Marking2);
            int wireCount;
            if (int.TryParse(query[UrlParameter.CableFilterWireCount], out wireCount) && wireCount > 0) configuration.WireCount = wireCount;
            string shielded = query[UrlParameter.CableFilterIsShielded];
            if (!string.IsNullOrEmpty(shielded)) configuration.Shielded = shielded == "1" || shielded.Equals("true", StringComparison.OrdinalIgnoreCase);

            DateTime now = DateTime.Now;
            configuration.Generated = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Local);
            Directory.CreateDirectory(Path.GetDirectoryName(_store.MacroPath(configuration)));
            configuration.Macro().Save(_store.MacroPath(configuration));
            _store.Save();
            status = 200;
            return string.Format("Configuration {0} ({1}, {2}) is stored; its macro file {3} is ready.",
                                 configuration.Id, configuration.MaterialNumber, configuration.TechnicalDescription, configuration.FileName);
        }

        private string hash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return hex(sha.ComputeHash(Encoding.UTF8.GetBytes(text + _store.Secret)));
            }
        }

        private static string md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return hex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        private static string hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        private static Guid guid(string text)
        {
            Guid value;
            return Guid.TryParse(text, out value) ? value : Guid.Empty;
        }

        private static void reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}

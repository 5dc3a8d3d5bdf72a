/*
 * Runs the add-in's web-service code against a local Server on a free loopback port, with all data
 * under a fresh temp folder per test. SetUp saves options whose service URLs all point at that
 * server and loads them back. Manager puts a MacroManager over the same folder into the factory's
 * private static field. Configure opens a redirect URL through Process.Start, which finds the
 * Browser folder first on PATH. TearDown stops the retriever and server, clears both private
 * singletons and deletes the folder, so no test sees another's cached options or manager.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Browser;
using NUnit.Framework;
using QPin.Api.P8Addin.Tools;
using QPin.Tools.P8Addin.Connection;
using QuickPinServer;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.QuariLio.QuickPin.Persistence.Options;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>Quadato.QuariLio.QuickPin.Infrastructure's web-service jobs against the server stand-in, started on a free port.</summary>
    [TestFixture]
    public class WebServiceTests
    {
        /// <summary>
        /// Static non-public flags that reach the private singleton fields, which Manager sets and
        /// TearDown clears.
        /// </summary>
        private const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;
        /// <summary>
        /// Per-test root for options, macros, the session list and server data; TearDown deletes it
        /// recursively.
        /// </summary>
        private string _folder;
        /// <summary>
        /// Chosen once in SetUp and reused by StartServer, so a server restarted within a test
        /// answers the same URLs.
        /// </summary>
        private int _port;
        /// <summary>
        /// Replaced when a test restarts the server, so TearDown always stops the current instance.
        /// </summary>
        private Server _server;
        private IQuariLioOptions _options;

        /// <summary>The browser stand-in is reached through Process.Start(url) as the add-in opens the configurator.</summary>
        [OneTimeSetUp]
        public void PutTheBrowserOnThePath()
        {
            ShellUrlOpening.Install();
            // Five '..' steps climb from the test binary folder to the Browser folder, so this
            // depends on how deep the build output sits.
            string browser = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/Browser"));
            // Prepended so the Browser folder is searched before anything else on PATH; the change
            // lasts for the whole test process.
            Environment.SetEnvironmentVariable("PATH", browser + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        [SetUp]
        public void SetUp()
        {
            // The GUID suffix gives each test its own folder, so files left by one test are not
            // read by the next.
            _folder = Path.Combine(Path.GetTempPath(), "qp-web-" + Guid.NewGuid());
            // Port 0 lets the OS pick a free loopback port; the listener is stopped at once so the
            // Server can bind the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = StartServer();

            // The options DAO keeps the options it loaded for the process, so the add-in's own DAOs read these.
            string url = "http://127.0.0.1:" + _port + "/Quickpin2/";
            // Built over the same folder and proxy settings DAO that Manager passes to the
            // MacroManager.
            var dao = new OptionsFormDao(_folder, new WindowsProxySettingsDao());
            // The redirect page and all four service URLs share one base, so stopping _server
            // makes every one of them fail.
            dao.SaveOptions(new OptionsFormSettings
            {
                MacroDownloadLocation = Path.Combine(_folder, "macros"),
                RedirectPageUrl = url + "redirectQP.aspx",
                P8AddinUserIdServiceUrl = url + "Services/P8AddinUserIdService.svc",
                P8AddinSessionIdServiceUrl = url + "Services/P8AddinSessionIdService.svc",
                P8AddinFileServiceUrl = url + "Services/P8AddinFileService.svc",
                P8AddinCableVerificationServiceUrl = url + "Services/P8AddinCableVerificationService.svc"
            });
            // The URL format properties used by Configure and by the retry test are not among the
            // saved values, so they are read from the loaded options.
            _options = dao.LoadOptions();
        }

        [TearDown]
        public void TearDown()
        {
            // Called even when the test never ran Initialize.
            ThreadedCableConfigurationRetriever.Deinitialize();
            _server.Stop();
            // Without these two resets the next test's Manager and OptionsFormDao would find
            // instances bound to a deleted folder.
            typeof(MacroManagerFactory).GetField("_instance", Statics).SetValue(null, null);
            typeof(OptionsFormDao).GetField("_optionsSettingsInstance", Statics).SetValue(null, null);
            Directory.Delete(_folder, true);
        }

        private Server StartServer()
        {
            // Same port and folder on each start, so the URLs in _options keep working after a
            // test restarts the server.
            var server = new Server(_port, Path.Combine(_folder, "server"));
            server.Start();
            return server;
        }

        /// <summary>The factory's manager, keeping its list in the test's folder.</summary>
        private IMacroManager Manager()
        {
            // The constructor is non-public, so Activator is given NonPublic binding flags and the
            // three collaborators over _folder.
            var manager = Activator.CreateInstance(typeof(Infrastructure.MacroManager), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { new SessionListSerializer(_folder), new P8Service(), new OptionsFormDao(_folder, new WindowsProxySettingsDao()) }, null);
            // Stored in the factory's private field so that Create, called next, is expected to
            // hand back this instance.
            typeof(MacroManagerFactory).GetField("_instance", Statics).SetValue(null, manager);
            return new MacroManagerFactory().Create();
        }

        private void Configure(IMacroManager manager, string wires)
        {
            // Worked values from the assertions: "1" becomes IdForP8, "Pump" the description,
            // "2.5" the cable length, "4711" appears in the cable part number, and wires sets both
            // the macro's connection count and the descriptor's wire count.
            Process.Start(string.Format(_options.RedirectUrlFormatForEditorConfiguration, manager.CreateNewSessionId(), "DE", "de",
                                        "4711", "7.5", wires, "1", "K1", "X2", "Pump", "2.5"));
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Up to 300 polls 100 ms apart, about 30 seconds, ending early once the condition
            // holds.
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
            // Evaluated again so that a timeout fails the test instead of letting it continue.
            Assert.IsTrue(condition());
        }

        [Test]
        public void TheRetrieverDownloadsTheConfigurationMadeInTheConfiguratorAndSavesTheList()
        {
            var manager = Manager();
            Configure(manager, "3");

            ThreadedCableConfigurationRetriever.Initialize();
            // The retriever works on its own thread, so the test polls until a configuration
            // reaches Downloaded.
            WaitFor(() => manager.ValidSessionsConfigurations.Any(c => c.MacroFileStatus == MacroFileStatus.Downloaded));

            // Single: one Configure call must give exactly one configuration.
            var configuration = manager.ValidSessionsConfigurations.Single();
            Assert.AreEqual("1", configuration.IdForP8);
            Assert.AreEqual("Pump", configuration.UserConfigurationDescription);
            // The macro is named after its material number with an .ema extension, inside the
            // macros folder set in SetUp.
            Assert.AreEqual(Path.Combine(_folder, "macros", configuration.MaterialNumber + ".ema"), configuration.MacroFilePath);
            var macro = XDocument.Load(configuration.MacroFilePath).Root;
            // Three connections match the "3" passed to Configure as the wire count.
            Assert.AreEqual(3, macro.Elements("connection").Count());
            Assert.AreEqual(configuration.MaterialNumber, macro.Elements("function").First().Elements("property").Single(p => (string)p.Attribute("index") == "1").Value);
            // A new serializer over the same folder reads the list from disk, showing that the
            // manager wrote it and did not only keep it in memory.
            var saved = new SessionListSerializer(_folder).Load();
            Assert.AreEqual(manager.UserId, saved.UserId);
            Assert.AreEqual(MacroFileStatus.Downloaded, saved.CableConfigurations.Single().MacroFileStatus);
        }

        [Test]
        public void AMacroNotDownloadedIsRetriedAndOnlyWrittenInsideTheDownloadFolder()
        {
            var manager = Manager();
            Process.Start(string.Format(_options.RedirectUrlFormat, manager.CreateNewSessionId(), "DE", "de"));
            // The helper fetches configurations directly, so this test needs no retriever thread.
            var helper = new ConfigurationInfoCommunicationHelper(new P8AddinFileServiceConnection(_options.P8AddinFileServiceUrl, null));
            manager.UpdateConfigurations(helper.GetConfigurations(manager.UserId));
            var configuration = manager.ValidSessionsConfigurations.Single();
            // Holds the bare file name before a successful download replaces it with the full
            // path, as the final assertions show.
            string fileName = configuration.MacroFilePath;

            _server.Stop();
            // With the server stopped the download is expected to end in Failed rather than throw.
            manager.DownloadMacros(helper);
            Assert.AreEqual(MacroFileStatus.Failed, configuration.MacroFileStatus);

            _server = StartServer();
            // Example: "../name" resolves from macros to _folder/name, outside the download
            // folder; the status stays Failed and no file appears there.
            configuration.MacroFilePath = "../" + fileName;
            manager.DownloadMacros(helper);
            Assert.AreEqual(MacroFileStatus.Failed, configuration.MacroFileStatus);
            Assert.IsFalse(File.Exists(Path.Combine(_folder, fileName)));

            configuration.MacroFilePath = fileName;
            // The bare name downloads and the path becomes macros/name under _folder.
            manager.DownloadMacros(helper);
            Assert.AreEqual(MacroFileStatus.Downloaded, configuration.MacroFileStatus);
            Assert.AreEqual(Path.Combine(_folder, "macros", fileName), configuration.MacroFilePath);
            Assert.IsTrue(File.Exists(configuration.MacroFilePath));
        }

        [Test]
        public void TheDescriptorOfAKnownConfigurationComesFromTheServer()
        {
            var manager = Manager();
            Configure(manager, "3");
            // CheckNow runs a check the test reads immediately, without waiting as the first test
            // does.
            ThreadedCableConfigurationRetriever.CheckNow();

            var provider = new CableConfigurationDescriptorProvider();
            provider.CheckService();
            // Only "1", the IdForP8 from Configure, is known to the server; "2" is refused.
            Assert.IsTrue(provider.IsCableValidationAllowed("1"));
            Assert.IsFalse(provider.IsCableValidationAllowed("2"));
            var descriptor = provider.GetDescriptor("1");
            Assert.AreEqual(manager.ValidSessionsConfigurations.Single().MaterialNumber, descriptor.MaterialNumber);
            Assert.AreEqual("TALSANIA.4711", descriptor.CablePartNumber);
            Assert.AreEqual("2.5", descriptor.CableLength);
            Assert.AreEqual(3, descriptor.CableWireCount);
            // Two plug strips of three plugs each, matching the three wires.
            CollectionAssert.AreEqual(new[] { 3, 3 }, descriptor.PlugStrips.Select(s => s.Plugs.Count));
            Assert.AreEqual("2", descriptor.PlugStrips[1].Plugs[1].TargetPlugs.Single().Number);
            // GetDescriptor throws for the unknown id, while IsCableValidationAllowed above only
            // returned false.
            Assert.Throws<WebRequestFailedException>(() => provider.GetDescriptor("2"));
        }

        [Test]
        public void NoSessionOpensForAUserTheServerDoesNotKnowOrWithTheServerStopped()
        {
            // Saved before Manager runs so the manager loads a user the server does not know.
            new SessionListSerializer(_folder).Save(new UserConfigurations { UserId = Guid.NewGuid(), HashedUserId = "unknown" });
            var manager = Manager();
            Assert.IsTrue(manager.CanAccessWebServices);
            // The server is reachable, but for an unknown user the session id comes back empty
            // instead of an exception being thrown.
            Assert.AreEqual("", manager.CreateNewSessionId());

            _server.Stop();
            Assert.IsFalse(manager.CanAccessWebServices);
            Assert.Throws<WebRequestFailedException>(() => manager.CreateNewSessionId());
            var provider = new CableConfigurationDescriptorProvider();
            // CheckService lets the raw WebException through, while the other calls report
            // WebRequestFailedException.
            Assert.Throws<WebException>(() => provider.CheckService());
            Assert.Throws<WebRequestFailedException>(() => provider.GetDescriptor("1"));
            ThreadedCableConfigurationRetriever.CheckNow();
            // A failed check leaves the configuration list empty.
            Assert.IsEmpty(manager.ValidSessionsConfigurations);
        }
    }
}

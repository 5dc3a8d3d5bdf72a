/*
 * Tests the infrastructure classes: the options DAO, the session list serializer, the retrieving
 * thread, the macro manager and the proxy reader. Each test gets its own temporary folder, created
 * in SetUp and deleted in TearDown. SetUp also clears OptionsFormDao's static cache, so each test
 * loads options afresh. Small in-memory classes replace the system proxy, the options storage and
 * the serializer. MacroManager has a non-public constructor and is built through reflection with
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using QPin.Api.P8Addin.Connection;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Persistence.Api;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.QuariLio.QuickPin.Persistence.Options;

namespace Quadato.QuariLio.QuickPin.Tests
{
    using MacroManager = Quadato.QuariLio.QuickPin.Infrastructure.MacroManager;

    [TestFixture]
    public class InfrastructureTests
    {
        /// <summary>
        /// Unique per test; created in SetUp and removed with all contents in TearDown.
        /// </summary>
        private string _folder;

        /// <summary>
        /// Returns a fixed host and port, so tests don't depend on the machine's proxy.
        /// </summary>
        internal class ProxyDao : IWindowsProxySettingsDao
        {
            public WindowsProxySettingsDescriptor Load() { return new WindowsProxySettingsDescriptor("proxy.example", 3128); }
        }

        /// <summary>
        /// Hands out the same settings instance on every load and discards saves.
        /// </summary>
        internal class OptionsDao : IOptionsFormDao
        {
            public OptionsFormSettings Options = new OptionsFormSettings();
            public IQuariLioOptions LoadOptions() { return Options; }
            public void SaveOptions(IQuariLioOptions optionsSettings) { }
        }

        /// <summary>
        /// Load returns the same List each time; Save stores nothing and only counts calls, so
        /// tests can check how often the manager saves.
        /// </summary>
        internal class MemorySerializer : ISessionListSerializer
        {
            public UserConfigurations List = new UserConfigurations();
            public int Saves;
            public UserConfigurations Load() { return List; }
            public void Save(UserConfigurations userConfigurations) { Saves++; }
        }

        [SetUp]
        public void SetUp()
        {
            // A Guid in the name keeps runs from sharing or deleting each other's folder.
            _folder = Path.Combine(Path.GetTempPath(), "qp-infrastructure-" + Guid.NewGuid());
            Directory.CreateDirectory(_folder);
            // The options DAO caches its options for the process; every test starts without them.
            typeof(OptionsFormDao).GetField("_optionsSettingsInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_folder, true);
        }

        internal static MacroManager NewMacroManager(ISessionListSerializer serializer, IOptionsFormDao optionsDao)
        {
            // The constructor is non-public, so CreateInstance gets NonPublic binding. The
            // arguments must match its parameter order: serializer, P8Service, options DAO.
            return (MacroManager)Activator.CreateInstance(typeof(MacroManager), BindingFlags.Instance | BindingFlags.NonPublic, null,
                                                          new object[] { serializer, new P8Service(), optionsDao }, null);
        }

        private static CableConfiguration Configuration(string id, string material, MacroFileStatus status, string path, DateTime created)
        {
            return new CableConfiguration("Cable " + id, "User " + id, material, created, status) { IdForP8 = id, MacroFilePath = path };
        }

        [Test]
        public void OptionsStartWithDefaultsAndTheSystemProxyAndKeepThePasswordEncryptedOnEverySave()
        {
            // Loading with no file yet writes settings.xml with defaults, taking the proxy host
            // and port from the given proxy DAO.
            var dao = new OptionsFormDao(_folder, new ProxyDao());
            IQuariLioOptions options = dao.LoadOptions();

            Assert.IsTrue(File.Exists(Path.Combine(_folder, "settings.xml")));
            Assert.AreEqual("proxy.example", options.HostForProxy);
            Assert.AreEqual(3128, options.PortForProxy);
            Assert.IsTrue(options.TaskbarNotificationEnabled);
            Assert.AreEqual(':', options.MarkingSeparator);
            Assert.AreEqual(LocationDefaults.ADDIN_MACRODOWNLOADDIRECTORY, options.MacroDownloadLocation);

            // Saving twice checks that the second save doesn't encrypt an already encrypted value;
            // the file must not hold the plain password, while the object keeps it readable.
            options.PasswordForProxy = "secret";
            options.MacroDownloadLocation = Path.Combine(_folder, "macros");
            dao.SaveOptions(options);
            dao.SaveOptions(options);
            StringAssert.DoesNotContain("secret", File.ReadAllText(Path.Combine(_folder, "settings.xml")));
            Assert.AreEqual("secret", options.PasswordForProxy);

            // A second DAO over the same folder must give back the plain password and version
            // "1.0", and the download folder must exist.
            options = new OptionsFormDao(_folder, new ProxyDao()).LoadOptions();
            Assert.AreEqual("secret", options.PasswordForProxy);
            Assert.AreEqual("1.0", options.Version);
            Assert.IsTrue(Directory.Exists(Path.Combine(_folder, "macros")));
        }

        [Test]
        public void TheRetrievingThreadGoesOnAfterAFailedCheck()
        {
            int checks = 0;
            // The argument 50 is the interval between checks; using disposes the thread at the
            // end.
            using (var thread = new CableConfigurationRetrievingThread(50))
            {
                // Interlocked because the handler runs on the retrieving thread; the first check
                // throws to simulate an unreachable server.
                thread.OnCheckNow += () => { if (Interlocked.Increment(ref checks) == 1) throw new InvalidOperationException("server unreachable"); };
                thread.Start();
                // Polls at most 100 times 20 ms, about two seconds, for a second check after the
                // failed one.
                for (int i = 0; i < 100 && Volatile.Read(ref checks) < 2; i++) Thread.Sleep(20);
                Assert.GreaterOrEqual(Volatile.Read(ref checks), 2);
            }
        }

        [Test]
        public void TheSessionListIsSavedAndLoaded()
        {
            var serializer = new SessionListSerializer(Path.Combine(_folder, "settings"));
            // With no file saved yet, Load returns an empty list.
            Assert.IsEmpty(serializer.Load().CableConfigurations);

            var list = new UserConfigurations { UserId = Guid.NewGuid(), HashedUserId = "hash" };
            list.CableConfigurations.Add(Configuration("1", "M1", MacroFileStatus.Downloaded, "a.ema", new DateTime(2026, 1, 2)));
            serializer.Save(list);

            // A new serializer over the same path reads the file back, so the values come from
            // disk, not from memory.
            var read = new SessionListSerializer(Path.Combine(_folder, "settings")).Load();
            Assert.AreEqual(list.UserId, read.UserId);
            Assert.AreEqual("hash", read.HashedUserId);
            Assert.AreEqual("1", read.CableConfigurations[0].IdForP8);
            Assert.AreEqual(MacroFileStatus.Downloaded, read.CableConfigurations[0].MacroFileStatus);
        }

        [Test]
        public void ADownloadedMacroWhoseFileIsGoneIsMarkedFailedOnLoad()
        {
            var serializer = new MemorySerializer();
            // Both file paths are missing, but only the Downloaded entry is expected to change.
            serializer.List.CableConfigurations.Add(Configuration("1", "M1", MacroFileStatus.Downloaded, Path.Combine(_folder, "gone.ema"), DateTime.Now));
            serializer.List.CableConfigurations.Add(Configuration("2", "M2", MacroFileStatus.Downloading, Path.Combine(_folder, "b.ema"), DateTime.Now));

            var manager = NewMacroManager(serializer, new OptionsDao());

            var configurations = manager.ValidSessionsConfigurations;
            Assert.AreEqual(MacroFileStatus.Failed, configurations[0].MacroFileStatus);
            // The path keeps only the file name without folder or extension: "…/gone.ema" becomes
            // "gone".
            Assert.AreEqual("gone", configurations[0].MacroFilePath);
            Assert.AreEqual(MacroFileStatus.Downloading, configurations[1].MacroFileStatus);
            // The status changes made on load are not saved.
            Assert.AreEqual(0, serializer.Saves);
            // Inserting the entry whose file is gone throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => manager.InsertCableConfigurationMacro(configurations[0]));
        }

        [Test]
        public void ConfigurationsFromTheServerAreMergedIntoTheList()
        {
            var generated = new DateTime(2026, 3, 4, 5, 6, 7);
            string validFile = Path.Combine(_folder, "valid.ema");
            File.WriteAllText(validFile, "macro");
            var serializer = new MemorySerializer();
            // The local list has ids 1, 2 and 4, all downloaded with an existing file.
            serializer.List.CableConfigurations.Add(Configuration("1", "M1", MacroFileStatus.Downloaded, validFile, generated));
            serializer.List.CableConfigurations.Add(Configuration("2", "M2-old", MacroFileStatus.Downloaded, validFile, generated));
            serializer.List.CableConfigurations.Add(Configuration("4", "M4", MacroFileStatus.Downloaded, validFile, generated));
            var manager = NewMacroManager(serializer, new OptionsDao());
            int changes = 0;
            manager.OnConfigurationListChanged += () => changes++;

            // Id 1 matches on material and time, so it stays downloaded. Id 2's material changed:
            // it takes M2 and path "f2", becomes Failed and has no valid creation date. Id 3 is
            // new and is appended with the server's time. Id 4 isn't listed and stays.
            manager.UpdateConfigurations(new IConfigurationInfoWebContract[]
            {
                new ConfigurationInfoWebContract { IdForP8 = "1", MaterialNumber = "M1", FileName = "f1", FileGeneratedTime = generated },
                new ConfigurationInfoWebContract { IdForP8 = "2", MaterialNumber = "M2", FileName = "f2", IsMacroFileGenerated = true },
                new ConfigurationInfoWebContract { IdForP8 = "3", MaterialNumber = "M3", ConfigurationDescription = "C3", UserConfigurationDescription = "U3", FileName = "f3", IsMacroFileGenerated = true, FileGeneratedTime = generated },
            });

            List<CableConfiguration> list = manager.ValidSessionsConfigurations;
            Assert.AreEqual(4, list.Count);
            Assert.AreEqual(MacroFileStatus.Downloaded, list[0].MacroFileStatus);
            Assert.AreEqual(validFile, list[0].MacroFilePath);
            Assert.AreEqual(MacroFileStatus.Failed, list[1].MacroFileStatus);
            Assert.AreEqual("f2", list[1].MacroFilePath);
            Assert.AreEqual("M2", list[1].MaterialNumber);
            Assert.IsFalse(list[1].IsCreationDateValid);
            Assert.AreEqual(MacroFileStatus.Downloaded, list[2].MacroFileStatus, "a local entry the server doesn't list stays");
            Assert.AreEqual("3", list[3].IdForP8);
            Assert.AreEqual(MacroFileStatus.Failed, list[3].MacroFileStatus);
            Assert.AreEqual(generated, list[3].CreationDate);
            Assert.IsTrue(manager.IsKnownConfiguration("3"));
            // The whole merge is expected to cause exactly one save and one change event.
            Assert.AreEqual(1, serializer.Saves);
            Assert.AreEqual(1, changes);

            // A server list with a repeated id is refused whole: nothing is merged or saved.
            Assert.Throws<ArgumentException>(() => manager.UpdateConfigurations(new IConfigurationInfoWebContract[]
            {
                new ConfigurationInfoWebContract { IdForP8 = "5" }, new ConfigurationInfoWebContract { IdForP8 = "5" },
            }));
            // The repeated id 5 is refused whole: it isn't added and the save count stays at 1.
            Assert.IsFalse(manager.IsKnownConfiguration("5"));
            Assert.AreEqual(1, serializer.Saves);
        }

        [Test]
        public void TheSystemProxyIsReadThroughTheWinHttpStandIn()
        {
            // Both spellings are saved so the finally block can restore them.
            string httpProxy = Environment.GetEnvironmentVariable("http_proxy");
            string httpProxyUpper = Environment.GetEnvironmentVariable("HTTP_PROXY");
            try
            {
                // Clearing the upper-case variable leaves only the lower-case one to be read.
                Environment.SetEnvironmentVariable("HTTP_PROXY", null);
                Environment.SetEnvironmentVariable("http_proxy", "proxy.example:3128");
                // A "host:port" value is split into server and port.
                var proxy = new WindowsProxySettingsDao().Load();
                Assert.AreEqual("proxy.example", proxy.Server);
                Assert.AreEqual(3128, proxy.Port);

                Environment.SetEnvironmentVariable("http_proxy", "proxy.example");
                // A host without a port is expected to give null.
                Assert.IsNull(new WindowsProxySettingsDao().Load(), "no port");
                Environment.SetEnvironmentVariable("http_proxy", "http=proxy.example:3128;https=proxy.example:3129");
                // A per-protocol list is expected to give null too.
                Assert.IsNull(new WindowsProxySettingsDao().Load(), "per protocol");
                Environment.SetEnvironmentVariable("http_proxy", null);
                // With the variable unset, there is no proxy.
                Assert.IsNull(new WindowsProxySettingsDao().Load());
            }
            finally
            {
                // Setting an originally absent variable back to null removes it again.
                Environment.SetEnvironmentVariable("http_proxy", httpProxy);
                Environment.SetEnvironmentVariable("HTTP_PROXY", httpProxyUpper);
            }
        }
    }
}

/*
 * Tests the add-in's persisted data in a fresh temporary folder for each test. Part of it covers
 * UserConfigurations: lookup by status and id, the XML round trip through
 * SessionSerializationModel and PersistenceHelper, and the check that marks missing macro files as
 * failed. The rest covers argument checks and OptionsFormSettings: defaults, redirect URL format
 * strings, clamping of the checking period, and the XML element names and enum text written to
 * disk. Each file is written and read back through the same helper, so a change to an element name
 * or to how an enum is written breaks these tests.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure.SettingsPersistence;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.QuariLio.QuickPin.Persistence.Options;

namespace Quadato.QuariLio.QuickPin.Tests
{
    [TestFixture]
    public class PersistenceTests
    {
        private string _folder;

        [SetUp]
        public void SetUp()
        {
            _folder = Path.Combine(Path.GetTempPath(), "qp-persistence-" + Guid.NewGuid());
            Directory.CreateDirectory(_folder);
        }

        [TearDown]
        public void TearDown()
        {
            // Deletes recursively, so every file a test wrote goes with the folder.
            Directory.Delete(_folder, true);
        }

        private static CableConfiguration Configuration(string id, MacroFileStatus status, string path)
        {
            // The names are built from the id, and the date is fixed so values compare after a
            // round trip. The material number is never empty, which the constructor requires (see
            // ANullListOrReaderIsRefused).
            return new CableConfiguration("Cable " + id, "User " + id, "MAT-" + id, new DateTime(2026, 1, 2), status)
                   { IdForP8 = id, MacroFilePath = path };
        }

        [Test]
        public void UserConfigurationsAreFoundByStatusAndIdAndSurviveAnXmlRoundTrip()
        {
            var list = new UserConfigurations { UserId = Guid.NewGuid(), HashedUserId = "hash" };
            list.CableConfigurations.Add(Configuration("1", MacroFileStatus.Downloaded, "a.ema"));
            list.CableConfigurations.Add(Configuration("2", MacroFileStatus.Failed, "b.ema"));
            list.CableConfigurations.Add(Configuration("3", MacroFileStatus.Downloading, "c.ema"));

            // The status argument works as a set of flags: Failed | Downloaded finds
            // configurations 1 and 2, and None finds nothing.
            Assert.AreEqual("2", list.GetCableConfigurationByStatus(MacroFileStatus.Failed)[0].IdForP8);
            Assert.AreEqual(2, list.GetCableConfigurationByStatus(MacroFileStatus.Failed | MacroFileStatus.Downloaded).Count);
            Assert.IsEmpty(list.GetCableConfigurationByStatus(MacroFileStatus.None));
            Assert.IsTrue(list.ContainsCableConfigurationWithId("3"));
            Assert.IsFalse(list.ContainsCableConfigurationWithId("4"));

            string file = Path.Combine(_folder, "session.xml");
            // The status is written as the enum member's name, e.g. "Downloading".
            PersistenceHelper.SerializeXml(new SessionSerializationModel(list) { Version = "1" }, file);
            StringAssert.Contains("Downloading", File.ReadAllText(file));
            var read = PersistenceHelper.GetXmlDeserialized<SessionSerializationModel>(file).UserConfigurations;

            Assert.AreEqual(list.UserId, read.UserId);
            // Reading back keeps the count and the order, so index 1 is still the Failed entry and
            // index 2 still has MAT-3.
            Assert.AreEqual(3, read.CableConfigurations.Count);
            Assert.AreEqual(MacroFileStatus.Failed, read.CableConfigurations[1].MacroFileStatus);
            Assert.AreEqual("MAT-3", read.CableConfigurations[2].MaterialNumber);
        }

        [Test]
        public void AMissingDownloadedMacroIsMarkedFailedAndOthersAreLeftAlone()
        {
            File.WriteAllText(Path.Combine(_folder, "kept.ema"), "macro");
            var list = new UserConfigurations();
            list.CableConfigurations.Add(Configuration("1", MacroFileStatus.Downloaded, "kept.ema"));
            list.CableConfigurations.Add(Configuration("2", MacroFileStatus.Downloaded, "gone.ema"));
            list.CableConfigurations.Add(Configuration("3", MacroFileStatus.Downloading, "gone.ema"));

            // Each MacroFilePath is resolved inside the given folder. The Downloaded entry whose
            // file exists stays Downloaded, the Downloaded entry whose file is missing becomes
            // Failed, and the Downloading entry is left unchanged although its file is missing
            // too.
            list.CheckIfFilesExist(_folder);

            Assert.AreEqual(MacroFileStatus.Downloaded, list.CableConfigurations[0].MacroFileStatus);
            Assert.AreEqual(MacroFileStatus.Failed, list.CableConfigurations[1].MacroFileStatus);
            Assert.AreEqual(MacroFileStatus.Downloading, list.CableConfigurations[2].MacroFileStatus);
        }

        [Test]
        public void ANullListOrReaderIsRefused()
        {
            // Assigning null leaves a non-null list behind.
            var list = new UserConfigurations { CableConfigurations = null };
            Assert.IsNotNull(list.CableConfigurations);
            Assert.Throws<ArgumentNullException>(() => new SessionSerializationModel(null));
            Assert.Throws<ArgumentNullException>(() => PersistenceHelper.DeserializeObject<UserConfigurations>(null));
            // An empty material number is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new CableConfiguration("d", "u", "", DateTime.Now, MacroFileStatus.None));
        }

        [Test]
        public void OptionsHaveTheirDefaultsAndConfiguratorUrlFormats()
        {
            // Only the redirect page is set, so everything else keeps its default.
            var options = new OptionsFormSettings { RedirectPageUrl = "http://127.0.0.1:1/redirectQP.aspx" };

            Assert.AreEqual(MarkingGenerationMode.AllSeparated, options.MarkingGenerationMode);
            Assert.AreEqual(':', options.MarkingSeparator);
            // The default checking period is 30000 ms.
            Assert.AreEqual(30000, options.WebServiceCheckingPeriod);
            StringAssert.EndsWith("P8AddinFileService.svc", options.P8AddinFileServiceUrl);
            // Placeholders {0}, {1} and {2} are the session id, the country and the language.
            Assert.AreEqual("http://127.0.0.1:1/redirectQP.aspx?AddinSessionId=s&ApplicationCountry=DE&ApplicationLanguage=de",
                            string.Format(options.RedirectUrlFormat, "s", "DE", "de"));
            // The reconfiguration format adds {3} as the configuration id and {4} as the hashed
            // id.
            Assert.AreEqual("http://127.0.0.1:1/redirectQP.aspx?AddinSessionId=s&ApplicationCountry=DE&ApplicationLanguage=de&ConfigurationId=7&HashedConfigurationId=h",
                            string.Format(options.RedirectUrlFormatForReconfiguration, "s", "DE", "de", "7", "h"));
            // The editor format runs from {3} to {10}: part number P1, diameter 9.5, wire count 4,
            // shielded True, markings K1 and X2, description Cable and length 12.
            string editor = string.Format(options.RedirectUrlFormatForEditorConfiguration, "s", "DE", "de", "P1", "9.5", "4", "True", "K1", "X2", "Cable", "12");
            StringAssert.EndsWith("&CableFilterPartNumber=P1&CableFilterDiameter=9.5&CableFilterWireCount=4&CableFilterIsShielded=True&CableMarking1=K1&CableMarking2=X2&CableDescription=Cable&CableLength=12", editor);
        }

        [Test]
        public void OptionsCheckingPeriodIsClampedAndTheXmlKeepsTheDottedNames()
        {
            var options = new OptionsFormSettings { WebServiceCheckingPeriod = 1000, IsProxyRequired = true, HostForProxy = "proxy", PortForProxy = 3128,
                                                    MarkingGenerationMode = MarkingGenerationMode.OnlyFirst };
            // The period is clamped on set: 1000 is raised to the minimum of 30000, and 100000000
            // is lowered to 86400000, one day in milliseconds.
            Assert.AreEqual(30000, options.WebServiceCheckingPeriod);
            options.WebServiceCheckingPeriod = 100000000;
            Assert.AreEqual(86400000, options.WebServiceCheckingPeriod);

            string file = Path.Combine(_folder, "settings.xml");
            PersistenceHelper.SerializeXml(options, file);
            string xml = File.ReadAllText(file);
            // Properties are written under dotted element names such as Proxy.Host, and the enum
            // is written as its name.
            StringAssert.Contains("<Proxy.Host>proxy</Proxy.Host>", xml);
            StringAssert.Contains("<MarkingGenerationMode>OnlyFirst</MarkingGenerationMode>", xml);

            // Puts a period of 5 below the minimum into the file and renames the file service
            // element, so that reading finds the element missing.
            File.WriteAllText(file, xml.Replace("86400000", "5").Replace("<Url.FileWebService>", "<Url.Ignored>").Replace("</Url.FileWebService>", "</Url.Ignored>"));
            OptionsFormSettings read;
            using (XmlReader reader = XmlReader.Create(file))
                read = PersistenceHelper.DeserializeObject<OptionsFormSettings>(reader);
            // Clamping also applies when reading: 5 becomes 30000. The missing file service
            // element leaves the service URL at its default address.
            Assert.AreEqual(30000, read.WebServiceCheckingPeriod);
            Assert.AreEqual(3128, read.PortForProxy);
            Assert.AreEqual(MarkingGenerationMode.OnlyFirst, read.MarkingGenerationMode);
            StringAssert.StartsWith("http://quickpin.vendor.example/", read.P8AddinFileServiceUrl);
        }
    }
}

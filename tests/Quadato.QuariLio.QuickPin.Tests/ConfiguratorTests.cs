/*
 * Runs the add-in's configurator, macro manager and reconfigure jobs through the host process
 * against an in-process server on a free port. SetUp starts the server, writes the host settings,
 * writes add-in settings that point every service at that server, and writes a one-page project
 * with cable W1. TearDown stops the server and deletes the folder. Results are read from the
 * host's output, the session list saved in the settings folder, the server's configuration list,
 * and the project file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NUnit.Framework;
using QPin.Api.P8Addin.Connection;
using QPin.Tools.P8Addin.Connection;
using QuickPinServer;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The add-in's web-service jobs as the user meets them: each run the host stand-in's process
    /// (as in AddInTests) with the browser stand-in on its PATH, against the server stand-in on a free port.
    /// </summary>
    [TestFixture]
    public class ConfiguratorTests
    {
        // A cable W1 from K1, K22 and K333 (side A) to X2 (side B).
        private const string Project =
            @"<project number='1'><page id='1' name='=A1/1'>
                <function id='10' category='Cable'><property name='FUNC_FULLDEVICETAG'>W1</property><property name='FUNC_DEVICETAG_FULLNAME'>W1</property>
                  <property name='FUNC_CABLELENGTH_VALUE'>2.5</property><property name='FUNC_CABLEWIRECOUNT'>3</property><property name='CABLE_COUNTOFSHIELDS'>1</property>
                  <article partnr='TALSANIA.4711'><property name='ARTICLE_OUTERDIAMETER'>7,5</property></article></function>
                <function id='20' category='General'><property name='FUNC_FULLDEVICETAG'>K1</property><property name='FUNC_DEVICETAG_FULLNAME'>K1</property><pin id='21'/></function>
                <function id='22' category='General'><property name='FUNC_DEVICETAG_FULLNAME'>K22</property><pin id='23'/></function>
                <function id='24' category='General'><property name='FUNC_DEVICETAG_FULLNAME'>K333</property><pin id='25'/></function>
                <function id='30' category='General'><property name='FUNC_DEVICETAG_FULLNAME'>X2</property><pin id='31'/><pin id='32'/><pin id='33'/></function>
              </page>
              <connection id='40' start='21' end='31'><defpoint id='41' cable='10'/></connection>
              <connection id='42' start='23' end='32'><defpoint id='43' cable='10'/></connection>
              <connection id='44' start='25' end='33'><defpoint id='45' cable='10'/></connection></project>";

        /// <summary>
        /// Counted in the stopped-server test, once per failing action.
        /// </summary>
        private const string ConnectionFailed = "Establishing connection to the web service failed.";
        private string _folder;
        private string _url;
        private Server _server;

        private string SettingsFolder => Path.Combine(_folder, "data", "QuickPin", "Addin", "Settings");
        private string ProjectFile => Path.Combine(_folder, "demo.elk");

        [SetUp]
        public void SetUp()
        {
            _folder = Path.Combine(Path.GetTempPath(), "qp-configurator-" + Guid.NewGuid());
            Directory.CreateDirectory(SettingsFolder);
            // Port 0 makes the system choose a free port. The listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The server keeps its data below the test folder, so TearDown removes it too.
            _server = new Server(port, Path.Combine(_folder, "server"));
            _server.Start();
            _url = "http://127.0.0.1:" + port + "/Quickpin2/";
            File.WriteAllText(Path.Combine(_folder, "host.settings"), "Version=2.0.0\nUSER.SYSTEM.GUI.LANGUAGE=en_US\n");
            Settings("AllSeparated");
            File.WriteAllText(ProjectFile, Project);
        }

        [TearDown]
        public void TearDown()
        {
            // The server is stopped before its folder is deleted.
            _server.Stop();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes settings.xml with the given marking mode; tests call it again between runs to
        /// switch modes.
        /// </summary>
        private void Settings(string markingMode)
        {
            File.WriteAllText(Path.Combine(SettingsFolder, "settings.xml"),
                "<OptionsFormSettings><MacroDownloadLocation>" + Path.Combine(_folder, "macros") + "</MacroDownloadLocation>" +
                "<MarkingGenerationMode>" + markingMode + "</MarkingGenerationMode><Url.QuickPinRedirectPage>" + _url + "redirectQP.aspx</Url.QuickPinRedirectPage>" +
                "<Url.SessionWebService>" + _url + "Services/P8AddinSessionIdService.svc</Url.SessionWebService>" +
                "<Url.UserWebService>" + _url + "Services/P8AddinUserIdService.svc</Url.UserWebService>" +
                "<Url.FileWebService>" + _url + "Services/P8AddinFileService.svc</Url.FileWebService>" +
                "<Url.CableVerificationWebService>" + _url + "Services/P8AddinCableVerificationService.svc</Url.CableVerificationWebService></OptionsFormSettings>");
        }

        /// <summary>Runs the start command with the arguments; gives what it printed.</summary>
        private string Host(params string[] args)
        {
            // Carriage returns are removed so the expected texts can use "\n" alone.
            return AddInTests.StartHost(_folder, args).Replace("\r", "");
        }

        /// <summary>
        /// Reads the session list the add-in saved; its UserId is what the server queries use.
        /// </summary>
        private UserConfigurations List => new SessionListSerializer(SettingsFolder).Load();

        /// <summary>The user's configurations as the server lists them.</summary>
        private IConfigurationInfoWebContract[] Configurations =>
            new ConfigurationInfoCommunicationHelper(new P8AddinFileServiceConnection(_url + "Services/P8AddinFileService.svc", null)).GetConfigurations(List.UserId);

        /// <summary>
        /// Regex.Escape makes the part match literally; matches are counted without overlap.
        /// </summary>
        private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        /// <summary>Configures W1 in the configurator, then inserts its macro from the macro manager.</summary>
        private void ConfigureAndInsert()
        {
            // The first run configures W1; the second opens the page, picks entry #2 in the macro
            // manager and inserts it.
            Host("--project", ProjectFile, "--select", "W1", "OpenConfiguratorFromEditorAction");
            StringAssert.Contains("Action OpenMacroManagerAction: done",
                                  Host("--project", ProjectFile, "--page", "=A1/1", "--click", "#2", "--click", "Insert", "OpenMacroManagerAction"));
        }

        [Test]
        public void TheConfiguratorOpensForTheSelectedCableOrANewOneAndTheServerStoresTheConfigurations()
        {
            // Two actions run in one host process: the first for the selected W1, the second with
            // no cable.
            string output = Host("--project", ProjectFile, "--select", "W1", "OpenConfiguratorFromEditorAction", "OpenConfiguratorAction");

            StringAssert.Contains("Action OpenConfiguratorFromEditorAction: done", output);
            StringAssert.Contains("Action OpenConfiguratorAction: done", output);
            var configurations = Configurations;
            // The description is the project file's name without its extension followed by the
            // page name, "demo" plus "=A1/1".
            Assert.AreEqual("demo=A1/1", configurations[0].UserConfigurationDescription);
            // With the AllSeparated mode written in SetUp, side A is expected to read "K1:K22:K".
            Assert.AreEqual("LiYCY 3x, 2.5 m, K1:K22:K - X2", configurations[0].ConfigurationDescription);
            // Cable id "1" on the server carries the article part number from the project.
            var descriptor = new CableVerificationCommunicationHelper(new P8AddinCableVerificationConnection(_url + "Services/P8AddinCableVerificationService.svc", null))
                .GetCableConfigurationDescriptor("1", List.UserId);
            Assert.AreEqual("TALSANIA.4711", descriptor.CablePartNumber);
            // The configuration made without a cable is named "Cable 2".
            Assert.AreEqual("Cable 2", configurations[1].UserConfigurationDescription);
        }

        [Test]
        public void TheMarkingsInTheUrlFollowTheMarkingModeAndASelectedDeviceGivesItsOwnTag()
        {
            // Five runs follow, and each adds one configuration in the order checked at the end.
            Settings("None");
            Host("--project", ProjectFile, "--select", "W1", "OpenConfiguratorFromEditorAction");
            Settings("OnlyFirst");
            Host("--project", ProjectFile, "--select", "W1", "OpenConfiguratorFromEditorAction");
            // Selecting the device K1 gives a configuration from K1 to W1 instead of W1's own
            // ends.
            Host("--project", ProjectFile, "--select", "K1", "OpenConfiguratorFromEditorAction");
            // A page first in the selection is passed over for the cable after it.
            Host("--project", ProjectFile, "--page", "=A1/1", "--select", "W1", "OpenConfiguratorFromEditorAction");
            // K1 also wired plainly from K22 and K333: W1 and each device once.
            File.WriteAllText(ProjectFile, Project.Replace("<connection id='40'", "<connection id='46' start='23' end='21'/><connection id='47' start='25' end='21'/><connection id='40'"));
            // The plain wires from K22 and K333 to K1 let K1's run list W1 and each device once.
            Settings("AllSeparated");
            Host("--project", ProjectFile, "--select", "K1", "OpenConfiguratorFromEditorAction");

            // The entries match the runs in order: None, OnlyFirst, K1 selected, page then W1, and
            // K1 with the plain wires.
            CollectionAssert.AreEqual(new[] { "LiYCY 3x, 2.5 m, K1:K22:K333 - X2", "LiYCY 3x, 2.5 m, K1 - X2", "LiYY 2x, 1 m, K1 - W1", "LiYCY 3x, 2.5 m, K1 - X2", "LiYY 2x, 1 m, K1 - W1:K22:K" },
                                      Configurations.Select(c => c.ConfigurationDescription));
        }

        [Test]
        public void TheMacroManagerListsTheDownloadedConfigurationInsertsItRemovesItAndHelps()
        {
            ConfigureAndInsert();

            // Configuring and inserting leave a single configuration in the session list.
            var configuration = List.CableConfigurations.Single();
            Assert.AreEqual(MacroFileStatus.Downloaded, configuration.MacroFileStatus);
            // The macro is saved in the macro folder from the settings, named after the
            // configuration's material number.
            Assert.AreEqual(Path.Combine(_folder, "macros", "QP000001-00.ema"), configuration.MacroFilePath);
            var cables = XDocument.Load(ProjectFile).Descendants("function").Where(f => (string)f.Attribute("category") == "Cable").ToList();
            Assert.AreEqual("1", cables[1].Elements("property").Single(p => (string)p.Attribute("name") == "40243").Value);
            // The three connections written in SetUp plus three more after the insert make six.
            Assert.AreEqual(6, XDocument.Load(ProjectFile).Root.Elements("connection").Count());

            // The clicks are used in order: entry #2, removal, help, then the OK buttons.
            string output = Host("--click", "#2", "--click", "Remove from list", "--click", "F1", "--click", "OK", "--click", "OK", "OpenMacroManagerAction");
            StringAssert.Contains("Dialog \"Information\" (There is no help available yet): OK", output);
            // Removal only hides the entry; it stays in the session list.
            Assert.IsFalse(List.CableConfigurations.Single().VisibleInList);
        }

        [Test]
        public void AConsistentCableIsReconfiguredAndAnInconsistentOneAsksToReconfigureOrCreateANewOne()
        {
            ConfigureAndInsert();

            // A consistent cable is reconfigured without any dialog, and its material number moves
            // from -00 to -01.
            string output = Host("--project", ProjectFile, "--select", "-W1", "ReconfigureCableConfigurationAction");
            Assert.AreEqual(0, Count(output, "Dialog \""));
            Assert.AreEqual("QP000001-01", Configurations.Single().MaterialNumber);

            // The cable's material number is now the old one: the cable is no longer consistent.
            output = Host("--project", ProjectFile, "--select", "-W1", "--click", "Reconfigure", "--click", "Create new", "--click", "Cancel",
                          "ReconfigureCableConfigurationAction", "ReconfigureCableConfigurationAction", "ReconfigureCableConfigurationAction");
            // All three runs ask the question; Reconfigure and Create new finish, Cancel does not,
            // so two runs end done and two configurations are listed.
            Assert.AreEqual(3, Count(output, "Dialog \"Question\" (Selected configuration is not consistent."));
            Assert.AreEqual(2, Count(output, "Action ReconfigureCableConfigurationAction: done"));
            CollectionAssert.AreEqual(new[] { "QP000001-02", "QP000002-00" }, Configurations.Select(c => c.MaterialNumber));

            // A wire of the cable lost its index: the question comes, and the query leaves no message in the project.
            var project = XDocument.Load(ProjectFile);
            // The first property of the first defpoint is removed from the project.
            project.Descendants("defpoint").Elements("property").First().Remove();
            project.Save(ProjectFile);
            output = Host("--project", ProjectFile, "--select", "-W1", "--click", "Cancel", "ReconfigureCableConfigurationAction");
            StringAssert.Contains("Dialog \"Question\" (Selected configuration is not consistent.", output);
            // A canceled question leaves no message about an irreversible change.
            StringAssert.DoesNotContain("irreversibly", output);
        }

        [Test]
        public void WithTheServerStoppedTheConfiguratorJobsShowTheConnectionFailedBox()
        {
            ConfigureAndInsert();
            // The server is stopped only after the configuration exists, so the jobs have a cable
            // to work on.
            _server.Stop();

            string output = Host("--project", ProjectFile, "--select", "-W1", "--click", "OK", "--click", "OK", "--click", "OK",
                                 "OpenConfiguratorAction", "OpenConfiguratorFromEditorAction", "ReconfigureCableConfigurationAction");
            // Each of the three actions shows the connection-failed box once and ends failed; the
            // output is the failure message.
            Assert.AreEqual(3, Count(output, ConnectionFailed), output);
            Assert.AreEqual(3, Count(output, ": failed"));
        }
    }
}

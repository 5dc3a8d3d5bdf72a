/*
 * Runs the add-in's jobs on the plant project through the host process started by Host, then
 * checks the printed output and the saved project XML. The Display set-up fixture opens an X
 * display connection once for the whole run and never closes it. In the partial AddInTests class,
 * Property reads one property of the function with a given device tag, and Messages picks the
 * printed message lines out of the output. Serve starts a local server on a free port with a user
 * and configuration 1 that the add-in's session list also knows, and points the add-in's settings
 * at it. The tests cover synchronization, the walk to connected devices, clean-up with backups,
 * verification messages and the command-line actions.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using NUnit.Framework;
using QuickPinServer;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.QuariLio.QuickPin.Actions.Gui;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The test process stays a client of the X display while the hosts and the windows come and go:
    /// Xvfb resets when its last client leaves, and who comes meanwhile finds no display.
    /// </summary>
    [SetUpFixture]
    public class Display
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [OneTimeSetUp]
        public void Open()
        {
            // Retries up to 100 times, 100 ms apart, until the display accepts a connection. If
            // none succeeds, the loop simply ends and the tests run anyway.
            for (int i = 0; i < 100 && XOpenDisplay(null) == IntPtr.Zero; i++) Thread.Sleep(100);
        }
    }

    /// <summary>
    /// The add-in's jobs on the project (plant.elk: configured cables W1, W3..W6 with plug strips,
    /// terminals and devices, W2 without configuration) through the host stand-in.
    /// </summary>
    public partial class AddInTests
    {
        /// <summary>K1 with its part number's hash; M1 has none (the hash of nothing).</summary>
        private const string K1 = "=A1-K1%ee0e9fedc6dc96056fae3c0f1e53d406", M1 = "=A1-M1%d41d8cd98f00b204e9800998ecf8427e";
        /// <summary>
        /// The suffix that messages add when a difference refers to configuration QP000001-00.
        /// </summary>
        private const string FromConfiguration1 = " from original configuration 'QP000001-00'";

        /// <summary>
        /// The project file inside the test's folder.
        /// </summary>
        private string Plant => Path.Combine(_folder, "plant.elk");

        /// <summary>The property of the function with the device tag in the project file; null when it has none.</summary>
        private static string Property(string file, string tag, string name)
        {
            // Single throws unless exactly one function has the tag.
            var function = XDocument.Load(file).Descendants("function")
                                    .Single(f => f.Elements("property").Any(p => (string)p.Attribute("name") == "FUNC_FULLDEVICETAG" && p.Value == tag));
            // SingleOrDefault gives null when the function lacks the property and throws when the
            // property appears twice.
            return function.Elements("property").Where(p => (string)p.Attribute("name") == name).Select(p => p.Value).SingleOrDefault();
        }

        private static string[] Messages(string output)
        {
            // Takes the lines after the "Messages:" line for as long as they are indented by two
            // spaces, and trims each of them. Trailing \r is removed first, so Windows line
            // endings do not matter.
            return output.Split('\n').Select(l => l.TrimEnd('\r')).SkipWhile(l => l != "Messages:").Skip(1).TakeWhile(l => l.StartsWith("  "))
                         .Select(l => l.Trim()).ToArray();
        }

        /// <summary>
        /// The server replacement on a free port with configuration 1 (two wires) of a user whose add-in
        /// knows it; the add-in's settings point at it.
        /// </summary>
        private Server Serve()
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // server can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var user = Guid.NewGuid();
            // The server's store and the add-in's session list both hold configuration 1 for the
            // same user, so verification can fetch it.
            var store = Store.Load(Path.Combine(_folder, "server"));
            store.Users.Add(user);
            store.Configurations.Add(new Configuration { Id = 1, UserId = user, Description = "Pump" });
            store.Save();
            var configurations = new UserConfigurations { UserId = user };
            configurations.CableConfigurations.Add(new CableConfiguration { IdForP8 = "1" });
            new SessionListSerializer(SettingsFolder).Save(configurations);
            AddInSettings("http://127.0.0.1:" + port + "/Quickpin2/Services/");
            var server = new Server(port, Path.Combine(_folder, "server"));
            server.Start();
            return server;
        }

        [Test]
        public void SynchronizeWritesTheDevicesAtBothSidesIntoEachConfiguredCable()
        {
            // The five configured cables are synchronized. Each value has the form
            // SideA=<devices>@SideB=<devices>.
            StringAssert.Contains("(Synchronized TALSANIA cables count: 5 | Information): OK\nAction SynchronizeDevicesForCablesAction: done",
                                  Host("--project", Plant, "--click", "OK", "SynchronizeDevicesForCablesAction").Replace("\r", ""));
            Assert.AreEqual("SideA=" + K1 + "@SideB=" + M1, Property(Plant, "W1", "40244"));
            Assert.AreEqual("SideA=@SideB=" + K1, Property(Plant, "W3", "40244"));
            // W2 has no configuration, so it gets no synchronization property.
            Assert.IsNull(Property(Plant, "W2", "40244"));
        }

        [Test]
        public void SynchronizeTakesTheSelectedCableAndTheJobsNeedAnOpenProject()
        {
            // With W1 selected, only W1 is written; W3 keeps the value it had in the file, not the
            // one a full run writes.
            StringAssert.Contains("count: 1 |", Host("--project", Plant, "--select", "W1", "--click", "OK", "SynchronizeDevicesForCablesAction"));
            Assert.AreEqual("SideA=" + K1 + "@SideB=" + M1, Property(Plant, "W1", "40244"));
            Assert.AreEqual("SideA=@SideB=" + M1, Property(Plant, "W3", "40244"));

            // Without --project, each job shows an information dialog and fails.
            StringAssert.Contains("(Cannot synchronize devices for TALSANIA cables, because no project is opened | Information): OK\n" +
                                  "Action SynchronizeDevicesForCablesAction: failed\n" +
                                  "Dialog \"Information\" (Cannot clean up cables, because no project is opened | Information): OK\n" +
                                  "Action CleanUpCableAction: failed",
                                  Host("--click", "OK", "--click", "OK", "SynchronizeDevicesForCablesAction", "CleanUpCableAction").Replace("\r", ""));

            // Terminals X3:1 and X3:2 joined by two connections (a loop): the walk from X2 ends there.
            var plant = XDocument.Load(Plant);
            // Two opposite connections between pins 53 and 51 form a loop. The walk from X2 stops
            // there, so W1's side B comes out empty.
            plant.Root.Element("connection").AddBeforeSelf(XElement.Parse("<connection id='130' start='53' end='51'/>"), XElement.Parse("<connection id='131' start='51' end='53'/>"));
            plant.Save(Plant);
            StringAssert.Contains("count: 1 |", Host("--project", Plant, "--select", "W1", "--click", "OK", "SynchronizeDevicesForCablesAction"));
            Assert.AreEqual("SideA=" + K1 + "@SideB=", Property(Plant, "W1", "40244"));
        }

        [Test]
        public void TheDevicesOfEachSideAreFoundThroughPlugsAndTerminalsOncePerSide()
        {
            // Called in-process without the host; CollectCables must run before
            // GetConnectedDevicesInfo.
            var project = new ProjectManager().OpenProject(Plant);
            var action = new SynchronizeDevicesForCablesAction();
            action.CollectCables(project);
            Func<string, string> devices = tag => action.GetConnectedDevicesInfo(
                new DMObjectsFinder(project).GetFunctions(new FunctionsFilter()).OfType<Cable>().Single(c => (string)c.Properties.FUNC_FULLDEVICETAG == tag));

            // K1 behind plug strip X1 on both wires; M1 behind plug strip X2 and terminals X3.
            Assert.AreEqual("SideA=" + K1 + "@SideB=" + M1, devices("W1"));
            // Nothing behind plug X4; K1 right at the wire's end.
            Assert.AreEqual("SideA=@SideB=" + K1, devices("W3"));
            // W6 reaches the same devices as W1, and W5 reaches none on either side.
            Assert.AreEqual("SideA=" + K1 + "@SideB=" + M1, devices("W6"));
            Assert.AreEqual("SideA=@SideB=", devices("W5"));
            project.Close();
        }

        [Test]
        public void CleanUpClearsTheAddInsPropertiesOfTheChosenCablesAfterABackup()
        {
            // The backup archive is named after the project, with the .zw1 extension.
            string backups = Path.Combine(_folder, "backups"), archive = Path.Combine(backups, "plant.zw1");
            Directory.CreateDirectory(backups);

            // The selected cable, with a backup in the chosen folder: the project is closed, archived and opened again.
            StringAssert.Contains("(Do you really want to clean up the selected cable? | Information): Yes\n" +
                                  "Dialog \"Browse For Folder\" (Select backup directory): " + backups + "\n" +
                                  "Dialog \"Browse For Folder\" (Select backup directory): OK\nAction CleanUpCableAction: done",
                                  Host("--project", Plant, "--select", "W3", "--click", "Yes", "--click", backups, "--click", "OK", "CleanUpCableAction").Replace("\r", ""));
            // The archive still holds W3's value from before the clean-up, while in the project
            // W3's two properties are emptied and the unselected W5 keeps its value.
            Assert.AreEqual("1", Property(archive, "W3", "40243"));
            Assert.AreEqual(new[] { "", "" }, new[] { Property(Plant, "W3", "40243"), Property(Plant, "W3", "40244") });
            Assert.AreEqual("1", Property(Plant, "W5", "40243"));

            // All cables, without a backup.
            StringAssert.Contains("(Do you really want to clean up all cables? | Information): Yes\nAction CleanUpCableAction: done",
                                  Host("--project", Plant, "--click", "create project backup", "--click", "Yes", "CleanUpCableAction").Replace("\r", ""));
            // Unchecking "create project backup" skips the folder dialog. With no selection, every
            // configured cable is cleared.
            Assert.AreEqual(new[] { "", "", "", "", "" }, new[] { "W1", "W4", "W5", "W6" }.Select(w => Property(Plant, w, "40243")).Concat(new[] { Property(Plant, "W5", "40244") }));

            // The archive is there: no overwriting ends the clean-up.
            StringAssert.Contains("(Do you want to overwrite the existing backup? | Information): No\nAction CleanUpCableAction: failed",
                                  Host("--project", Plant, "--click", "Yes", "--click", backups, "--click", "OK", "--click", "No", "CleanUpCableAction").Replace("\r", ""));
        }

        /// <summary>
        /// Expected lines in the form region.id (object n): text. Expectations are compared as
        /// unordered collections, so the duplicated first line must occur twice.
        /// </summary>
        private static readonly string[] Differences =
        {
            "999.444 (object 70): Cable material number is different from original configuration",
            "999.444 (object 70): Cable material number is different from original configuration",
            "999.444 (object 70): Cable type is different from original configuration 'QP000009-00'",
            "999.444 (object 70): Cable part number is different from original configuration 'QP000009-00'",
            "999.444 (object 70): Cable length is different from original configuration 'QP000009-00'",
            "999.444 (object 70): Cable wire count is different from original configuration 'QP000009-00'",
            "999.444 (object 70): Cable plugs count is different from original configuration 'QP000009-00'",
            "999.444 (object 81): Cable plug part number is different" + FromConfiguration1,
            "999.444 (object 86): Cable plug pin number(s) is (are) different" + FromConfiguration1,
            "999.444 (object 100): Cable internal connections are different" + FromConfiguration1,
            "999.444 (object 106): Cable plug pin number(s) is (are) different" + FromConfiguration1,
            "999.444 (object 120): Macro has been irreversibly changed and will not be validated",
            "999.445 (object 70): Installed macro has different connected device(s) since last synchronization process",
            "999.445 (object 80): Installed macro has not been synchronized yet",
            "999.445 (object 120): Installed macro has not been synchronized yet",
        };

        [Test]
        public void VerificationPutsEachDifferenceFromTheConfigurationAndTheSynchronizedDevicesInTheMessages()
        {
            var server = Serve();
            try
            {
                // Run twice: the second run's messages replace the first's.
                string output = Host("--project", Plant, "--select", "W1", "--click", "OK",
                                     "SynchronizeDevicesForCablesAction", "VerifyCableConfigurationAction", "VerifyCableConfigurationAction");
                CollectionAssert.AreEquivalent(Differences, Messages(output));
                // The messages saved in the project, formatted the same way, must equal the
                // printed ones.
                CollectionAssert.AreEquivalent(Differences, XDocument.Load(Plant).Root.Elements("message").Select(m => string.Format("{0}.{1} (object {2}): {3}",
                    (string)m.Attribute("region"), (string)m.Attribute("id"), (string)m.Attribute("object"), m.Value)));
                // The check scheme "QuickPin" comes from the add-in's resource.
                StringAssert.Contains("name=\"QuickPin\"", File.ReadAllText(Path.Combine(SettingsFolder, "ISve.QuickPin.xml")));

                // A scheme "QuickPin" there, another one last used: QuickPin is made the last used, so the checks run.
                HostSettings("2.XEsInspectionGui.Scheme_Verifications.Schemes=Other;QuickPin\n2.XEsInspectionGui.Scheme_Verifications.LastUsed=Other\n");
                // Only the 999.444 lines are compared, after the host settings are prepared with
                // QuickPin present but another scheme last used.
                CollectionAssert.AreEquivalent(Differences.Where(d => d.StartsWith("999.444")), Messages(Host("--project", Plant, "VerifyCableConfigurationAction")).Where(m => m.StartsWith("999.444")));

                // A third wire of W1 from plug X1:2 to K1, and X2 of another part number: X1 is checked by its two plugs, then X2.
                var plant = XDocument.Load(Plant);
                // Adds a third wire of W1 (index 3) from pin 24 to pin 43, and changes the part
                // number of plug 25, which then gets its own part number message.
                plant.Root.Add(XElement.Parse("<connection id='130' start='24' end='43'><defpoint id='131' cable='10'><property name='40243'>3</property></defpoint></connection>"));
                plant.Descendants("function").Single(f => (string)f.Attribute("id") == "25").Element("article").SetAttributeValue("partnr", "TALSANIA.CON9");
                plant.Save(Plant);
                CollectionAssert.Contains(Messages(Host("--project", Plant, "VerifyCableConfigurationAction")), "999.444 (object 25): Cable plug part number is different" + FromConfiguration1);
            }
            finally
            {
                // Stopped in finally so the server stops and frees its port even when an assertion
                // fails.
                server.Stop();
            }
        }

        [Test]
        public void TheCommandLineActionsOpenTheProjectInTheProjectsFolderAndRunTheJob()
        {
            var server = Serve();
            try
            {
                // With the projects folder set, project=plant.elk resolves to the test folder.
                HostSettings("USER.TrDMProject.Masterdata.Pathnames.Projects=" + _folder + "\n");
                // The first QuickPinVerification has no project argument and fails; the second
                // gets project=plant.elk and succeeds. QuickPinCleanup then cleans plant.elk and
                // fails on missing.elk.
                string output = Host("--click", "create project backup", "--click", "Yes", "QuickPinVerification", "QuickPinVerification", "project=plant.elk",
                                     "QuickPinCleanup", "project=plant.elk", "QuickPinCleanup", "project=missing.elk").Replace("\r", "");

                StringAssert.Contains("Warning: Project name not supplied to action 'QuickPinVerification'\nAction QuickPinVerification: failed\n" +
                                      "Action QuickPinVerification: done\n", output);
                StringAssert.Contains("(Do you really want to clean up all cables? | Information): Yes\nAction QuickPinCleanup: done\n" +
                                      "Warning: Project '" + _folder + "\\missing.elk' could not be opened.\nAction QuickPinCleanup: failed\n", output);
                // Besides the known differences, object 10 is reported as not yet synchronized.
                CollectionAssert.AreEquivalent(Differences.Concat(new[] { "999.445 (object 10): Installed macro has not been synchronized yet" }), Messages(output));
                // The clean-up run emptied W1's property in the project file.
                Assert.AreEqual("", Property(Plant, "W1", "40243"));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}

/*
 * Runs the add-in inside the host program as a separate mono process and checks what it prints and
 * logs. SetUp gives each test its own temp folder with host settings, add-in settings and a copied
 * plant file, and TearDown deletes that folder. The add-in settings point the web services at port
 * 9 on this machine. StartHost starts the process with the environment that sends the host and
 * add-in into that folder. ConfiguratorTests also calls StartHost.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using NUnit.Framework;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The add-in (Quadato.QuariLio.QuickPin) as the user meets it: loaded by the host stand-in (stubs/QuickPinHost), each
    /// run its own process with its own host settings, add-in settings folder and working folder.
    /// </summary>
    [TestFixture]
    public partial class AddInTests
    {
        /// <summary>
        /// A fresh folder per test, set in SetUp and deleted in TearDown.
        /// </summary>
        private string _folder;

        /// <summary>
        /// This sits below "data", the folder that StartHost passes as XDG_DATA_HOME.
        /// </summary>
        private string SettingsFolder => Path.Combine(_folder, "data", "QuickPin", "Addin", "Settings");

        [SetUp]
        public void SetUp()
        {
            // The Guid keeps each test's folder apart from every other.
            _folder = Path.Combine(Path.GetTempPath(), "qp-addin-" + Guid.NewGuid());
            Directory.CreateDirectory(SettingsFolder);
            HostSettings("");
            // The web services at a port of this machine where nothing listens.
            AddInSettings("http://127.0.0.1:9/Quickpin2/");
            // A plant file from the test directory is copied in before each run.
            File.Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "plant.elk"), Plant);
        }

        /// <summary>
        /// Writes settings.xml with the macro folder below the test folder and each service address
        /// as url plus the service's name, so url must end with "/".
        /// </summary>
        private void AddInSettings(string url)
        {
            File.WriteAllText(Path.Combine(SettingsFolder, "settings.xml"),
                "<OptionsFormSettings><MacroDownloadLocation>" + Path.Combine(_folder, "macros") + "</MacroDownloadLocation>" +
                "<Url.QuickPinRedirectPage>" + url + "redirectQP.aspx</Url.QuickPinRedirectPage><Url.SessionWebService>" + url + "P8AddinSessionIdService.svc</Url.SessionWebService>" +
                "<Url.UserWebService>" + url + "P8AddinUserIdService.svc</Url.UserWebService><Url.FileWebService>" + url + "P8AddinFileService.svc</Url.FileWebService>" +
                "<Url.CableVerificationWebService>" + url + "P8AddinCableVerificationService.svc</Url.CableVerificationWebService></OptionsFormSettings>");
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_folder, true);
        }

        private void HostSettings(string more, string language = "en_US")
        {
            // StartHost passes this file's path in QUADATO_HOST_SETTINGS; any extra lines go after
            // the language line.
            File.WriteAllText(Path.Combine(_folder, "host.settings"), "Version=2.0.0\nUSER.SYSTEM.GUI.LANGUAGE=" + language + "\n" + more);
        }

        /// <summary>Runs the start command with the arguments; gives what it printed.</summary>
        private string Host(params string[] args)
        {
            return StartHost(_folder, args);
        }

        /// <summary>
        /// Runs the start command in the folder (the host's settings, the add-in's data folder and the
        /// home folder: Mono's folder dialog offers the folders below it), the browser stand-in on its PATH.
        /// </summary>
        internal static string StartHost(string folder, params string[] args)
        {
            // Each argument is wrapped in double quotes so that texts with spaces, such as "proxy
            // is required", reach the host as one argument.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, "QuickPinHost.exe") + "\" " +
                                                     string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                // Standard output can be redirected only with UseShellExecute false.
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder,
            };
            start.EnvironmentVariables["QUADATO_HOST_SETTINGS"] = Path.Combine(folder, "host.settings");
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(folder, "data");
            start.EnvironmentVariables["HOME"] = folder;
            // The browser folder, five levels above the test directory, comes first on PATH, so it
            // is found before any other browser.
            start.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/Browser")) +
                                                 Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            using (var host = Process.Start(start))
            {
                // Output is read asynchronously before waiting, so a full pipe cannot stall the
                // child while the test waits for it to exit.
                var output = host.StandardOutput.ReadToEndAsync();
                // After 60 seconds the host is killed, and whatever it printed is still returned.
                if (!host.WaitForExit(60000)) host.Kill();
                TestContext.WriteLine(output.Result);
                return output.Result;
            }
        }

        /// <summary>What the add-in logged on the host's main thread.</summary>
        private string[] Log => File.ReadAllLines(Path.Combine(SettingsFolder, "QuickPin.P8.Addin.Logging.log"))
                                    .Where(l => l.Contains("[1] INFO  ")).Select(l => l.Substring(l.IndexOf("INFO  ") + 6)).ToArray();

        /// <summary>
        /// The main-thread log lines in order: the toolbar is built at registration, then rebuilt
        /// when the host starts.
        /// </summary>
        private static readonly string[] ToolbarMadeAtRegistrationAndAtStart =
        {
            "Constructor for ActionStartListener", "Initialize toolbar", "Initialize toolbar end",
            "OnMainStartQuadatoEventHandler.QuickPin.Before", "Re initialize toolbar", "Initialize toolbar end", "OnMainStartQuadatoEventHandler.QuickPin.After",
        };

        [Test]
        public void TheHostLoadsTheAddInWithItsActionsVerificationsMessagesMenuAndToolbar()
        {
            string output = Host();

            StringAssert.Contains("Actions: CleanUpCableAction, OpenConfiguratorAction, OpenConfiguratorFromEditorAction, OpenMacroManagerAction, OpenOptionsDialogAction, QuickPinCleanup, " +
                                  "QuickPinVerification, ReconfigureCableConfigurationAction, ShowQuickPinHelpAction, SynchronizeDevicesForCablesAction, VerifyCableConfigurationAction", output);
            StringAssert.Contains("Verifications: QuickPinCableConnectedDevicesVerification, QuickPinCableVerification\n" +
                                  "Message kinds: 30.444 QuickPinCableVerification (Warning), 30.445 QuickPinCableConnectedDevicesVerification (", output.Replace("\r", ""));
            var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            // The menu is taken as the lines after the "Menu:" header that start with two spaces.
            var menu = lines.SkipWhile(l => l != "Menu:").Skip(1).TakeWhile(l => l.StartsWith("  ")).ToList();
            Assert.AreEqual("  1 0 QuickPin -> ", menu[0]);
            Assert.AreEqual("  2 1 Macro download manager -> OpenMacroManagerAction", menu[1]);
            Assert.AreEqual("  9 1 Options -> OpenOptionsDialogAction", menu.Last());
            Assert.AreEqual(9, menu.Count);
            var toolbar = lines.SkipWhile(l => l != "Toolbar QuickPinConfiguratorToolbar:").Skip(1).TakeWhile(l => l.StartsWith("  ")).ToList();
            Assert.AreEqual(7, toolbar.Count);
            StringAssert.StartsWith("  6 SynchronizeDevicesForCablesAction (", toolbar[6]);
            // Each button's image is beside the add-in.
            Assert.IsTrue(toolbar.All(b => File.Exists(b.Split('(', ')')[1])));
            // The log is written in the settings folder: the toolbar made at registration, made again at the host's start.
            CollectionAssert.AreEqual(ToolbarMadeAtRegistrationAndAtStart, Log);
        }

        [Test]
        public void InQuietModeTheToolbarIsRefreshedRightAway()
        {
            HostSettings("QuietMode=true");
            Host();
            // In quiet mode only the first "Initialize toolbar" becomes "Re initialize toolbar";
            // "Initialize toolbar end" is a different text and stays.
            CollectionAssert.AreEqual(ToolbarMadeAtRegistrationAndAtStart.Select(m => m == "Initialize toolbar" ? "Re initialize toolbar" : m), Log);
        }

        [Test]
        public void OptionsDialogOpensAndOkSavesTheSettings()
        {
            // The clicks are used in order: first the proxy box, then OK.
            string output = Host("--click", "proxy is required", "--click", "OK", "OpenOptionsDialogAction");

            StringAssert.Contains("Action OpenOptionsDialogAction: done", output);
            string settings = File.ReadAllText(Path.Combine(SettingsFolder, "settings.xml"));
            StringAssert.Contains("<Proxy.IsRequired>true</Proxy.IsRequired>", settings);
            StringAssert.Contains("<Version>1.0</Version>", settings);
            // The saved settings keep the service address written in SetUp.
            StringAssert.Contains("<Url.FileWebService>http://127.0.0.1:9/Quickpin2/P8AddinFileService.svc</Url.FileWebService>", settings);
        }

        [Test]
        public void HelpShowsTheNoHelpBox()
        {
            StringAssert.Contains("Dialog \"Information\" (There is no help available yet): OK\nAction ShowQuickPinHelpAction: done",
                                  Host("--click", "OK", "ShowQuickPinHelpAction").Replace("\r", ""));
        }

        [Test]
        public void TheLanguageIsPickedFromTheHostsLanguageSettingElseEnglish()
        {
            // A resource assembly of the add-in with German and French menu texts, where the add-in looks first.
            var name = new AssemblyName("Quadato.QuariLio.QuickPin.resource");
            // The resource assembly is saved into the test folder, the host's working directory.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, _folder);
            var module = assembly.DefineDynamicModule(name.Name, name.Name + ".dll");
            foreach (string language in new[] { "de", "fr-FR" })
            {
                // One resource set per culture, "de" and "fr-FR", each with its own options text.
                IResourceWriter writer = module.DefineResource("Quadato.QuariLio.QuickPin." + language + ".resources", "", ResourceAttributes.Public);
                writer.AddResource("quadato.quarilio.quickpin.p8.menuitem.options", "Options-" + language);
            }
            assembly.Save(name.Name + ".dll");

            // Each pair is a host language and the expected suffix. For example, de_AT gives "de",
            // fr_CA gives English because only fr-FR exists, and en_GB gives English.
            foreach (var pick in new[] { new[] { "de_AT", "de" }, new[] { "fr_FR", "fr-FR" }, new[] { "fr_CA", "" }, new[] { "en_GB", "" } })
            {
                HostSettings("", pick[0]);
                // The host language is the failure message.
                StringAssert.Contains(pick[1] == "" ? " Options -> OpenOptionsDialogAction" : " Options-" + pick[1] + " -> ", Host(), pick[0]);
            }
        }
    }
}

/*
 * Tests presenters over real forms, joined the way the add-in's actions join them, and the action
 * base class's error handling. The presenter and model classes are internal, so New creates them
 * by name from the add-in assembly through reflection, and Field reads private controls. Fakes and
 * window helpers come from InfrastructureTests and GuiTests. SetUp makes a fresh folder,
 * initializes resources so that message texts match, and clears OptionsFormDao's static cached
 * settings, so each test loads options from its own folder rather than from an earlier test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Gui.Api;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.Utils.Resources;
using XPTable.Models;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The add-in's presenters over the real forms under Xvfb, as its actions join them, and the
    /// action base class.
    /// </summary>
    [TestFixture]
    public class PresenterTests
    {
        private string _folder;

        [SetUp]
        public void SetUp()
        {
            _folder = Path.Combine(Path.GetTempPath(), "qp-presenter-" + Guid.NewGuid());
            Directory.CreateDirectory(_folder);
            ResourceManager.Init("Quadato.QuariLio.QuickPin.resource.dll", "Quadato.QuariLio.QuickPin");
            // OptionsFormDao caches its settings in a static field; without resetting it, a test
            // would read settings loaded by an earlier test.
            typeof(OptionsFormDao).GetField("_optionsSettingsInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>One of the add-in's own (internal) classes, e.g. "Options.OptionsModel".</summary>
        private static object New(string name, params object[] args)
        {
            // The name is relative to the add-in's namespace; an unknown name gives a null type,
            // and Activator then throws ArgumentNullException.
            return Activator.CreateInstance(typeof(AddInModule).Assembly.GetType("Quadato.QuariLio.QuickPin." + name), args);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Test]
        public void MacroManagerEnablesInsertOnlyForADownloadedMacroAndRemovesFromTheList()
        {
            // Only the downloaded configuration has a macro file on disk; the failed one has no
            // path.
            string macro = Path.Combine(_folder, "1.ema");
            File.WriteAllText(macro, "<macro/>");
            var downloaded = new CableConfiguration("Cable 1", "A", "M1", DateTime.Now, MacroFileStatus.Downloaded) { IdForP8 = "1", MacroFilePath = macro };
            var failed = new CableConfiguration("Cable 2", "A", "M2", DateTime.Now, MacroFileStatus.Failed) { IdForP8 = "2" };
            var serializer = new InfrastructureTests.MemorySerializer();
            serializer.List.CableConfigurations.AddRange(new[] { downloaded, failed });
            var manager = InfrastructureTests.NewMacroManager(serializer, new InfrastructureTests.OptionsDao());

            using (var form = new MacroManagerForm())
            using ((IDisposable)New("MacroManager.MacroManagerPresenter", form, manager))
            {
                form.Show();
                IMacroManagerView view = form;
                CollectionAssert.AreEqual(new[] { downloaded, downloaded, failed }, view.CableConfigurations);
                var insert = Field<Button>(form, "_buttonInsert");
                var list = GuiTests.Find<ListBox>(GuiTests.Find<Table>(form));
                Assert.IsFalse(insert.Enabled);
                // Row 1 holds the downloaded configuration, so Insert becomes enabled; row 2 holds
                // the failed one, so it is disabled again.
                list.SetSelected(1, true);
                Assert.IsTrue(insert.Enabled);
                list.ClearSelected();
                list.SetSelected(2, true);
                Assert.IsFalse(insert.Enabled);

                ((ToolStripMenuItem)list.ContextMenuStrip.Items[0]).PerformClick();
                Assert.IsFalse(failed.VisibleInList);
                Assert.AreEqual(1, serializer.Saves);
                CollectionAssert.AreEqual(new[] { downloaded, downloaded }, view.CableConfigurations);
            }
        }

        [Test]
        public void OptionsFormShowsTheSavedOptionsTiesTheProxyFieldsToTheCheckBoxRefusesAMissingFolderAndSavesOnOk()
        {
            // The options are saved once with the test folder as the download location, so every
            // form opens showing that folder.
            var dao = new OptionsFormDao(_folder, new InfrastructureTests.ProxyDao());
            string settings = Path.Combine(_folder, "settings.xml");
            var saved = dao.LoadOptions();
            saved.MacroDownloadLocation = _folder;
            dao.SaveOptions(saved);

            // First a folder that does not exist, then the existing one; each pass uses its own
            // form and presenter.
            foreach (string folder in new[] { Path.Combine(_folder, "missing"), _folder })
            {
                using (var form = new OptionsForm())
                {
                    // The test keeps no reference to the presenter, yet the form still reacts to
                    // it, so building the presenter over the form is enough to join them.
                    New("Options.OptionsPresenter", form, New("Options.OptionsModel", dao));
                    form.Show();
                    IOptionsView view = form;
                    Assert.AreEqual(_folder, view.MacroLocalizationText);
                    // The proxy host comes from the ProxyDao fake.
                    Assert.AreEqual("proxy.example", view.Proxy);
                    var proxy = Field<TextBox>(form, "_textBoxProxy");
                    // The proxy box is only enabled while the proxy check box is checked.
                    Assert.IsFalse(proxy.Enabled);
                    Field<CheckBox>(form, "_checkBoxRequiredProxy").Checked = true;
                    Assert.IsTrue(proxy.Enabled);

                    view.MacroLocalizationText = folder;
                    view.ProxyUser = @"corp.example\john.doe";
                    string error = null;
                    // This handler is added after the presenter's, so it runs later and reads the
                    // error that the presenter's validation left on the folder box.
                    view.ApplyConfigDataSaving += (s, e) => error = Field<ErrorProvider>(form, "_invalidPathErrorProvider").GetError(Field<TextBox>(form, "_macroLocalizationTextBox"));
                    Field<Button>(form, "_saveChangesButton").PerformClick();
                    // For the missing folder the error text is set and the settings file still
                    // says the proxy is not required, so the checked box was not saved. For the
                    // existing folder there is no error and the proxy is saved as required.
                    bool refused = folder != _folder;
                    Assert.AreEqual(refused ? "Already cofigured macro download path doesn't exist, please select new path" : "",
                                    error);
                    StringAssert.Contains(refused ? "<Proxy.IsRequired>false</Proxy.IsRequired>" : "<Proxy.IsRequired>true</Proxy.IsRequired>", File.ReadAllText(settings));
                    // The proxy user is split at the backslash into the domain and the user name.
                    if (!refused) Assert.AreEqual(new[] { "corp.example", "john.doe" }, new[] { dao.LoadOptions().DomainForProxy, dao.LoadOptions().UserNameForProxy });
                }
            }
        }

        private class FailingAction : Actions.AbstractP8Action
        {
            public Exception Failure;

            protected override bool OnExecute(ActionCallingContext actionCallingContext)
            {
                // Throws whatever exception the test assigned, so one action can exercise each
                // path of the base class's Execute.
                throw Failure;
            }
        }

        [Test]
        public void TheActionBaseClassTurnsFailuresIntoFalseAndTellsOfAFailedConnection()
        {
            var action = new FailingAction { Failure = new InvalidOperationException() };
            // An InvalidOperationException is turned into false, with no dialog.
            Assert.IsFalse(action.Execute(new ActionCallingContext()));

            string shown = null;
            // Registered before Execute, because the message box is modal and would block the test
            // until something clicks OK.
            GuiTests.ClickWhenShown("OK", box => shown = box.Text);
            // A WebException is also turned into false, but only after a message box titled
            // "Error" is shown.
            action.Failure = new WebException("refused");
            Assert.IsFalse(action.Execute(new ActionCallingContext()));
            Assert.AreEqual("Error", shown);

            action.Failure = new NotImplementedException();
            // A NotImplementedException is not caught; it reaches the caller.
            Assert.Throws<NotImplementedException>(() => action.Execute(new ActionCallingContext()));
        }
    }
}

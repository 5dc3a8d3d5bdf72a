/*
 * Drives OptionsForm through its IOptionsView interface, the way the add-in's presenter uses it,
 * and checks what both the view and the form's private controls report. SetUp builds and shows a
 * fresh form for each test, and TearDown disposes it. Private controls are reached by reflection
 * through Field, so renaming a control field breaks these tests. The tests cover value round
 * trips, the OK button that only edits made after EnableTextChange(true) can enable, the apply and
 * cancel paths, help routed through the host's ActionManager, and the error marker on the macro
 * folder box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Gui.Api;
using Quadato.EplApi.ApplicationFramework;
using Quadato.Utils.Resources;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The options form under Xvfb, driven through its view as the add-in's presenter drives it.
    /// </summary>
    [TestFixture]
    public class OptionsFormTests
    {
        /// <summary>
        /// The form itself, used for its public Form members and for reflection on its private
        /// controls.
        /// </summary>
        private OptionsForm _form;
        /// <summary>
        /// The same object typed as the interface, so calls reach the view members the presenter
        /// uses, including members implemented explicitly.
        /// </summary>
        private IOptionsView _view;

        [SetUp]
        public void SetUp()
        {
            // As the add-in does; without its resource assembly every text is its default.
            ResourceManager.Init("Quadato.QuariLio.QuickPin.resource.dll", "Quadato.QuariLio.QuickPin");
            // A new form per test, so control state and event handlers from one test never reach
            // another.
            _form = new OptionsForm();
            _view = _form;
            // The form is shown because Button.PerformClick only raises Click when the button can
            // be selected, and a button on a form that was never shown cannot be.
            _form.Show();
        }

        [TearDown]
        public void TearDown()
        {
            // Also runs after the OK test has already closed and disposed the form; disposing a
            // disposed Form a second time does nothing.
            _form.Dispose();
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown or renamed field, so a wrong name ends in a
            // NullReferenceException here rather than a failed assertion.
            return (T)typeof(OptionsForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        [Test]
        public void OptionsFormOpensWithItsIconAndShowsTheValuesItIsGiven()
        {
            Assert.IsNotNull(_form.Icon);
            _view.MacroLocalizationText = "/tmp/macros";
            _view.ProxyPort = 8080;
            _view.MarkingSeparator = '-';
            Assert.AreEqual("/tmp/macros", _view.MacroLocalizationText);
            Assert.AreEqual(8080, _view.ProxyPort);
            Assert.AreEqual('-', _view.MarkingSeparator);
            // An emptied separator box keeps the separator given.
            Field<TextBox>("_textBoxSeparator").Text = "";
            Assert.AreEqual('-', _view.MarkingSeparator);

            // The generation mode is kept as the text of its list entry and read back from it; none selected is None.
            Assert.AreEqual(MarkingGenerationMode.None, _view.MarkingGenerationMode);
            _view.MarkingGenerationMode = MarkingGenerationMode.OnlyFirst;
            // Setting OnlyFirst selects the list entry whose text is "First device in connection".
            // The text comes from the resources that SetUp initialized.
            Assert.AreEqual("First device in connection", Field<ComboBox>("_comboBoxMarkingGenerationMode").Text);
            _view.MarkingGenerationMode = MarkingGenerationMode.AllSeparated;
            Assert.AreEqual(MarkingGenerationMode.AllSeparated, _view.MarkingGenerationMode);
            // Setting None changes nothing, so the earlier AllSeparated is still read back.
            _view.MarkingGenerationMode = MarkingGenerationMode.None;
            Assert.AreEqual(MarkingGenerationMode.AllSeparated, _view.MarkingGenerationMode);
        }

        [Test]
        public void EditsEnableOkOnlyOnceTextChangeIsEnabledAndOkAppliesAndCloses()
        {
            var ok = Field<Button>("_saveChangesButton");
            // Counters for the two events the presenter listens to.
            int proxyChanges = 0, applies = 0;
            _view.ProxyRequiredChanged += (s, e) => proxyChanges++;
            _view.ApplyConfigDataSaving += (s, e) => applies++;

            // Before EnableTextChange(true), edits such as values filled in while loading leave OK
            // disabled.
            _view.ProxyUser = "loading";
            Assert.IsFalse(ok.Enabled);
            _view.EnableTextChange(true);
            _view.ProxyUser = "user";
            Assert.IsTrue(ok.Enabled);

            // Setting ProxyRequired raises ProxyRequiredChanged exactly once.
            _view.ProxyRequired = true;
            Assert.AreEqual(1, proxyChanges);

            // OK raises ApplyConfigDataSaving once and then closes the form; closing a form shown
            // modelessly disposes it, hence IsDisposed.
            ok.PerformClick();
            Assert.AreEqual(1, applies);
            Assert.IsTrue(_form.IsDisposed);
        }

        [Test]
        public void CancelClosesWithoutApplying()
        {
            int applies = 0;
            _view.ApplyConfigDataSaving += (s, e) => applies++;
            // Cancel closes with DialogResult.Cancel and never raises ApplyConfigDataSaving.
            Field<Button>("_cancelButton").PerformClick();
            Assert.AreEqual(0, applies);
            Assert.AreEqual(DialogResult.Cancel, _form.DialogResult);
        }

        /// <summary>
        /// Counts its runs; OnRegister names it ShowQuickPinHelpAction, which is the name the
        /// form's help runs through the host.
        /// </summary>
        private class HelpAction : IEplAction
        {
            public int Runs;
            public bool OnRegister(ref string Name, ref int Ordinal) { Name = "ShowQuickPinHelpAction"; return true; }
            public void GetActionProperties(ref ActionProperties actionProperties) { }
            public bool Execute(ActionCallingContext actionCallingContext) { Runs++; return true; }
        }

        [Test]
        public void HelpRunsTheAddInsHelpActionThroughTheHost()
        {
            var help = new HelpAction();
            // Registering with the host's ActionManager is what lets the form find the action by
            // name.
            ActionManager.Register(help);
            // The F1 path: OnHelpRequested is invoked directly by reflection because it is
            // protected.
            typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { new HelpEventArgs(Point.Empty) });
            var click = new CancelEventArgs();
            // The title-bar help button path: both paths run the action, so Runs ends at 2, and
            // the form sets Cancel on the click arguments.
            typeof(Form).GetMethod("OnHelpButtonClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { click });
            Assert.AreEqual(2, help.Runs);
            Assert.IsTrue(click.Cancel);
        }

        [Test]
        public void ARefusedMacroFolderIsMarkedAtItsField()
        {
            var errors = Field<ErrorProvider>("_invalidPathErrorProvider");
            var folder = Field<TextBox>("_macroLocalizationTextBox");
            // The method returns the flag it was given; true sets the text as the error at the
            // macro folder box, and false with an empty text clears it.
            Assert.IsTrue(_view.InvalidPathErrorProvider(true, "wrong folder"));
            Assert.AreEqual("wrong folder", errors.GetError(folder));
            Assert.IsFalse(_view.InvalidPathErrorProvider(false, ""));
            Assert.AreEqual("", errors.GetError(folder));
        }
    }
}

/*
 * Tests the macro manager form and the message boxes by driving them as a user would. The form is
 * handled through its IMacroManagerView interface. Protected handlers such as OnMouseClick and
 * OnHelpRequested are invoked through reflection to stand for real clicks and F1. Message box
 * calls block in a modal loop, so each test arms ClickWhenShown before the call. The timer then
 * answers the box from inside that loop. Find walks the control tree to reach controls the forms
 * don't expose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Gui.Api;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using XPTable.Models;

namespace Quadato.QuariLio.QuickPin.Tests
{
    /// <summary>
    /// The GUI part (Quadato.QuariLio.QuickPin.Gui) under Xvfb: the forms are driven through their views, the message boxes
    /// are answered by a timer that clicks in the shown box.
    /// </summary>
    [TestFixture]
    public class GuiTests
    {
        /// <summary>
        /// Searches depth first in Controls order, testing each child before its descendants, so
        /// the first match in that order wins; returns null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Once a modal box shows, lets <paramref name="act"/> work on it, then clicks its button with the text.
        /// </summary>
        internal static void ClickWhenShown(string buttonText, Action<Form> act = null)
        {
            // Polling every 50 ms works because the tick runs inside the modal box's message loop;
            // the timer must be started before the blocking Show call.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Before the box appears there is no modal form, so the tick returns and the timer
                // keeps polling.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box == null) return;
                // Disposing before acting makes the handler run once, so a slow act or a second
                // box can't trigger it again.
                timer.Dispose();
                act?.Invoke(box);
                // Only buttons one level down (children of the box's direct children) are
                // searched; First throws when no button has the text, and a null text only runs
                // act.
                if (buttonText != null) box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().First(b => b.Text == buttonText).PerformClick();
            };
            timer.Start();
        }

        private static void Click(ListBox list, int x, int y)
        {
            // OnMouseClick is protected, so reflection raises the MouseClick handling with
            // coordinates relative to the list, as a real left click would.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static CableConfiguration Configuration(string user, string id, MacroFileStatus status)
        {
            // IdForP8 is set to the id, and the cable name and material number are built from it.
            return new CableConfiguration("Cable " + id, user, "MAT-" + id, DateTime.Now, status) { IdForP8 = id };
        }

        [Test]
        public void MacroManagerFormListsTheConfigurationsInGroupsThatCollapse()
        {
            var a1 = Configuration("A", "1", MacroFileStatus.Downloaded);
            var b2 = Configuration("B", "2", MacroFileStatus.Downloading);
            var a3 = Configuration("A", "3", MacroFileStatus.Failed);
            using (var form = new MacroManagerForm())
            {
                IMacroManagerView view = form;
                // Subscribed before Show so the list is filled while the form loads.
                view.Loading += (s, e) => view.CableConfigurations = new List<CableConfiguration> { a1, b2, a3 };
                int loads = 0;
                form.Load += (s, e) => loads++;
                form.Show();
                Assert.AreEqual(1, loads);

                Assert.IsNotNull(form.Icon);
                Assert.IsNotNull(Find<PictureBox>(form).Image);
                // A group row (its first configuration) heads the sub rows of each user description.
                CollectionAssert.AreEqual(new[] { a1, a1, a3, b2, b2 }, view.CableConfigurations);
                var list = Find<ListBox>(Find<Table>(form));
                Assert.AreEqual(5, list.Items.Count);

                // A click on the expand box of group A hides its sub rows; a refill keeps it collapsed.
                var groupA = list.GetItemRectangle(0);
                // X + 5 hits the expand box at the row's left edge; collapsing A leaves A's group
                // row, B's group row and b2, so 3 rows.
                Click(list, groupA.X + 5, groupA.Y + groupA.Height / 2);
                Assert.AreEqual(3, list.Items.Count);
                // The same configurations again: the collapsed state of A survives the refill,
                // still 3 rows.
                view.CableConfigurations = new List<CableConfiguration> { a1, b2, a3 };
                Assert.AreEqual(3, list.Items.Count);
                // A second click re-expands A, back to 5 rows.
                Click(list, groupA.X + 5, groupA.Y + groupA.Height / 2);
                Assert.AreEqual(5, list.Items.Count);

                // A collapsed group stays collapsed when a refill moves it up.
                var groupB = list.GetItemRectangle(3);
                // After A is re-expanded, row 3 is B's group row; collapsing it and refilling with
                // b2 alone leaves only that group row, now at index 0.
                Click(list, groupB.X + 5, groupB.Y + groupB.Height / 2);
                view.CableConfigurations = new List<CableConfiguration> { b2 };
                Assert.AreEqual(1, list.Items.Count);
            }
        }

        [Test]
        public void MacroManagerSelectionRemovalAndRowButtonAreReportedToTheView()
        {
            var a1 = Configuration("A", "1", MacroFileStatus.Downloaded);
            var a2 = Configuration("A", "2", MacroFileStatus.Failed);
            using (var form = new MacroManagerForm())
            {
                IMacroManagerView view = form;
                form.Show();
                view.CableConfigurations = new List<CableConfiguration> { a1, a2 };
                var selections = new List<int[]>();
                var removals = new List<int[]>();
                var buttons = new List<int[]>();
                // Subscribed after the fill, so only the selections below are recorded.
                view.CableConfigurationSelectionChanged += (s, e) => selections.Add(e.SelectedIndicies);
                view.RemoveMacroFromListRequested += (s, e) => removals.Add(e.SelectedIndicies);
                view.CableConfigurationButtonClicked += (s, e) => buttons.Add(e.SelectedIndicies);
                var list = Find<ListBox>(Find<Table>(form));
                var removeItem = (ToolStripMenuItem)list.ContextMenuStrip.Items[0];

                // Row 0 is A's group row; with it selected the remove menu item is hidden.
                list.SetSelected(0, true);
                Assert.IsTrue(view.SelectedRowsContainGroupRow);
                Assert.IsFalse(removeItem.Available);

                list.ClearSelected();
                // Rows are a1's group row, a1, a2, so row 2 is a2's sub row; the reported index is
                // the row index, not a position in the configuration list.
                list.SetSelected(2, true);
                CollectionAssert.AreEqual(new[] { 2 }, selections.Last());
                CollectionAssert.AreEqual(new[] { 2 }, view.SelectedMacrosIdencies);
                Assert.IsFalse(view.SelectedRowsContainGroupRow);
                Assert.IsTrue(removeItem.Available);
                removeItem.PerformClick();
                CollectionAssert.AreEqual(new[] { 2 }, removals.Single());

                // A refill keeps the selection by position; ClearSelection drops it.
                view.CableConfigurations = new List<CableConfiguration> { a1, a2 };
                // The refill has the same rows, so row 2 is still selected.
                CollectionAssert.AreEqual(new[] { 2 }, view.SelectedMacrosIdencies);
                view.ClearSelection();
                CollectionAssert.IsEmpty(view.SelectedMacrosIdencies);

                // Only a downloaded macro's row has the insert button.
                int buttonX = Find<Table>(form).ColumnModel.Columns[0].Width - 18;
                // Row 1 holds the downloaded a1, row 2 the failed a2; only row 1 raises the button
                // event.
                foreach (int row in new[] { 1, 2 })
                {
                    var bounds = list.GetItemRectangle(row);
                    Click(list, buttonX, bounds.Y + bounds.Height / 2);
                }
                CollectionAssert.AreEqual(new[] { 1 }, buttons.Single());
            }
        }

        [Test]
        public void MacroManagerAsksForHelpAndInformsAboutAMissingMacroFileAndRefusesAnEmptyPath()
        {
            using (var form = new MacroManagerForm())
            {
                form.Show();
                int helps = 0;
                ((IMacroManagerView)form).HelpRequestedEvent += (s, e) => helps++;
                // Invoking OnHelpRequested through reflection stands for pressing F1 on the form.
                typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new HelpEventArgs(System.Drawing.Point.Empty) });
                Assert.AreEqual(1, helps);
                string shown = null;
                // Armed before the call because it blocks; the texts of the box's direct children
                // are joined with "|" so the message can be searched.
                ClickWhenShown("OK", box => shown = string.Join("|", box.Controls.Cast<Control>().Select(c => c.Text)));
                ((IMacroManagerView)form).InformThatMacroFileDoesntExist("cable.ema");
                StringAssert.Contains("'cable.ema' doesn't exist", shown);
                // An empty path is expected to throw ArgumentException.
                Assert.Throws<ArgumentException>(() => ((IMacroManagerView)form).InformThatMacroFileIsInvalid(""));
            }
        }

        [Test]
        public void MessageBoxesReturnTheClickedButton()
        {
            ClickWhenShown("OK");
            Assert.AreEqual(DialogResult.OK, TalsaniaMessageBox.ShowOk("title", "caption", "message"));
            ClickWhenShown("No");
            Assert.AreEqual(DialogResult.No, TalsaniaMessageBox.ShowYesNo("title", "caption", "message"));
            ClickWhenShown("Create new");
            // The second custom label maps to No.
            Assert.AreEqual(DialogResult.No, TalsaniaMessageBox.ShowCustomYesNoCancel("t", "c", "m", "Reconfigure", "Create new"));

            // The check box's state at the click comes back.
            ClickWhenShown("Yes", box => Find<CheckBox>(box).Checked = false);
            Assert.AreEqual(DialogResult.Yes, TalsaniaMessageBox.ShowYesNo("t", "c", "m", true, out bool checkedOnClose));
            Assert.IsFalse(checkedOnClose);
        }

        [Test]
        public void OnlyWhenAskedMayAMessageBoxBeClosedWithoutItsButtons()
        {
            bool controlBox = true;
            // By default the box has no control box, so it can only be closed with its buttons.
            ClickWhenShown("Yes", box => controlBox = box.ControlBox);
            TalsaniaMessageBox.ShowYesNo("t", "c", "m");
            Assert.IsFalse(controlBox);

            // Static flag; reset in finally so later tests see the default.
            TalsaniaMessageBox.CloseDialogWhateverClickOccurs = true;
            try
            {
                // A null text clicks nothing: the box is only closed, and that close is expected
                // to return Cancel.
                ClickWhenShown(null, box => box.Close());
                Assert.AreEqual(DialogResult.Cancel, TalsaniaMessageBox.ShowYesNo("t", "c", "m"));
            }
            finally
            {
                TalsaniaMessageBox.CloseDialogWhateverClickOccurs = false;
            }
        }

        [Test]
        public void EachOptionsClickOpensTheOptionsOnceUnderTheAddInsOddCountRule()
        {
            int raised = 0, opened = 0;
            // The handler counts an opening only on odd raise totals, and opened must equal the
            // click count. That holds if each click raises twice (totals 1 and 2, then 3 and 4).
            // It fails if each click raises once (totals 1, then 2).
            EventHandler handler = (s, e) => { if (++raised % 2 == 1) opened++; };
            TalsaniaMessageBox.OpenOptionsDialogEvent += handler;
            try
            {
                for (int i = 1; i <= 2; i++)
                {
                    // The Options... button is clicked first; the same tick then clicks OK, which
                    // ends ShowOkProxy.
                    ClickWhenShown("OK", box => Find<FlowLayoutPanel>(box).Controls.OfType<Button>().Single(b => b.Text == "Options...").PerformClick());
                    Assert.AreEqual(DialogResult.OK, TalsaniaMessageBox.ShowOkProxy("title", "caption", "message"));
                    Assert.AreEqual(i, opened);
                }
            }
            finally
            {
                // The event is static, so the handler is removed to keep it from counting in other
                // tests.
                TalsaniaMessageBox.OpenOptionsDialogEvent -= handler;
            }
        }
    }
}

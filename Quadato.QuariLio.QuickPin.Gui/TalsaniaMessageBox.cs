namespace Quadato.QuariLio.QuickPin.Gui
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Quadato.QuariLio.QuickPin.Gui.Resources;
    using Quadato.Utils.Core.Events;

    /// <summary>
    /// The add-in's message boxes: a title, a caption over the message and the buttons of each variant.
    /// Each returns the DialogResult of the clicked button.
    /// </summary>
    public static class TalsaniaMessageBox
    {
        /// <summary>
        /// Occurs when the user asks for the options from a message box (see <see cref="ShowOkProxy"/>).
        /// </summary>
        public static event EventHandler OpenOptionsDialogEvent;

        /// <summary>
        /// When true, a message box also closes through its title bar's close button, which gives
        /// DialogResult.Cancel; otherwise only its buttons close it.
        /// </summary>
        public static bool CloseDialogWhateverClickOccurs { get; set; }

        public static DialogResult ShowOk(string title, string caption, string message)
        {
            return ShowOk(null, title, caption, message);
        }

        public static DialogResult ShowOk(IWin32Window owner, string title, string caption, string message)
        {
            return show(owner, title, caption, message, null, createButton(StringDefinitions.MESSAGE_BOX_OK, DialogResult.OK));
        }

        /// <summary>
        /// Shows an OK box with an options button, for messages that the proxy settings may solve.
        /// </summary>
        public static DialogResult ShowOkProxy(string title, string caption, string message)
        {
            Button optionsButton = createButton(StringDefinitions.MESSAGE_BOX_OPTIONS, DialogResult.None);
            optionsButton.Click += (sender, e) =>
            {
                // The add-in's handler counts the raises and opens the options on odd counts only,
                // so a click raises the event twice: once to open them and once to close the pair.
                EventHandlingHelper.RaiseEvent(OpenOptionsDialogEvent, null, EventArgs.Empty);
                EventHandlingHelper.RaiseEvent(OpenOptionsDialogEvent, null, EventArgs.Empty);
            };
            return show(null, title, caption, message, null, createButton(StringDefinitions.MESSAGE_BOX_OK, DialogResult.OK), optionsButton);
        }

        public static DialogResult ShowYesNo(string title, string caption, string message)
        {
            return show(null, title, caption, message, null,
                createButton(StringDefinitions.MESSAGE_BOX_YES, DialogResult.Yes), createButton(StringDefinitions.MESSAGE_BOX_NO, DialogResult.No));
        }

        /// <summary>
        /// Shows a Yes/No box with the 'create project backup' check box above the buttons.
        /// </summary>
        /// <param name="checkBoxChecked">Whether the check box starts checked.</param>
        /// <param name="checkBoxCheckedOnClose">Whether the check box was checked when the box closed.</param>
        public static DialogResult ShowYesNo(string title, string caption, string message, bool checkBoxChecked, out bool checkBoxCheckedOnClose)
        {
            CheckBox checkBox = new CheckBox
            {
                Text = StringDefinitions.MESSAGE_BOX_CHECKBOX_CREATEPROJECTBACKUP,
                Checked = checkBoxChecked,
                Dock = DockStyle.Bottom,
                Padding = new Padding(12, 0, 0, 0),
            };
            DialogResult result = show(null, title, caption, message, checkBox,
                createButton(StringDefinitions.MESSAGE_BOX_YES, DialogResult.Yes), createButton(StringDefinitions.MESSAGE_BOX_NO, DialogResult.No));
            checkBoxCheckedOnClose = checkBox.Checked;
            return result;
        }

        /// <summary>
        /// Shows a Yes/No/Cancel box whose yes and no buttons carry the given texts.
        /// </summary>
        public static DialogResult ShowCustomYesNoCancel(string title, string caption, string message, string yesText, string noText)
        {
            return show(null, title, caption, message, null, createButton(yesText, DialogResult.Yes), createButton(noText, DialogResult.No),
                createButton(StringDefinitions.MESSAGE_BOX_CANCEL, DialogResult.Cancel));
        }

        private static Button createButton(string text, DialogResult dialogResult)
        {
            return new Button { Text = text, DialogResult = dialogResult, AutoSize = true, MinimumSize = new Size(80, 23) };
        }

        private static DialogResult show(IWin32Window owner, string title, string caption, string message, Control aboveButtons, params Button[] buttons)
        {
            using (Form form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ControlBox = CloseDialogWhateverClickOccurs;
                form.ClientSize = new Size(420, 170);

                FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
                for (int i = buttons.Length - 1; i >= 0; i--)
                {
                    buttonPanel.Controls.Add(buttons[i]);
                }

                // The last added control docks first: the caption on top, then the buttons, the
                // control above them, and the message in the rest.
                form.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(12, 8, 12, 8) });
                if (aboveButtons != null)
                {
                    form.Controls.Add(aboveButtons);
                }
                form.Controls.Add(buttonPanel);
                form.Controls.Add(new Label
                {
                    Text = caption,
                    Dock = DockStyle.Top,
                    Height = 36,
                    Padding = new Padding(12, 0, 12, 0),
                    TextAlign = ContentAlignment.MiddleLeft,
                    BackColor = Color.White,
                    Font = new Font(form.Font, FontStyle.Bold),
                });
                form.AcceptButton = buttons[0];
                return form.ShowDialog(owner);
            }
        }
    }
}

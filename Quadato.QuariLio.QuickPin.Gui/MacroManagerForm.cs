#region Using-Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EventHandlingHelper = Quadato.Utils.Core.Events.EventHandlingHelper;

using MacroManagerControlOwn = Quadato.QuariLio.QuickPin.Gui.MacroManagerControl.MacroManagerControl;

using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;
using Quadato.QuariLio.QuickPin.Gui.Resources;
using StringDefinitions = Quadato.QuariLio.QuickPin.Gui.Resources.StringDefinitions;
using Quadato.QuariLio.QuickPin.Gui.Api;

using SelectionEventArgs = Quadato.QuariLio.QuickPin.Gui.MacroManagerControl.SelectionEventArgs;

#endregion

namespace Quadato.QuariLio.QuickPin.Gui
{
    /// <summary>
    /// Provides a form in order to manage, insert and delete macros.
    /// </summary>
    public sealed partial class MacroManagerForm : Form, IMacroManagerView
    {
        #region Fields

        private event EventHandler<SelectionEventArgs> _eventCableConfigurationButtonClicked;
        private event EventHandler<SelectionEventArgs> _eventCableConfigurationSelectionChanged;
        private event EventHandler _insertMacroRequested;
        private event EventHandler _eventHelpRequestedEvent;
        private event EventHandler _loading;
        private event EventHandler<SelectionEventArgs> _eventRemoveMacroFromListRequested;

        /// <summary>
        /// Stays 0 until the first OnSizeChanged call sets it.
        /// </summary>
        private int _heightDifferenceBetweenControlAndForm = 0;

        /// <summary>
        /// Ensures the height difference is measured only once.
        /// </summary>
        private bool _firstInvocationOfSizeChanged = true;


        #endregion


        /// <summary>
        /// Initializes a new instance of the MacroManagerForm.
        /// </summary>
        public MacroManagerForm()
        {
            InitializeComponent();
            initializeResources();

            // Sets the size of the controls on the dialog.
            this.OnSizeChanged(EventArgs.Empty);

            // The form itself never scrolls sideways. The macro manager control is always sized to
            // the client width instead.
            HScroll = false;

            // The forwarding handlers pass this form as sender, so view listeners see the view
            // rather than the inner control.
            _macroManagerControl.RemoveFromListRequested += new EventHandler<SelectionEventArgs>(_macroManagerControl_RemoveFromListRequested);
            _macroManagerControl.RowButtonClicked += new EventHandler<SelectionEventArgs>(_macroManagerControl_RowButtonClicked);
            _macroManagerControl.SelectionChanged += new EventHandler<SelectionEventArgs>(_macroManagerControl_SelectionChanged);
            _macroManagerControl.RowsExpandedOrCollapsed += new EventHandler(_macroManagerControl_RowsExpandedOrCollapsed);
        }

        /// <summary>
        /// Initializes the UI resources of the MacroManagerForm.
        /// </summary>
        private void initializeResources()
        {
            // Without an initialized resource manager the designer texts ("OK", "Insert", ...)
            // remain in place.
            if (!Utils.Resources.ResourceManager.Initialized) return;

            this.Text = StringDefinitions.MACROMANAGER_WINDOW_TEXT;
            _buttonOK.Text = StringDefinitions.MACROMANAGER_BUTTON_OK;
            _buttonInsert.Text = StringDefinitions.MACROMANAGER_BUTTON_INSERT;
            _labelMacroManager.Text = StringDefinitions.MACROMANAGER_WINDOW_TEXT;
        }


        #region IMacroManagerView Members

        #region Events

        /// <summary>
        /// Triggered, when a button of a cable configuration was clicked.
        /// </summary>
        public event EventHandler<SelectionEventArgs> CableConfigurationButtonClicked
        {
            add { _eventCableConfigurationButtonClicked += value; }
            remove { _eventCableConfigurationButtonClicked -= value; }
        }

        /// <summary>
        /// Triggered, when the visual style of a button configuration was changed.
        /// </summary>
        public event EventHandler<SelectionEventArgs> CableConfigurationSelectionChanged
        {
            add { _eventCableConfigurationSelectionChanged += value; }
            remove { _eventCableConfigurationSelectionChanged -= value; }
        }

        /// <summary>
        /// Triggered when insert macro is requested.
        /// </summary>
        public event EventHandler InsertMacroRequested
        {
            add { _insertMacroRequested += value; }
            remove { _insertMacroRequested -= value; }
        }

        /// <summary>
        /// Triggered when the MacroManagerForm requests help.
        /// </summary>
        public event EventHandler HelpRequestedEvent
        {
            add { _eventHelpRequestedEvent += value; }
            remove { _eventHelpRequestedEvent -= value; }
        }

        /// <summary>
        /// Triggered when the dialog is loading.
        /// </summary>
        public event EventHandler Loading
        {
            add { _loading += value; }
            remove { _loading -= value; }
        }

        /// <summary>
        /// Triggered when macro form requests a remove macro from list.
        /// </summary>
        public event EventHandler<SelectionEventArgs> RemoveMacroFromListRequested
        {
            add { _eventRemoveMacroFromListRequested += value; }
            remove { _eventRemoveMacroFromListRequested -= value; }
        }

        #endregion


        /// <summary>
        /// Gets or sets all available cable configurations.
        /// </summary>
        public List<CableConfiguration> CableConfigurations
        {
            // The list is handed straight to the control. The form keeps no copy of its own.
            set { _macroManagerControl.CableConfigurations = value; }
            get { return _macroManagerControl.CableConfigurations; }
        }

        /// <summary>
        /// Gets the selected macro identifiers of the macro manager.
        /// Cable configuration header rows will not be considered.
        /// </summary>
        public int[] SelectedMacrosIdencies
        {
            get { return _macroManagerControl.SelectedIndicies; }
        }

        /// <summary>
        /// Gets a value indicating whether the selected rows contains a cable configuration row.
        /// </summary>
        public bool SelectedRowsContainGroupRow
        {
            get { return _macroManagerControl.SelectedRowsContainGroupRow; }
        }

        /// <summary>
        /// Clears the selection within the macro manager.
        /// </summary>
        public void ClearSelection()
        {
            // Callers such as the presenter can reset the selection, for example after removing
            // rows.
            _macroManagerControl.ClearSelection();
        }

        /// <summary>
        /// Gets displayed to the user, that the specified macro file does not exist.
        /// </summary>
        /// <param name="macroFilePath">The nonexistent macro file.</param>
        /// <exception cref="ArgumentException">If the specified macro path is null or an empty string.</exception>
        public void InformThatMacroFileDoesntExist(string macroFilePath)
        {
            // Validation happens before any message box is shown, so an empty path never produces
            // a dialog.
            if (string.IsNullOrEmpty(macroFilePath)) throw new ArgumentException("null or empty", "macroFilePath");

            // The path is substituted into the localized message text. The warning string serves
            // as both title and caption.
            TalsaniaMessageBox.ShowOk(this, StringDefinitions.MACROMANAGER_WARNING, StringDefinitions.MACROMANAGER_WARNING,
            string.Format(StringDefinitions.MACROMANAGER_MESSAGE_MACROFILEDOESNTEXIST, macroFilePath));
        }

        /// <summary>
        /// Gets displayed to the user, that the specified macro file is invalid.
        /// </summary>
        /// <param name="macroFilePath">The invalid macro file.</param>
        /// <exception cref="ArgumentException">If the specified macro path is null or an empty string.</exception>
        public void InformThatMacroFileIsInvalid(string macroFilePath)
        {
            // Same precondition as for the missing-file message.
            if (string.IsNullOrEmpty(macroFilePath)) throw new ArgumentException("null or empty", "macroFilePath");

            TalsaniaMessageBox.ShowOk(this, StringDefinitions.MACROMANAGER_WARNING, StringDefinitions.MACROMANAGER_WARNING,
            string.Format(StringDefinitions.MACROMANAGER_MESSAGE_MACROFILEISINVALID, macroFilePath));
        }

        /// <summary>
        /// Gets displayed to the user, that the P8 project page must be opened in order to insert a macro.
        /// </summary>
        public void InformThatP8ProjectPageMustBeOpened()
        {
            // Shown when an insert is requested while no project page is open. It takes no path,
            // so there is no precondition.
            TalsaniaMessageBox.ShowOk(this, StringDefinitions.MACROMANAGER_INFO, StringDefinitions.MACROMANAGER_INFO, StringDefinitions.MACROMANAGER_MESSAGE_P8PROJECTPAGEMUSTBEOPENED);
        }

        /// <summary>
        /// Enables or disables the insert macro button.
        /// </summary>
        /// <param name="enabled">The state of the button.</param>
        public void SetInsertMacroButtonEnabled(bool enabled)
        {
            // The designer starts the button disabled. It stays that way until the presenter
            // enables it.
            _buttonInsert.Enabled = enabled;
        }

        /// <summary>
        /// Updates the size of the macro manager control to the size of the form minus the height difference between the macro managaer contorl and the form.
        /// </summary>
        public void UpdateMacroManagerControlSize()
        {
            // Reuses the resize logic, so the control is re-laid out at the current client size
            // without the form changing size.
            OnSizeChanged(EventArgs.Empty);
        }

        #endregion


        #region IWindow Members

        /// <summary>
        /// Triggered when the form was closed.
        /// </summary>
        event EventHandler IMacroManagerView.Closed
        {
            // Maps the interface onto the older Form Closed/Closing events rather than
            // FormClosed/FormClosing.
            add { Closed += value; }
            remove { Closed -= value; }
        }

        /// <summary>
        /// Triggered when the form is closing.
        /// </summary>
        event CancelEventHandler IMacroManagerView.Closing
        {
            add { Closing += value; }
            remove { Closing -= value; }
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        void IMacroManagerView.Close()
        {
            Close();
        }

        /// <summary>
        /// Executes the given delegate on the thread that owns this macro form's underlying window handle.
        /// </summary>
        /// <param name="d">A delegate to a method that takes parameters of the same number and type that are contained in the args parameter.</param>
        /// <returns>An Object that contains the return value from the delegate being invoked, or null if the delegate has no return value.</returns>
        object IMacroManagerView.Invoke(Delegate d)
        {
            // Blocks the calling thread until the delegate has run on the UI thread. It fails if
            // the window handle has not been created yet.
            return Invoke(d);
        }

        #endregion


        #region Overriden

        /// <summary>
        /// Raises the Closed event.
        /// Sends the stop animation call to the macro manager control before Closed is raised.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Animation is stopped before Closed listeners run, so they see a control that is no
            // longer animating.
            _macroManagerControl.StopAnimate();
            base.OnClosed(e);
        }

        /// <summary>
        /// Raised before the form is shown at the first time.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Raises the view's Loading event so the presenter can fill the dialog before it is
            // first shown.
            EventHandlingHelper.RaiseEvent(_loading, this, EventArgs.Empty);
        }

        /// <summary>
        /// Resizes the macro manager control to fit the Form.
        /// The height difference will be considered.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (_firstInvocationOfSizeChanged)
            {
                // Captured once, from the layout present on the first call, and kept for every
                // later resize. With the designer sizes this is 359 - 267 = 92 pixels left below
                // the control for the buttons. If the first call came after the user resized the
                // form, the strip would keep that wrong height for good.
                _heightDifferenceBetweenControlAndForm = ClientSize.Height - _macroManagerControl.Height;
                _firstInvocationOfSizeChanged = false;
            }

            // The column width is derived from the client width only, so it has to be recomputed
            // on every resize, not just at startup.
            _macroManagerControl.SetConfigurationsColumnWidth(ClientSize.Width);
            // The control fills the full client width and all of the height above the fixed bottom
            // strip. For example, a client height of 500 gives a control height of 500 - 92 = 408.
            _macroManagerControl.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height - _heightDifferenceBetweenControlAndForm);

            // Invalidate the part in the bottom of the form where the macro manager control does not cover.
            // The area starts at the bottom of the macro manager control and has the height difference between form and control.
            Invalidate(new Rectangle(0, _macroManagerControl.Bottom, Width, _heightDifferenceBetweenControlAndForm));
        }

        #endregion


        #region Events

        /// <summary>
        /// Handles the click event of the insert button (“Insert”).
        /// </summary>
        /// <param name="sender">The the instance containing the event data.</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        private void _buttonInsert_Click(object sender, EventArgs e)
        {
            // The insert itself is left to the listener. The form only reports the request.
            EventHandlingHelper.RaiseEvent(_insertMacroRequested, this, EventArgs.Empty);
        }

        /// <summary>
        /// Triggered when a macro was removed from the list.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _macroManagerControl_RemoveFromListRequested(object sender, SelectionEventArgs e)
        {
            EventHandlingHelper.RaiseEvent(_eventRemoveMacroFromListRequested, this, e);

            // Recomputed after the handlers have run, so the column width reflects the list as
            // they left it.
            _macroManagerControl.SetConfigurationsColumnWidth(ClientSize.Width);
        }

        /// <summary>
        /// Triggered when the macro manager control raises that a button of a row was clicked.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _macroManagerControl_RowButtonClicked(object sender, SelectionEventArgs e)
        {
            EventHandlingHelper.RaiseEvent(_eventCableConfigurationButtonClicked, this, e);
        }

        /// <summary>
        /// Triggered when the macro manager control raises that rows were expanded or collapsed.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _macroManagerControl_RowsExpandedOrCollapsed(object sender, EventArgs e)
        {
            // Expanding or collapsing rows changes what is shown, so the column width is fitted
            // again to the current client width.
            _macroManagerControl.SetConfigurationsColumnWidth(ClientSize.Width);
        }

        /// <summary>
        /// Triggered when the macro manager control raises that the visual style of a button configuration was changed.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _macroManagerControl_SelectionChanged(object sender, SelectionEventArgs e)
        {
            EventHandlingHelper.RaiseEvent(_eventCableConfigurationSelectionChanged, this, e);
        }

        /// <summary>
        /// Triggered when the help of the macro manager is requested.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="hlpevent">The event arguments.</param>
        private void MacroManagerForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EventHandlingHelper.RaiseEvent(_eventHelpRequestedEvent, this, hlpevent);
        }

        /// <summary>
        /// Triggered when the user clicks on the question mark within the form.
        /// </summary>
        /// <param name="sender">The sender object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void MacroManagerForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The title bar help button and F1 (HelpRequested) raise the same event with different
            // argument types. Listeners must not rely on the concrete EventArgs type.
            EventHandlingHelper.RaiseEvent(_eventHelpRequestedEvent, this, e);
            // Cancelling stops Windows Forms from entering its context help mode (the question
            // mark cursor). The click then only raises the help request.
            e.Cancel = true;
        }

        #endregion
    }
}

/*
 * Provides a Windows Forms options dialog for the macro save folder, the taskbar notification
 * flag, proxy settings, the marking generation mode and the marking separator, all exposed through
 * IOptionsView properties. User actions leave the form as events: the browse button raises
 * BrowseMacroSaveFolder, the proxy check box raises ProxyRequiredChanged, and OK raises
 * ApplyConfigDataSaving before closing. Values set before EnableTextChange(true) leave OK
 * disabled, while later edits enable it through one shared change handler. Folder choice goes
 * through BrowseProjectFileToOpen, which shows the folder dialog rooted at the desktop and hands
 * back the text "empty" when nothing was chosen. Control texts come from StringDefinitions when
 * the resource manager is initialized.
 */
namespace Quadato.QuariLio.QuickPin.Gui
{
    #region Usings
    using System;
    using System.Windows.Forms;
    using System.Reflection;

    using Quadato.QuariLio.QuickPin.Gui.Api;
    using Quadato.QuariLio.QuickPin.Domain;
    using Quadato.QuariLio.QuickPin.Gui.Resources;
    using Quadato.Utils.Resources;
    using Quadato.Utils.Core.Events;
    using Quadato.QuariLio.QuickPin.Infrastructure;
    using System.ComponentModel;
    #endregion

    /// <summary>
    /// Each view property maps straight onto a control, so reading it returns the control's current
    /// state rather than a stored copy. The only exception is MarkingSeparator, which also keeps
    /// the last value it was given.
    /// </summary>
    public class OptionsForm : Form, IOptionsView
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public OptionsForm()
        {
            // The controls are created here, so this call must come before anything that sets
            // their text or items.
            this.InitializeComponent();

            // Localization runs once, in the constructor. A form created before resources are
            // initialized keeps its designer texts and its empty mode list for its whole lifetime.
            this.initializeResources();
        }

        /// <summary>
        /// Replaces the designer texts with StringDefinitions values and fills the generation-mode
        /// list. AddRange appends, so running this a second time would list both modes twice.
        /// </summary>
        private void initializeResources()
        {
            // If resources are not ready, the designer's English texts stay, the generation-mode
            // list stays empty and the OK button keeps its designer state.
            if (ResourceManager.Initialized == false)
            {
                return;
            }

            this._macroSaveLocationLabel.Text = StringDefinitions.OPTIONFORM_MACRO_DOWNLOAD_LOCALIZATION_LABEL;
            this.taskBarCheckBox.Text = StringDefinitions.OPTIONFORM_MACRO_TASKBAR_NOTIFICATION_LABEL;
            this._saveChangesButton.Text = StringDefinitions.MESSAGE_BOX_OK;
            this._cancelButton.Text = StringDefinitions.MESSAGE_BOX_CANCEL;

            this._groupBoxGeneral.Text = StringDefinitions.OPTIONFORM_GROUPBOX_GENERAL_TEXT;
            this._groupBoxProxy.Text = StringDefinitions.OPTIONFORM_GROUPBOX_PROXY_TEXT;
            this._groupBoxMarking.Text = StringDefinitions.OPTIONFORM_GROUPBOX_MARKING_TEXT;

            this._checkBoxRequiredProxy.Text = StringDefinitions.OPTIONFORM_CHECKBOX_PROXYREQUIRED_TEXT;
            this._labelProxy.Text = StringDefinitions.OPTIONFORM_LABEL_PROXY;
            this._labelPort.Text = StringDefinitions.OPTIONFORM_LABEL_PORT;
            this._labelUser.Text = StringDefinitions.OPTIONFORM_LABEL_USER;
            this._labelPassword.Text = StringDefinitions.OPTIONFORM_LABEL_PASSWORD;

            this._labelMarkingGenerationMode.Text = StringDefinitions.OPTIONS_FORM_LABEL_MARKINGGENERATIONMODE;

            this._labelMarkingSeparator.Text = StringDefinitions.OPTIONS_FORM_MARKING_SEPARATOR;
            // The list holds the localized texts, and the MarkingGenerationMode property maps back
            // by comparing against these same strings, so both places must use the same
            // definitions.
            this._comboBoxMarkingGenerationMode.Items.AddRange(new object[] 
                                                                  { (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_FIRSTDEVICEINCONNECTION,
                                                                    (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_ALLDEVICESINCONNECTION
                });

            
            // The caption comes last, after the group boxes and labels, and also replaces the
            // designer's placeholder text "OptionsForm".
            this.Text = StringDefinitions.OPTIONS_FORM_CAPTION;

            // OK starts disabled; the change handlers turn it on once the user edits something.
            this._saveChangesButton.Enabled = false;

        }

        private void _checkBoxRequiredProxy_CheckedChanged(object sender, EventArgs e)
        {
            // The presenter is told first so it can enable or disable the proxy fields. OK is
            // enabled even when _enableTextChange is false.
            EventHandlingHelper.RaiseEvent(this.ProxyRequiredChanged, this, EventArgs.Empty);
            this._saveChangesButton.Enabled = true;
        }

        /// <summary>
        /// This handler only raises BrowseMacroSaveFolder. Opening the folder dialog is left to the
        /// event's subscriber, for example through BrowseProjectFileToOpen.
        /// </summary>
        private void ChooseMacroLocalizationButton_Click(object sender, System.EventArgs e)
        {
            EventHandlingHelper.RaiseEvent(this.BrowseMacroSaveFolder, this, new EventArgs());
        }

        /// <summary>
        /// Cancel is set before Close, so a ShowDialog caller sees Cancel. No event is raised, so
        /// no settings are applied.
        /// </summary>
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Runs after the path box passes validation when focus leaves it. The message is fixed
        /// English text, not taken from StringDefinitions. Clear removes every error the provider
        /// shows, not only the one on this box.
        /// </summary>
        private void MacroLocalizationTextBox_Validated(object sender, System.EventArgs e)
        {
            var invalid = this.macroLocalizationIsInvalid();
            
            if (invalid == true)
                this._invalidPathErrorProvider.SetError(this._macroLocalizationTextBox,
                                                        "This field must contain valid path");
            else
                this._invalidPathErrorProvider.Clear();
        }

        /// <summary>
        /// Only an empty string counts as invalid. Any non-empty text passes, even one that names
        /// no existing folder.
        /// </summary>
        bool macroLocalizationIsInvalid()
        {
            
            if (_macroLocalizationTextBox.Text == string.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// Raised only from the browse button click.
        /// </summary>
        public event EventHandler BrowseMacroSaveFolder;

        /// <summary>
        /// Raised only by the OK click, just before the form closes.
        /// </summary>
        public event EventHandler ApplyConfigDataSaving;

        /// <summary>
        /// Raised whenever the proxy check box changes state, including changes made through the
        /// ProxyRequired setter.
        /// </summary>
        public event EventHandler ProxyRequiredChanged;
       
        #region IOptionsView

        /// <summary>
        /// The chosen folder comes back through the out parameter. The text "empty" means the
        /// dialog was not confirmed, and the caller has to check for it.
        /// </summary>
        public void BrowseProjectFileToOpen(out string projectFilePath)
        {
            string newPath = getNetworkFolders(_folderBrowserDialog);
            string emptyString = "empty";

            // The out value is assigned before the check, so the caller receives either the chosen
            // path or the "empty" marker.
            projectFilePath = newPath;

            // On "empty" the text box and the OK button are left as they were.
            if (projectFilePath == emptyString)
                return;
            
            // Choosing the folder already shown counts as no change and disables OK.
            if (newPath != this._macroLocalizationTextBox.Text)
            {
                // Setting the text also fires TextChanged. The shared handler enables OK only
                // after EnableTextChange(true), but the next line enables it either way.
                this._macroLocalizationTextBox.Text = newPath;
                this._saveChangesButton.Enabled = true;
            }
            
           
            else
            {
                this._saveChangesButton.Enabled = false;
            }
        }
        
        /// <summary>
        /// The path box is read-only in the designer, so its text changes only through this setter
        /// or the browse flow.
        /// </summary>
        public string MacroLocalizationText
        {
            get { return this._macroLocalizationTextBox.Text; }
            set { this._macroLocalizationTextBox.Text = value; }
        }

        public bool TaskBarCheckBox
        {
            get { return this.taskBarCheckBox.Checked; }
            set { this.taskBarCheckBox.Checked = value; }
        }

        /// <summary>
        /// When value is true, shows msg beside the path box and returns true. Otherwise it clears
        /// every error on the provider and returns false, so the result always equals value.
        /// </summary>
        public bool InvalidPathErrorProvider(bool value, string msg)
        {
            if (value == true)
            {
                this._invalidPathErrorProvider.SetError(this._macroLocalizationTextBox,msg);
                return true;
            }
            else
            {
                this._invalidPathErrorProvider.Clear();
                return false;
            }
        }

           /// <summary>
           /// The selection is read by its localized text. No selection, or any text matching neither
           /// known entry, is read as None.
           /// </summary>
           public MarkingGenerationMode MarkingGenerationMode 
        { 
            get 
            {
                if (Convert.ToString(this._comboBoxMarkingGenerationMode.SelectedItem) == (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_FIRSTDEVICEINCONNECTION)
                    return MarkingGenerationMode.OnlyFirst;
                if (Convert.ToString(this._comboBoxMarkingGenerationMode.SelectedItem) == (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_ALLDEVICESINCONNECTION)
                    return MarkingGenerationMode.AllSeparated;
                
                return MarkingGenerationMode.None;
            } 
            set
            {
                // Values other than the two listed leave the current selection unchanged.
                switch (value)
                {
                    case MarkingGenerationMode.OnlyFirst: 
                        // Assigning SelectedItem fires SelectedIndexChanged into the shared change
                        // handler. If initializeResources returned early, the list is empty,
                        // nothing gets selected and the getter keeps returning None.
                        this._comboBoxMarkingGenerationMode.SelectedItem = (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_FIRSTDEVICEINCONNECTION; 
                        break;

                    case MarkingGenerationMode.AllSeparated:
                        this._comboBoxMarkingGenerationMode.SelectedItem = (String)StringDefinitions.OPTIONFORM_GENERATIONMODE_ALLDEVICESINCONNECTION;
                        break;
                   }
                }
        }

        /// <summary>
        /// Returns the plain text of the password box. The password character masks only the
        /// display.
        /// </summary>
        public string ProxyPassword 
        { 
            get { return this._textBoxProxyPassword.Text; } 
            set { this._textBoxProxyPassword.Text = value; }
        }

        public int ProxyPort 
        { 
            // The decimal is cast to int. The designer range of 0 to 65535 and the default of zero
            // decimal places keep this a whole number that fits in an int.
            get { return (int)this._numericUpDownProxyPort.Value; }
            // The control accepts 0 to 65535; setting a value outside that range throws.
            set { this._numericUpDownProxyPort.Value = value; }
        }

        /// <summary>
        /// Assigning a different value fires CheckedChanged. That raises ProxyRequiredChanged and
        /// enables OK even while EnableTextChange is off.
        /// </summary>
        public bool ProxyRequired 
        { 
            get {return this._checkBoxRequiredProxy.Checked; }
            set {this._checkBoxRequiredProxy.Checked = value; }
        }

        public string Proxy 
        { 
            get { return this._textBoxProxy.Text; }
            set { this._textBoxProxy.Text = value; }
        }

        public string ProxyUser 
        { 
            get { return this._textBoxProxyUser.Text;}
            set { this._textBoxProxyUser.Text = value; }
        }

        public char MarkingSeparator 
        { 
            // Char.Parse needs exactly one character. The box is limited to one; an emptied box
            // reads as the separator the form was given.
            get { return this._textBoxSeparator.Text.Length == 0 ? this._markingSeparator : Char.Parse(this._textBoxSeparator.Text); }
            // The field is stored together with the text, so it holds the fallback that the getter
            // returns if the box is later emptied.
            set { this._markingSeparator = value; this._textBoxSeparator.Text = value.ToString(); }
        }

        public void EnableTextChange(bool enabled)
        {
            // This gates the shared change handler, so the presenter can load values without
            // enabling OK and then switch it on.
            this._enableTextChange = enabled;
        }

        /// <summary>
        /// These four setters only toggle Enabled. A disabled field keeps its value, and the
        /// matching property still returns it.
        /// </summary>
        public void SetProxyPasswordTextBoxEnabled(bool enabled)
        {
            this._textBoxProxyPassword.Enabled = enabled;
        }

        public void SetProxyPortTextBoxEnabled(bool enabled)
        {
            this._numericUpDownProxyPort.Enabled = enabled;
        }

        public void SetProxyTextBoxEnabled(bool enabled)
        {
            this._textBoxProxy.Enabled = enabled;
        }

        public void SetProxyUserTextBoxEnabled(bool enabled)
        {
            this._textBoxProxyUser.Enabled = enabled;
        }
        #endregion

        /// <summary>
        /// Shows the folder dialog and returns the selected path, or "empty" for any result other
        /// than OK with a path.
        /// </summary>
        private string getNetworkFolders(FolderBrowserDialog oFolderBrowserDialog)
        {
            Type type = oFolderBrowserDialog.GetType();

            // The private field rootFolder is set through reflection before the dialog opens.
            // GetField returns null if the field is not found, and SetValue would then throw.
            FieldInfo f = type.GetField("rootFolder", BindingFlags.NonPublic |
                           BindingFlags.Instance);

            // The same dialog instance is reused on every call, so SelectedPath still holds the
            // previous choice when the dialog opens again.
            f.SetValue(oFolderBrowserDialog, Environment.SpecialFolder.Desktop);

            // ShowDialog is called without an owner window.
            DialogResult _result = oFolderBrowserDialog.ShowDialog();

            // You can directly check your dialog box result 
            if (_result == DialogResult.OK)
            {
                // On OK an empty SelectedPath is returned as it is, not as "empty". The caller
                // then compares it with the current path text like any other path.
                if (oFolderBrowserDialog.SelectedPath != null)
                    return oFolderBrowserDialog.SelectedPath;
            }

            // Cancel, No and every other result all give the same "empty" marker.
            if (_result == DialogResult.Cancel || _result == DialogResult.No)
                return "empty";
            
           
            return "empty";
        }
        


        #region event handlers

        /// <summary>
        /// occurs when the user presses F1 while the control has focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void OptionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 runs the same help action as the caption help button, through the form's own
            // _p8Service.
            this._p8Service.ExecuteAction(P8ActionIds.ShowQuickPinHelp);

        }

        private void OptionsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Cancelling the event stops the form from entering its built-in context-help mode
            // after showing help.
            this._p8Service.ExecuteAction(P8ActionIds.ShowQuickPinHelp);
            e.Cancel = true;
        }

        private void _macroLocalizationTextBox_TextChanged(object sender, EventArgs e)
        {
            // Many controls share this handler: the path, the taskbar check box, the proxy fields,
            // the combo box and the separator. Edits count only after EnableTextChange(true).
            if (_enableTextChange) this._saveChangesButton.Enabled = true;
        }

        private void _saveChangesButton_Click(object sender, EventArgs e)
        {
            // The presenter is asked to apply the settings before the form closes. No DialogResult
            // is set here.
            EventHandlingHelper.RaiseEvent(this.ApplyConfigDataSaving, this, new EventArgs());
            // No DialogResult is set, so a modal form closed here reports Cancel to its ShowDialog
            // caller. Saving is signalled only through ApplyConfigDataSaving.
            this.Close();
        }
        #endregion

        #region designer generated code

        /// <summary>
        /// This is the dialog that the browse code shows. The designer-created
        /// _folderBrowserDialog1 is not used by it.
        /// </summary>
        private readonly FolderBrowserDialog _folderBrowserDialog = new FolderBrowserDialog();
        
        /// <summary>
        /// Created together with the form and used only by the two help handlers.
        /// </summary>
        private P8Service _p8Service = new P8Service();

        /// <summary>
        /// This stays false until the presenter calls EnableTextChange, so values set while loading
        /// do not enable OK.
        /// </summary>
        private bool _enableTextChange = false;

        /// <summary>
        /// The separator last given to the form, read back while the separator box is empty.
        /// </summary>
        private char _markingSeparator;

        private System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog1;
        private System.Windows.Forms.Label _macroSaveLocationLabel;
        private System.Windows.Forms.TextBox _macroLocalizationTextBox;
        private System.Windows.Forms.Button _chooseMacroLocalizationButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.CheckBox taskBarCheckBox;
        /// <summary>
        /// The error provider is created with components as its container, so disposing components
        /// releases it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider _invalidPathErrorProvider;
        private System.Windows.Forms.GroupBox _groupBoxGeneral;
        private System.Windows.Forms.GroupBox _groupBoxProxy;
        private System.Windows.Forms.CheckBox _checkBoxRequiredProxy;
        private System.Windows.Forms.NumericUpDown _numericUpDownProxyPort;
        private System.Windows.Forms.Label _labelPort;
        private System.Windows.Forms.Label _labelPassword;
        private System.Windows.Forms.Label _labelUser;
        private System.Windows.Forms.Label _labelProxy;
        private System.Windows.Forms.TextBox _textBoxProxyPassword;
        private System.Windows.Forms.TextBox _textBoxProxyUser;
        private System.Windows.Forms.TextBox _textBoxProxy;
        private System.Windows.Forms.GroupBox _groupBoxMarking;
        private System.Windows.Forms.Label _labelMarkingGenerationMode;
        private System.Windows.Forms.ComboBox _comboBoxMarkingGenerationMode;
        private System.Windows.Forms.Label _labelMarkingSeparator;
        private System.Windows.Forms.TextBox _textBoxSeparator;
        private System.Windows.Forms.Button _saveChangesButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// With disposing true, components, which owns the error provider, is disposed before
        /// base.Dispose releases the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the three group boxes and two buttons with English designer texts. Every edit
        /// control except the proxy check box is wired to the shared change handler, and the path
        /// box also gets the Validated handler. The separator box is limited to one character, and
        /// the port control allows 0 to 65535. The caption help button appears because HelpButton
        /// is true and both the maximize and minimize boxes are off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this._folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this._macroSaveLocationLabel = new System.Windows.Forms.Label();
            this._macroLocalizationTextBox = new System.Windows.Forms.TextBox();
            this._chooseMacroLocalizationButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.taskBarCheckBox = new System.Windows.Forms.CheckBox();
            this._invalidPathErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._saveChangesButton = new System.Windows.Forms.Button();
            this._groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this._groupBoxProxy = new System.Windows.Forms.GroupBox();
            this._numericUpDownProxyPort = new System.Windows.Forms.NumericUpDown();
            this._labelPort = new System.Windows.Forms.Label();
            this._labelPassword = new System.Windows.Forms.Label();
            this._labelUser = new System.Windows.Forms.Label();
            this._labelProxy = new System.Windows.Forms.Label();
            this._textBoxProxyPassword = new System.Windows.Forms.TextBox();
            this._textBoxProxyUser = new System.Windows.Forms.TextBox();
            this._textBoxProxy = new System.Windows.Forms.TextBox();
            this._checkBoxRequiredProxy = new System.Windows.Forms.CheckBox();
            this._comboBoxMarkingGenerationMode = new System.Windows.Forms.ComboBox();
            this._labelMarkingGenerationMode = new System.Windows.Forms.Label();
            this._groupBoxMarking = new System.Windows.Forms.GroupBox();
            this._textBoxSeparator = new System.Windows.Forms.TextBox();
            this._labelMarkingSeparator = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._invalidPathErrorProvider)).BeginInit();
            this._groupBoxGeneral.SuspendLayout();
            this._groupBoxProxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownProxyPort)).BeginInit();
            this._groupBoxMarking.SuspendLayout();
            this.SuspendLayout();
            // 
            // _macroSaveLocationLabel
            // 
            this._macroSaveLocationLabel.AutoSize = true;
            this._macroSaveLocationLabel.Location = new System.Drawing.Point(6, 16);
            this._macroSaveLocationLabel.Name = "_macroSaveLocationLabel";
            this._macroSaveLocationLabel.Size = new System.Drawing.Size(178, 13);
            this._macroSaveLocationLabel.TabIndex = 0;
            this._macroSaveLocationLabel.Text = "save downloaded macro localization";
            // 
            // _macroLocalizationTextBox
            // 
            this._macroLocalizationTextBox.Location = new System.Drawing.Point(9, 32);
            this._macroLocalizationTextBox.Name = "_macroLocalizationTextBox";
            this._macroLocalizationTextBox.ReadOnly = true;
            this._macroLocalizationTextBox.Size = new System.Drawing.Size(404, 20);
            this._macroLocalizationTextBox.TabIndex = 1;
            this._macroLocalizationTextBox.TextChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            this._macroLocalizationTextBox.Validated += new System.EventHandler(this.MacroLocalizationTextBox_Validated);
            // 
            // _chooseMacroLocalizationButton
            // 
            this._chooseMacroLocalizationButton.Location = new System.Drawing.Point(419, 31);
            this._chooseMacroLocalizationButton.Name = "_chooseMacroLocalizationButton";
            this._chooseMacroLocalizationButton.Size = new System.Drawing.Size(30, 20);
            this._chooseMacroLocalizationButton.TabIndex = 2;
            this._chooseMacroLocalizationButton.Text = "...";
            this._chooseMacroLocalizationButton.UseVisualStyleBackColor = true;
            this._chooseMacroLocalizationButton.Click += new System.EventHandler(this.ChooseMacroLocalizationButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(405, 303);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(69, 23);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // taskBarCheckBox
            // 
            this.taskBarCheckBox.AutoSize = true;
            this.taskBarCheckBox.Location = new System.Drawing.Point(9, 58);
            this.taskBarCheckBox.Name = "taskBarCheckBox";
            this.taskBarCheckBox.Size = new System.Drawing.Size(323, 17);
            this.taskBarCheckBox.TabIndex = 3;
            this.taskBarCheckBox.Text = "Enable\\Disable Taskbar notification about downloaded macros";
            this.taskBarCheckBox.UseVisualStyleBackColor = true;
            this.taskBarCheckBox.CheckedChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _invalidPathErrorProvider
            // 
            this._invalidPathErrorProvider.ContainerControl = this;
            // 
            // _saveChangesButton
            // 
            this._saveChangesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._saveChangesButton.Location = new System.Drawing.Point(330, 303);
            this._saveChangesButton.Name = "_saveChangesButton";
            this._saveChangesButton.Size = new System.Drawing.Size(69, 23);
            this._saveChangesButton.TabIndex = 3;
            this._saveChangesButton.Text = "Ok";
            this._saveChangesButton.UseVisualStyleBackColor = true;
            this._saveChangesButton.Click += new System.EventHandler(this._saveChangesButton_Click);
            // 
            // _groupBoxGeneral
            // 
            this._groupBoxGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxGeneral.Controls.Add(this.taskBarCheckBox);
            this._groupBoxGeneral.Controls.Add(this._macroSaveLocationLabel);
            this._groupBoxGeneral.Controls.Add(this._macroLocalizationTextBox);
            this._groupBoxGeneral.Controls.Add(this._chooseMacroLocalizationButton);
            this._groupBoxGeneral.Location = new System.Drawing.Point(12, 12);
            this._groupBoxGeneral.Name = "_groupBoxGeneral";
            this._groupBoxGeneral.Size = new System.Drawing.Size(462, 86);
            this._groupBoxGeneral.TabIndex = 0;
            this._groupBoxGeneral.TabStop = false;
            this._groupBoxGeneral.Text = "General";
            // 
            // _groupBoxProxy
            // 
            this._groupBoxProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxProxy.Controls.Add(this._numericUpDownProxyPort);
            this._groupBoxProxy.Controls.Add(this._labelPort);
            this._groupBoxProxy.Controls.Add(this._labelPassword);
            this._groupBoxProxy.Controls.Add(this._labelUser);
            this._groupBoxProxy.Controls.Add(this._labelProxy);
            this._groupBoxProxy.Controls.Add(this._textBoxProxyPassword);
            this._groupBoxProxy.Controls.Add(this._textBoxProxyUser);
            this._groupBoxProxy.Controls.Add(this._textBoxProxy);
            this._groupBoxProxy.Controls.Add(this._checkBoxRequiredProxy);
            this._groupBoxProxy.Location = new System.Drawing.Point(12, 104);
            this._groupBoxProxy.Name = "_groupBoxProxy";
            this._groupBoxProxy.Size = new System.Drawing.Size(462, 104);
            this._groupBoxProxy.TabIndex = 1;
            this._groupBoxProxy.TabStop = false;
            this._groupBoxProxy.Text = "Proxy";
            // 
            // _numericUpDownProxyPort
            // 
            this._numericUpDownProxyPort.Location = new System.Drawing.Point(300, 42);
            this._numericUpDownProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._numericUpDownProxyPort.Name = "_numericUpDownProxyPort";
            this._numericUpDownProxyPort.Size = new System.Drawing.Size(100, 20);
            this._numericUpDownProxyPort.TabIndex = 4;
            this._numericUpDownProxyPort.ValueChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _labelPort
            // 
            this._labelPort.AutoSize = true;
            this._labelPort.Location = new System.Drawing.Point(225, 45);
            this._labelPort.Name = "_labelPort";
            this._labelPort.Size = new System.Drawing.Size(29, 13);
            this._labelPort.TabIndex = 3;
            this._labelPort.Text = "Port:";
            // 
            // _labelPassword
            // 
            this._labelPassword.AutoSize = true;
            this._labelPassword.Location = new System.Drawing.Point(225, 71);
            this._labelPassword.Name = "_labelPassword";
            this._labelPassword.Size = new System.Drawing.Size(56, 13);
            this._labelPassword.TabIndex = 7;
            this._labelPassword.Text = "Password:";
            // 
            // _labelUser
            // 
            this._labelUser.AutoSize = true;
            this._labelUser.Location = new System.Drawing.Point(6, 71);
            this._labelUser.Name = "_labelUser";
            this._labelUser.Size = new System.Drawing.Size(32, 13);
            this._labelUser.TabIndex = 5;
            this._labelUser.Text = "User:";
            // 
            // _labelProxy
            // 
            this._labelProxy.AutoSize = true;
            this._labelProxy.Location = new System.Drawing.Point(6, 45);
            this._labelProxy.Name = "_labelProxy";
            this._labelProxy.Size = new System.Drawing.Size(36, 13);
            this._labelProxy.TabIndex = 1;
            this._labelProxy.Text = "Proxy:";
            // 
            // _textBoxProxyPassword
            // 
            this._textBoxProxyPassword.Location = new System.Drawing.Point(300, 68);
            this._textBoxProxyPassword.Name = "_textBoxProxyPassword";
            this._textBoxProxyPassword.PasswordChar = '*';
            this._textBoxProxyPassword.Size = new System.Drawing.Size(149, 20);
            this._textBoxProxyPassword.TabIndex = 8;
            this._textBoxProxyPassword.UseSystemPasswordChar = true;
            this._textBoxProxyPassword.TextChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _textBoxProxyUser
            // 
            this._textBoxProxyUser.Location = new System.Drawing.Point(57, 68);
            this._textBoxProxyUser.Name = "_textBoxProxyUser";
            this._textBoxProxyUser.Size = new System.Drawing.Size(162, 20);
            this._textBoxProxyUser.TabIndex = 6;
            this._textBoxProxyUser.TextChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _textBoxProxy
            // 
            this._textBoxProxy.Location = new System.Drawing.Point(57, 42);
            this._textBoxProxy.Name = "_textBoxProxy";
            this._textBoxProxy.Size = new System.Drawing.Size(162, 20);
            this._textBoxProxy.TabIndex = 2;
            this._textBoxProxy.TextChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _checkBoxRequiredProxy
            // 
            this._checkBoxRequiredProxy.AutoSize = true;
            this._checkBoxRequiredProxy.Location = new System.Drawing.Point(9, 19);
            this._checkBoxRequiredProxy.Name = "_checkBoxRequiredProxy";
            this._checkBoxRequiredProxy.Size = new System.Drawing.Size(102, 17);
            this._checkBoxRequiredProxy.TabIndex = 0;
            this._checkBoxRequiredProxy.Text = "proxy is required";
            this._checkBoxRequiredProxy.UseVisualStyleBackColor = true;
            this._checkBoxRequiredProxy.CheckedChanged += new System.EventHandler(this._checkBoxRequiredProxy_CheckedChanged);
            // 
            // _comboBoxMarkingGenerationMode
            // 
            this._comboBoxMarkingGenerationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxMarkingGenerationMode.FormattingEnabled = true;
            this._comboBoxMarkingGenerationMode.Location = new System.Drawing.Point(228, 19);
            this._comboBoxMarkingGenerationMode.Name = "_comboBoxMarkingGenerationMode";
            this._comboBoxMarkingGenerationMode.Size = new System.Drawing.Size(221, 21);
            this._comboBoxMarkingGenerationMode.TabIndex = 1;
            this._comboBoxMarkingGenerationMode.SelectedIndexChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _labelMarkingGenerationMode
            // 
            this._labelMarkingGenerationMode.AutoSize = true;
            this._labelMarkingGenerationMode.Location = new System.Drawing.Point(6, 22);
            this._labelMarkingGenerationMode.Name = "_labelMarkingGenerationMode";
            this._labelMarkingGenerationMode.Size = new System.Drawing.Size(91, 13);
            this._labelMarkingGenerationMode.TabIndex = 0;
            this._labelMarkingGenerationMode.Text = "Generation mode:";
            // 
            // _groupBoxMarking
            // 
            this._groupBoxMarking.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._groupBoxMarking.Controls.Add(this._textBoxSeparator);
            this._groupBoxMarking.Controls.Add(this._labelMarkingSeparator);
            this._groupBoxMarking.Controls.Add(this._labelMarkingGenerationMode);
            this._groupBoxMarking.Controls.Add(this._comboBoxMarkingGenerationMode);
            this._groupBoxMarking.Location = new System.Drawing.Point(12, 214);
            this._groupBoxMarking.Name = "_groupBoxMarking";
            this._groupBoxMarking.Size = new System.Drawing.Size(462, 79);
            this._groupBoxMarking.TabIndex = 2;
            this._groupBoxMarking.TabStop = false;
            this._groupBoxMarking.Text = "Marking";
            // 
            // _textBoxSeparator
            // 
            this._textBoxSeparator.Location = new System.Drawing.Point(228, 46);
            this._textBoxSeparator.MaxLength = 1;
            this._textBoxSeparator.Name = "_textBoxSeparator";
            this._textBoxSeparator.Size = new System.Drawing.Size(41, 20);
            this._textBoxSeparator.TabIndex = 3;
            this._textBoxSeparator.TextChanged += new System.EventHandler(this._macroLocalizationTextBox_TextChanged);
            // 
            // _labelMarkingSeparator
            // 
            this._labelMarkingSeparator.AutoSize = true;
            this._labelMarkingSeparator.Location = new System.Drawing.Point(6, 49);
            this._labelMarkingSeparator.Name = "_labelMarkingSeparator";
            this._labelMarkingSeparator.Size = new System.Drawing.Size(56, 13);
            this._labelMarkingSeparator.TabIndex = 2;
            this._labelMarkingSeparator.Text = "Separator:";
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(486, 338);
            this.Controls.Add(this._saveChangesButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._groupBoxMarking);
            this.Controls.Add(this._groupBoxProxy);
            this.Controls.Add(this._groupBoxGeneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.Text = "OptionsForm";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OptionsForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OptionsForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this._invalidPathErrorProvider)).EndInit();
            this._groupBoxGeneral.ResumeLayout(false);
            this._groupBoxGeneral.PerformLayout();
            this._groupBoxProxy.ResumeLayout(false);
            this._groupBoxProxy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownProxyPort)).EndInit();
            this._groupBoxMarking.ResumeLayout(false);
            this._groupBoxMarking.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}

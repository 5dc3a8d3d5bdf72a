namespace Quadato.QuariLio.QuickPin.Gui.Resources
{
   using Quadato.Utils.Resources;

    /// <summary>
    /// Contains definitions of all public strings used in Graphical User Interface
    /// </summary>
    internal class StringDefinitions
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="StringDefinitions"/> class.
        /// </summary>
        public StringDefinitions() {
        }
        
        #region MacroManager

        /// <summary>
        /// Defines a resource string for MacroManager default configuration text.
        /// </summary>
        public static ResourceString MACROMANAGER_CONFIGURATIONTEXT_WAITINGFORGENERATEDMACRO =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.configurationtext.waitingforgeneratedmacro", "Waiting for generated macro...");

        /// <summary>
        /// Defines a resource string for MacroManager window text.
        /// </summary>
        public static ResourceString MACROMANAGER_WINDOW_TEXT =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.window.text", "Macro download manager");

        /// <summary>
        /// Defines a resource string for OK button of MacroManager.
        /// </summary>
        public static ResourceString MACROMANAGER_BUTTON_OK =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.button.ok", "OK");

        /// <summary>
        /// Defines a resource string for Insert button of MacroManager.
        /// </summary>
        public static ResourceString MACROMANAGER_BUTTON_INSERT =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.button.insert", "Insert");

        /// <summary>
        /// Defines a resource string for menu's MacroManager item RemoveFromList.
        /// </summary>
        public static ResourceString MACROMANAGER_CONTEXTMENU_REMOVEFROMLIST =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.contextmenu.removefromlist", "Remove from list");

        /// <summary>
        /// Defines a resource string for MacroManager table message defining that there is no macro available.
        /// </summary>
        public static ResourceString MACROMANAGER_TABLEMESSAGE_THEREISNOAVAILABLEMACRO =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.tablemessage.thereisnoavailablemacro", "There is no available macro");

        /// <summary>
        /// Defines a resource string for MacroManager message informing that macro file doesnt exist.
        /// Parameters: {0} - MacroFilePath
        /// </summary>
        public static ResourceString MACROMANAGER_MESSAGE_MACROFILEDOESNTEXIST =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.message.macrofiledoesntexist", "Cannot insert macro, because its file: '{0}' doesn't exist");

        /// <summary>
        /// Defines a resource string for MacroManager message informing that macro file is invalid.
        /// Parameters: {0} - MacroFilePath
        /// </summary>
        public static ResourceString MACROMANAGER_MESSAGE_MACROFILEISINVALID =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.message.macrofileisinvliad", "Cannot insert macro, because its file: '{0}' is invalid");

        /// <summary>
        /// Defines a resource string for MacroManager message informing that Project page must be opened.
        /// </summary>
        public static ResourceString MACROMANAGER_MESSAGE_P8PROJECTPAGEMUSTBEOPENED =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.message.p8projectpagemustbeopened", "Cannot insert macro, because no project page is opened");

        /// <summary>
        /// Defines a resource string for MacroManager message that a macro was generated in unknown session.
        /// </summary>
        public static ResourceString MACROMANAGER_MESSAGE_GENERATEDINUNKNOWNSESSION =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.message.generatedinunknownsession", " (unknown session)");

        /// <summary>
        /// Defines a resource string for MacroManager warning column text.
        /// </summary>
        public static ResourceString MACROMANAGER_WARNING =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.warning", "Warning");

        /// <summary>
        /// Defines a resource string for MacroManager info column text.
        /// </summary>
        public static ResourceString MACROMANAGER_INFO =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.info", "Information");

        /// <summary>
        /// Defines a resource string for MacroManager control tooltip.
        /// </summary>
        public static ResourceString MACROMANAGER_TOOLTIP =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanager.tooltip", "Insert macro");

        #endregion

        #region OptionsFormView

        /// <summary>
        /// Defines a resource string for Taskbar notification label
        /// </summary>
        public static ResourceString OPTIONFORM_MACRO_TASKBAR_NOTIFICATION_LABEL =
            new ResourceString("quadato.quarilio.quickpin.gui.optionsform.taskbar", "Enable taskbar notification about downloaded macros");
        /// <summary>
        /// Defines a resource string for Macro location label
        /// </summary>
        public static ResourceString OPTIONFORM_MACRO_DOWNLOAD_LOCALIZATION_LABEL =
            new ResourceString("quadato.quarilio.quickpin.gui.optionsform.localization", "Downloaded macro location:");
        /// <summary>
        /// Defines a resource string for ApplyChanges button text.
        /// </summary>
        public static ResourceString OPTIONFORM_APPLY_CHANGES_BUTTON_TEXT =
            new ResourceString("quadato.quarilio.quickpin.gui.optionsform.applychanges.button", "Apply changes...");
		/// <summary>
		/// Defines a resource string for General GroupBox text.
		/// </summary>
		public static ResourceString OPTIONFORM_GROUPBOX_GENERAL_TEXT=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.groupbox.general.text","General");
		/// <summary>
		/// Defines a resource string for Proxy GroupBox text.
		/// </summary>
		public static ResourceString OPTIONFORM_GROUPBOX_PROXY_TEXT=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.groupbox.proxy.text","Proxy settings");
		/// <summary>
		/// Defines a resource string for Marking GroupBox text.
		/// </summary>
		public static ResourceString OPTIONFORM_GROUPBOX_MARKING_TEXT=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.groupbox.marking.text","Marking generation");
		/// <summary>
		/// Defines a resource string for ProxyRequired checkbox text.
		/// </summary>
		public static ResourceString OPTIONFORM_CHECKBOX_PROXYREQUIRED_TEXT=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.checkbox.proxyrequired.text","proxy is required");
		/// <summary>
		/// Defines a resource string for proxy label text.
		/// </summary>
		public static ResourceString OPTIONFORM_LABEL_PROXY=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.label.proxy","Proxy:");
		/// <summary>
		/// Defines a resource string for port label text.
		/// </summary>
		public static ResourceString OPTIONFORM_LABEL_PORT=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.label.port","Port:");
		/// <summary>
		/// Defines a resource string for user label text.
		/// </summary>
		public static ResourceString OPTIONFORM_LABEL_USER=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.label.user","User:");
		/// <summary>
		/// Defines a resource string for password label text.
		/// </summary>
		public static ResourceString OPTIONFORM_LABEL_PASSWORD=
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.label.password","Password:");
		/// <summary>
		/// Defines a resource string for marking generation mode  label text.
		/// </summary>
		public static ResourceString OPTIONS_FORM_LABEL_MARKINGGENERATIONMODE =
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.label.markinggenerationmode", "Generation mode:");

		/// <summary>
		/// Defines a resource string for marking generation mode first device in connection option combobox item
		/// </summary>
		public static ResourceString OPTIONFORM_GENERATIONMODE_FIRSTDEVICEINCONNECTION =
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.generationmode.firstdeviceinconnection", "First device in connection");

		/// <summary>
		/// Defines a resource string for marking generation mode all device in connection option combobox item
		/// </summary>
		public static ResourceString OPTIONFORM_GENERATIONMODE_ALLDEVICESINCONNECTION =
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.generationmode.alldevicesinconnection", "All devices in connection");

		/// <summary>
		/// Defines a resource string for form caption text.
		/// </summary>
		public static ResourceString OPTIONS_FORM_CAPTION =
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.caption", "QuickPin addin settings");

		/// <summary>
		/// Defines a resource string for marking separator label text.
		/// </summary>
		public static ResourceString OPTIONS_FORM_MARKING_SEPARATOR =
			new ResourceString("quadato.quarilio.quickpin.gui.optionsform.marking.separator", "Separator:");

		#endregion

		#region MessageBoxView

        /// <summary>
        /// Defines a resource string for MessageBoxView OK button.
        /// </summary>
        public static ResourceString MESSAGE_BOX_OK =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.button.ok", "OK");

        /// <summary>
        /// Defines a resource string for MessageBoxView Yes button.
        /// </summary>
        public static ResourceString MESSAGE_BOX_YES =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.button.Yes", "Yes");

        /// <summary>
        /// Defines a resource string for MessageBoxView No button.
        /// </summary>
        public static ResourceString MESSAGE_BOX_NO =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.button.No", "No");

        /// <summary>
        /// Defines a resource string for MessageBoxView Cancel button.
        /// </summary>
        public static ResourceString MESSAGE_BOX_CANCEL =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.button.Cancel", "Cancel");

        /// <summary>
        /// Defines a resource string for MessageBoxView Options button.
        /// </summary>
        public static ResourceString MESSAGE_BOX_OPTIONS =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.button.options", "Options...");

        /// <summary>
        /// Defines a resource string for MessageBoxView 'Create project backup' checkbox (above YES button).
        /// </summary>
        public static ResourceString MESSAGE_BOX_CHECKBOX_CREATEPROJECTBACKUP =
            new ResourceString("quadato.quarilio.quickpin.gui.messagebox.checkbox.createprojectbackup", "create project backup");

        #endregion

        #region CableDescriptor's ConnectionPoints Setter

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template DSub.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_DSUB =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.dsub", "DSub");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template FreeWire.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_FREEWIRE =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.freewire", "Free Wire");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Pin.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_PIN =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.pin", "Pin");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Power.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_POWER =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.power", "Power");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template PxCHtp.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_PXCHTP =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.pxchtp", "PxC.Htp");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Rectangle.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_RECTANGLE =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.rectangle", "Rectangle");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Signal.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_SIGNAL =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.signal", "Signal");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Unknown.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_UNKNOWN =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.unknown", "Unknown");

        /// <summary>
        /// Defines a resource string for CableDescriptor's Template Unknown Plug Type.
        /// </summary>
        public static ResourceString CABLEDESCRIPTOR_TEMPLATE_UNKNOWNPLUGTYPE =
            new ResourceString("quadato.quarilio.quickpin.gui.macromanagercontrol.cabledescriptor.template.unknownplugtype", "Unknown Plug Type");

        #endregion
    }
}

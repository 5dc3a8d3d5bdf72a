/*
 * Defines user-visible texts as static ResourceString fields, each built from a dotted identifier
 * and an English text. The fields fall into groups: menu item captions, dialog messages with their
 * titles and buttons, and console messages about cables and macros. Other classes read the fields
 * directly. The options presenter uses the wrong-path message, the verification base class uses
 * the connection error texts, and the connected-devices verification uses two console warnings.
 * Texts containing {0} expect one value to be filled in when they are formatted.
 */
using Quadato.Utils.Resources;

namespace Quadato.QuariLio.QuickPin.Resources
{
    /// <summary>
    /// Each field is a single static instance shared by every user of the class, and none of them
    /// is marked readonly.
    /// </summary>
    internal class StringDefinitions
    {
        /// <summary>
        /// Menu captions start here. Their identifiers share the p8.menuitem segment, which keeps
        /// them apart from the messagebox and consolemessage groups further down.
        /// </summary>
        public static ResourceString P8_MENUITEM_QUICKPIN = new ResourceString("quadato.quarilio.quickpin.p8.menuitem.quickpin", "QuickPin");

        public static ResourceString P8_MENUITEM_CREATENEWQUICKPINCONFIGURATION =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.createnewquickpingconfiguration",
                               "Create new QuickPin configuration");

        public static ResourceString P8_MENUITEM_CREATENEWQUICKPINCONFIGURATIONFROMEDITOR =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.createnewquickpingconfigurationfromeditor",
                               "Create new QuickPin configuration from editor");

        /// <summary>
        /// The clean-up, reconfigure and verify captions are plain texts without placeholders, like
        /// every menu caption in this group.
        /// </summary>
        public static ResourceString P8_MENUITEM_CLEANUPCABLE =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.cleanupcable", "Clean up cable");

        public static ResourceString P8_MENUITEM_RECONFIGURECABLECONFIGURATION =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.reconfigurecableconfiguration", "Reconfigure cable");

        public static ResourceString P8_MENUITEM_VERIFYCABLECONFIGURATION =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.verifycableconfiguration", "Verify cable");

        public static ResourceString P8_MENUITEM_SYNCHRONIZEDEVICESFORCABLES =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.synchronizedevicesforcables",
                               "Synchronize devices for TALSANIA cables");

        public static ResourceString P8_MENUITEM_MACRODOWNLOADMANAGER =
            new ResourceString("quadato.quarilio.quickpin.p8.menuitem.macrodownloadmanager",
                               "Macro download manager");

        /// <summary>
        /// Last menu caption; the identifiers that follow leave the menuitem segment.
        /// </summary>
        public static ResourceString P8_MENUITEM_OPTIONS = new ResourceString("quadato.quarilio.quickpin.p8.menuitem.options", "Options");

        /// <summary>
        /// The options presenter shows this when the macro download path is neither an existing
        /// directory nor the text "empty". Its title counterpart further down shares the identifier
        /// prefix and ends in .title instead of .msg.
        /// </summary>
        public static ResourceString MACRO_DOWNLOAD_WRONG_PATH_SELECTION_MSG =
            new ResourceString(
                "quadato.quarilio.quickpin.options.macro.download.location.msg",
                "Already cofigured macro download path doesn't exist, please select new path");

        /// <summary>
        /// One text covers two cases: nothing is selected, or the selection carries no
        /// configuration information.
        /// </summary>
        public static ResourceString RECONFIGURE_CABLE_NOT_SELECTED_MSG =
            new ResourceString("quadato.quarilio.quickpin.reconfigurecable.notselected.msg",
                               "There is no selected object to reconfigure or selected object doesn't contain information about configuration");

        public static ResourceString TITLE_OBJECTSELECTION = new ResourceString("quadato.quarilio.quickpin.title.objectselection",
                                                                                "Object selection");

        /// <summary>
        /// Has no placeholder, so the unknown id itself does not appear in the text.
        /// </summary>
        public static ResourceString RECONFIGURE_CABLE_UNKNOWN = new ResourceString(
            "quadato.quarilio.quickpin.reconfigurecable.unknownconfigurationid", "Unknown configuration id");

        /// <summary>
        /// A question that offers two choices. The two button captions that follow, Reconfigure and
        /// Create new, match those choices.
        /// </summary>
        public static ResourceString RECONFIGURE_CABLE_CONFIGURATIONISNOTCONSISTENT =
            new ResourceString("quadato.quarilio.quickpin.reconfigurecable.configurationisnotconsistent",
                               "Selected configuration is not consistent. Do you want to reconfigure the configuration or create new one?");

        public static ResourceString MESSAGEBOX_BUTTON_RECONFIGURE =
            new ResourceString("quadato.quarilio.quickpin.messagebox.button.reconfigure", "Reconfigure");

        public static ResourceString MESSAGEBOX_BUTTON_CREATENEW =
            new ResourceString("quadato.quarilio.quickpin.messagebox.button.createnew", "Create new");

        /// <summary>
        /// This message and its clean-up counterpart below share the messagebox identifier segment,
        /// and both cover the case where no project is open.
        /// </summary>
        public static ResourceString MESSAGE_P8PROJECTPAGEMUSTBEOPENEDFORSYNCHRONIZATION =
            new ResourceString("quadato.quarilio.quickpin.messagebox.p8projectpagemustbeopenedforsynchronization",
                               "Cannot synchronize devices for TALSANIA cables, because no project is opened");

        /// <summary>
        /// Contains {0}, where a cable count is inserted: formatting with 3 makes the text end in
        /// 3.
        /// </summary>
        public static ResourceString MESSAGE_SYNCHRONIZATIONSTATISTIC =
            new ResourceString("quadato.quarilio.quickpin.messagebox.synchronizationstatistic",
                               "Synchronized TALSANIA cables count: {0}");

        public static ResourceString MESSAGE_P8PROJECTPAGEMUSTBEOPENEDFORCLEANUP =
            new ResourceString("quadato.quarilio.quickpin.messagebox.p8projectpagemustbeopenedforcleanup",
                               "Cannot clean up cables, because no project is opened");

        /// <summary>
        /// The confirmations for all cables and for the selected cable are separate texts, so a
        /// caller chooses one by scope.
        /// </summary>
        public static ResourceString MESSAGE_CLEANUPALLCABLESCONFIRMATION =
            new ResourceString("quadato.quarilio.quickpin.messagebox.cleanupallcablesconfirmation",
                               "Do you really want to clean up all cables?");

        public static ResourceString MESSAGE_CLEANUPSELECTEDCABLECONFIRMATION =
            new ResourceString("quadato.quarilio.quickpin.messagebox.cleanupselectedcableconfirmation",
                               "Do you really want to clean up the selected cable?");

        /// <summary>
        /// The overwrite question and the directory label that follows are the only backup-related
        /// texts here.
        /// </summary>
        public static ResourceString MESSAGE_OVERWRITEEXISTINGBACKUP =
            new ResourceString("quadato.quarilio.quickpin.messagebox.overwriteexistingbackup",
                               "Do you want to overwrite the existing backup?");

        public static ResourceString LABEL_SELECTBACKUPDIRECTORY =
            new ResourceString("quadato.quarilio.quickpin.label.selectbackupdirectory", "Select backup directory");

        /// <summary>
        /// Title paired with MACRO_DOWNLOAD_WRONG_PATH_SELECTION_MSG above; the two identifiers
        /// differ only in the final .title versus .msg segment.
        /// </summary>
        public static ResourceString MACRO_DOWNLOAD_WRONG_PATH_SELECTION =
            new ResourceString(
                "quadato.quarilio.quickpin.options.macro.download.location.title",
                "Wrong path warning");

        /// <summary>
        /// These three generic titles and the MSG_ texts below use identifiers without the quickpin
        /// segment, unlike the other fields here.
        /// </summary>
        public static ResourceString TITLE_ERROR = new ResourceString("quadato.quarilio.message.title.error", "Error");

        public static ResourceString TITLE_QUESTION = new ResourceString("quadato.quarilio.message.title.question", "Question");

        public static ResourceString TITLE_INFO = new ResourceString("quadato.quarilio.message.title.info", "Information");

        /// <summary>
        /// The verification base class passes this, TITLE_ERROR and the next message together when
        /// it catches a web exception.
        /// </summary>
        public static ResourceString MSG_ESTABLISHING_CONNECTION_FAILED =
            new ResourceString("quadato.quarilio.message.caption.failed_connection",
                               "Establishing connection to the web service failed.");

        /// <summary>
        /// Built by joining two literals, so the text has a line break before the second sentence.
        /// </summary>
        public static ResourceString MSG_MACROS_CANNOT_BE_DOWNLOADED =
            new ResourceString("quadato.quarilio.message.cannot_download_macros",
                               "P8 macro files cannot be downloaded."
                               + "\nPlease check your settings.");

        /// <summary>
        /// Ends with a colon, so it reads as a lead-in to the exception text placed after it.
        /// </summary>
        public static ResourceString MSG_FAILED_LOG_INITIALIZATION = new ResourceString("quadato.quarilio.message.log_initialization_failed",
                                                                                        "Initialization of the logging system failed.\nThe following exception has been thrown:");

        public static ResourceString MSG_NO_HELP_AVAILABLE = new ResourceString("quadato.quarilio.message.no_help_available",
                                                                                "There is no help available yet");


        /// <summary>
        /// Most console messages come in pairs: a plain text and a variant ending in 2 that adds
        /// '{0}' after the phrase original configuration. Formatting the part-number variant with
        /// A1 ends the text with 'A1' in quotes.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_CABLEPARTNUMBERISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablepartnumberisdifferent",
                               "Cable part number is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEPARTNUMBERISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablepartnumberisdifferent2",
                               "Cable part number is different from original configuration '{0}'");

        /// <summary>
        /// Material number exists only in the plain form, with no variant ending in 2.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_CABLEMATERIALNUMBERISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablematerialnumberisdifferent",
                               "Cable material number is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEPLUGPARTNUMBERISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugpartnumberisdifferent",
                               "Cable plug part number is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEPLUGPARTNUMBERISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugpartnumberisdifferent2",
                               "Cable plug part number is different from original configuration '{0}'");

        /// <summary>
        /// Plug count, length, wire count, plug pin, type and internal connections all follow the
        /// same plain and 2 pairing.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_CABLEPLUGSCOUNTISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugscountisdifferent",
                               "Cable plugs count is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEPLUGSCOUNTISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugscountisdifferent2",
                               "Cable plugs count is different from original configuration '{0}'");

        public static ResourceString CONSOLEMESSAGE_CABLELENGTHISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablelengthisdifferent",
                               "Cable length is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLELENGTHISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablelengthisdifferent2",
                               "Cable length is different from original configuration '{0}'");

        public static ResourceString CONSOLEMESSAGE_CABLEWIRECOUNTISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablewirecountisdifferent",
                               "Cable wire count is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEWIRECOUNTISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cablewirecountisdifferent2",
                               "Cable wire count is different from original configuration '{0}'");


        /// <summary>
        /// The singular and plural wording lets one message cover one differing pin or several.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_CABLEPLUGPINNUMBERISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugpinnumberisdifferent",
                               "Cable plug pin number(s) is (are) different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEPLUGPINNUMBERISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableplugpinnumberisdifferent2",
                               "Cable plug pin number(s) is (are) different from original configuration '{0}'");

        public static ResourceString CONSOLEMESSAGE_CABLETYPEISDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cabletypeisdifferent",
                               "Cable type is different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLETYPEISDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cabletypeisdifferent2",
                               "Cable type is different from original configuration '{0}'");

        public static ResourceString CONSOLEMESSAGE_CABLEINTERNALCONNECTIONSAREDIFFERENT =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableinternalconnectionsaredifferent",
                               "Cable internal connections are different from original configuration");

        public static ResourceString CONSOLEMESSAGE_CABLEINTERNALCONNECTIONSAREDIFFERENT2 =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.cableinternalconnectionsaredifferent2",
                               "Cable internal connections are different from original configuration '{0}'");

        /// <summary>
        /// The connected-devices verification prints this when the stored synchronization data
        /// differs from the cable's current connected devices, ignoring letter case.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_MACROHASDIFFERENTCONNECTEDDEVICES =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.macrohasdifferentconnecteddevices",
                               "Installed macro has different connected device(s) since last synchronization process");

        /// <summary>
        /// The same verification prints this when a configured cable has no stored synchronization
        /// data at all.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_MACROHASNTBEENSYNCHRONIZED =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.macrohasntbeensynchronized",
                               "Installed macro has not been synchronized yet");

        /// <summary>
        /// Has no placeholder and no variant ending in 2.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_MACROHASBEENIRREVERSIBLYCHANGED =
        new ResourceString("quadato.quarilio.quickpin.consolemessage.macrohasbeenirreversiblychanged",
                           "Macro has been irreversibly changed and will not be validated");

        /// <summary>
        /// The last three console messages each take one value in {0}: an action name for the first
        /// two and a project name for the third.
        /// </summary>
        public static ResourceString CONSOLEMESSAGE_NO_PROJECT_NAME_SUPPLIED =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.noprojectnamesupplied",
                               "Project name not supplied to action '{0}'");

        public static ResourceString CONSOLEMESSAGE_ACTION_NOT_FOUND =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.actionnotfound",
                               "Action '{0}' was not found.");

        public static ResourceString CONSOLEMESSAGE_PROJECT_CANNOT_BE_OPENED =
            new ResourceString("quadato.quarilio.quickpin.consolemessage.projectcannotbeopened",
                               "Project '{0}' could not be opened.");
    }
}

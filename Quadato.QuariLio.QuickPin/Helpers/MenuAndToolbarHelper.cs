/*
 * Registers the add-in's menu and toolbar with the host GUI. The menu gets a popup with eight
 * entries, while the toolbar gets seven buttons that reuse the same action names and captions but
 * not the options action. CreateToolbar either rebuilds an existing toolbar button by button or
 * creates a new one. RemoveToolbar deletes it.
 */
using System.IO;
using System.Reflection;
using Quadato.QuariLio.QuickPin.Resources;
using Quadato.EplApi.Gui;

namespace Quadato.QuariLio.QuickPin.Helpers {
    static class MenuAndToolbarHelper {

        /// <summary>
        /// The same name is used to create, detect, rebuild and remove the toolbar, so all three
        /// methods must agree on it.
        /// </summary>
        const string _toolbarName = "QuickPinConfiguratorToolbar";

        //Menu
        public static void CreateMenuItems() {
            // Action names are given to the menu API as plain strings, and the toolbar code
            // repeats the same strings, so a rename must be made in both methods.
            const string actionProjectOpen = "OpenMacroManagerAction";
            const string actionProjectOpenEditor = "OpenConfiguratorAction";
            const string actionOpenFromEditor = "OpenConfiguratorFromEditorAction";
            const string actionReconfigureCable = "ReconfigureCableConfigurationAction";
            const string actionVerifyCable = "VerifyCableConfigurationAction";
            const string actionCleanUp = "CleanUpCableAction";
            const string actionSynchronizeWithDevices = "SynchronizeDevicesForCablesAction";
            const string actionOptionsDialog = "OpenOptionsDialogAction";

            
            var menu = new Menu();
            // Creates the top-level popup together with its first entry at position 1; the
            // returned id is the parent for the entries at positions 2 to 8 below.
            var mainId = menu.AddPopupMenuItem(StringDefinitions.P8_MENUITEM_QUICKPIN, StringDefinitions.P8_MENUITEM_MACRODOWNLOADMANAGER, actionProjectOpen, "", 35032u, 1, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATION, actionProjectOpenEditor, "", mainId, 2, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATIONFROMEDITOR, actionOpenFromEditor, "", mainId, 3, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_RECONFIGURECABLECONFIGURATION, actionReconfigureCable, "", mainId, 4, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_VERIFYCABLECONFIGURATION, actionVerifyCable, "", mainId, 5, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_CLEANUPCABLE, actionCleanUp, "", mainId, 6, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_SYNCHRONIZEDEVICESFORCABLES, actionSynchronizeWithDevices, "", mainId, 7, false, false);
            menu.AddMenuItem(StringDefinitions.P8_MENUITEM_OPTIONS, actionOptionsDialog, "", mainId, 8, false, false);
        }



        //Toolbar
        public static void CreateToolbar() {
            // Passed by reference to ExistsToolbar; its value is not read afterwards.
            bool created = true;
            var tb = new Toolbar();

            const string actionProjectOpen = "OpenMacroManagerAction";
            const string actionProjectOpenEditor = "OpenConfiguratorAction";
            const string actionOpenFromEditor = "OpenConfiguratorFromEditorAction";
            const string actionReconfigureCable = "ReconfigureCableConfigurationAction";
            const string actionVerifyCable = "VerifyCableConfigurationAction";
            const string actionCleanUp = "CleanUpCableAction";
            const string actionSynchronizeWithDevices = "SynchronizeDevicesForCablesAction";

            var asm = Assembly.GetExecutingAssembly();
            // The assembly's CodeBase URI is turned into a local folder path, so the button images
            // are looked up in the folder next to the add-in assembly.
            string dir = Path.GetDirectoryName(new System.Uri(asm.CodeBase).LocalPath);

            // When the toolbar already exists, or quiet mode is on, each slot from 0 to 6 has its
            // button removed and then added again, so running this a second time replaces the
            // buttons instead of adding more of them.
            if (tb.ExistsToolbar(_toolbarName, ref created) || InitialDevelopmentResetTools.IsP8QuietMode()) {
                QPin.Diagnostics.QPinLog.General("Re initialize toolbar");
                tb.RemoveButton(_toolbarName, 0);
                tb.AddButton(_toolbarName, 0, actionProjectOpen, Path.Combine(dir, "macro_manager.jpg"), StringDefinitions.P8_MENUITEM_MACRODOWNLOADMANAGER);

                tb.RemoveButton(_toolbarName, 1);
                tb.AddButton(_toolbarName, 1, actionProjectOpenEditor, Path.Combine(dir, "new_qp_conf.jpg"), StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATION);

                tb.RemoveButton(_toolbarName, 2);
                tb.AddButton(_toolbarName, 2, actionOpenFromEditor, Path.Combine(dir, "new_qp_conf_editor.jpg"), StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATIONFROMEDITOR);

                tb.RemoveButton(_toolbarName, 3);
                tb.AddButton(_toolbarName, 3, actionReconfigureCable, Path.Combine(dir, "reconfigure_conf.jpg"), StringDefinitions.P8_MENUITEM_RECONFIGURECABLECONFIGURATION);

                tb.RemoveButton(_toolbarName, 4);
                tb.AddButton(_toolbarName, 4, actionVerifyCable, Path.Combine(dir, "verify_conf.jpg"), StringDefinitions.P8_MENUITEM_VERIFYCABLECONFIGURATION);

                tb.RemoveButton(_toolbarName, 5);
                tb.AddButton(_toolbarName, 5, actionCleanUp, Path.Combine(dir, "delete_conf.jpg"), StringDefinitions.P8_MENUITEM_CLEANUPCABLE);

                tb.RemoveButton(_toolbarName, 6);
                tb.AddButton(_toolbarName, 6, actionSynchronizeWithDevices, Path.Combine(dir, "synch_devices.jpg"), StringDefinitions.P8_MENUITEM_SYNCHRONIZEDEVICESFORCABLES);

            }
            else {
                QPin.Diagnostics.QPinLog.General("Initialize toolbar");
                // Creates a new toolbar docked at the top, and only then adds the buttons in slots
                // 0 to 6.
                tb.CreateCustomToolbar(_toolbarName, Toolbar.ToolBarDockPos.TOP_23, 1, 1, true);

                tb.AddButton(_toolbarName, 0, actionProjectOpen, Path.Combine(dir, "macro_manager.jpg"), StringDefinitions.P8_MENUITEM_MACRODOWNLOADMANAGER);
                tb.AddButton(_toolbarName, 1, actionProjectOpenEditor, Path.Combine(dir, "new_qp_conf.jpg"), StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATION);
                tb.AddButton(_toolbarName, 2, actionOpenFromEditor, Path.Combine(dir, "new_qp_conf_editor.jpg"), StringDefinitions.P8_MENUITEM_CREATENEWQUICKPINCONFIGURATIONFROMEDITOR);
                tb.AddButton(_toolbarName, 3, actionReconfigureCable, Path.Combine(dir, "reconfigure_conf.jpg"), StringDefinitions.P8_MENUITEM_RECONFIGURECABLECONFIGURATION);
                tb.AddButton(_toolbarName, 4, actionVerifyCable, Path.Combine(dir, "verify_conf.jpg"), StringDefinitions.P8_MENUITEM_VERIFYCABLECONFIGURATION);
                tb.AddButton(_toolbarName, 5, actionCleanUp, Path.Combine(dir, "delete_conf.jpg"), StringDefinitions.P8_MENUITEM_CLEANUPCABLE);
                tb.AddButton(_toolbarName, 6, actionSynchronizeWithDevices, Path.Combine(dir, "synch_devices.jpg"), StringDefinitions.P8_MENUITEM_SYNCHRONIZEDEVICESFORCABLES);
            }
            
            QPin.Diagnostics.QPinLog.General("Initialize toolbar end");
        }

        /// <summary>
        /// Does nothing when the toolbar does not exist.
        /// </summary>
        public static void RemoveToolbar() {
            bool created = true;
            var tb = new Toolbar();

            if (tb.ExistsToolbar(_toolbarName, ref created)) {
                tb.RemoveCustomToolbar(_toolbarName);
            }
        }

    }
}

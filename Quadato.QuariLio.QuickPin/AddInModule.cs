/*
 * Add-in entry point that the host calls through its register, init and exit hooks. The
 * constructor selects the resource language, starts logging, hooks the message box's options event
 * and subscribes to the main-start event, which creates the toolbar. Registration creates the
 * toolbar and asks to be loaded at start; unregistration removes it. GUI initialisation sets up
 * synchronisation, menu items and the verificator hook. On exit the background retriever is shut
 * down and taskbar notifications are hidden.
 */
using System;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure.Synchronization;
using Quadato.Utils.Resources;
using QPin.Diagnostics;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;

namespace Quadato.QuariLio.QuickPin
{
    public class AddInModule : IQuariLio
    {
        /// <summary>
        /// Static counter of options events across all instances; only odd counts open the dialog.
        /// </summary>
        private static int _dialogNumber;
        private ActionStartListener _actionStartListener;
        public AddInModule()
        {
            initializeResourceManager();
            initializeLogging();

            _actionStartListener = new ActionStartListener();
        }

// ReSharper disable InconsistentNaming
        private static void initializeLogging()
// ReSharper restore InconsistentNaming
        {
            LoggingInitializer.Initialize();
            TalsaniaMessageBox.OpenOptionsDialogEvent += OpenOptionsDialogImplementationHandler;
        }


        public bool OnRegister(ref bool bLoadOnStart)
        {
            MenuAndToolbarHelper.CreateToolbar();
            // Setting this out parameter asks the host to load the add-in on start.
            bLoadOnStart = true;
            VerificatorRegisteringEnforcer.OnModuleRegistered();

            return true;
        }

        ///<summary>
        /// unregisters the actions for the menu editor 
        /// </summary>
        public bool OnUnregister()
        {
            MenuAndToolbarHelper.RemoveToolbar();
            VerificatorRegisteringEnforcer.OnModuleUnregistered();
            return true;
        }

        public bool OnInit()
        {
            return true;
        }

        public bool OnInitGui()
        {
            GuiSynchronization.Init();

            //we create our own menu items, to get helps and options menu for QuickPin
            MenuAndToolbarHelper.CreateMenuItems();
            VerificatorRegisteringEnforcer.OnGuiInitialization();
            return true;
        }


        private static void OpenOptionsDialogImplementationHandler(object sender, EventArgs e)
        {
            // The count is raised before the test, so the 1st, 3rd and 5th events open the options
            // dialog and the 2nd and 4th do not.
            _dialogNumber++;
            //only show options if there is a message box displayed and the user clicked on 'options'
            if (_dialogNumber%2 == 1)
            {
                OptionFormHelper.OpenOptionDialog();
            }
        }

        public bool OnExit()
        {
            ThreadedCableConfigurationRetriever.Deinitialize();

            var macroManagerFactory = new MacroManagerFactory();
            macroManagerFactory.TaskBarNotificationService.HideNotifications();
            return true;
        }
#region Private functions

        /// <summary>
        /// Picks the resource language that matches the host language, ignoring case. For example,
        /// a host language de_DE maps to de. If no resource language matches, English is used.
        /// </summary>
        private static void initializeResourceManager()
        {
            ResourceManager.Init("Quadato.QuariLio.QuickPin.resource.dll", "Quadato.QuariLio.QuickPin");

            bool available = false;
            string ourDesiredClientLanguage = p8CultureToResourceManagerCulture(Helper.GetP8Language());
            string[] resourceLanguages = ResourceManager.Instance.GetLanguageShortNameResource();
            foreach (string language in resourceLanguages)
            {
                if (string.Compare(language, ourDesiredClientLanguage, StringComparison.InvariantCultureIgnoreCase) != 0)
                    continue;

                //use client language if available
                ResourceManager.Instance.LanguageShortName = language;
                available = true;
                break;
            }
            //use english if client language is not available
            if (!available)
            {
                ResourceManager.Instance.LanguageShortName = "en";
            }
        }

        /// <summary>
        /// English and German variants become their two-letter code; other names only have '_'
        /// replaced by '-', so fr_FR becomes fr-FR.
        /// </summary>
        private static string p8CultureToResourceManagerCulture(string lang)
        {
            if (lang.StartsWith("en"))
                return "en";

            if (lang.StartsWith("de"))
                return "de";

            return lang.Replace('_', '-');
        }
#endregion
        /// <summary>
        /// Subscribes to the host's onMainStart event in its constructor and creates the toolbar
        /// when that event fires, in addition to the call in OnRegister.
        /// </summary>
        private class ActionStartListener
        {
            private Quadato.EplApi.ApplicationFramework.EventHandler _myHandler;
            public ActionStartListener()
            {
                _myHandler = new Quadato.EplApi.ApplicationFramework.EventHandler();
                _myHandler.SetEvent("onMainStart");
                _myHandler.QuadatoEvent += OnMainStartQuadatoEventHandler;
                QPinLog.General("Constructor for ActionStartListener");
            }

            private static void OnMainStartQuadatoEventHandler(IEventParameter iEventParameter)
            {
                QPinLog.General("OnMainStartQuadatoEventHandler.QuickPin.Before");
                MenuAndToolbarHelper.CreateToolbar();
                QPinLog.General("OnMainStartQuadatoEventHandler.QuickPin.After");
            }
        }
    }
}

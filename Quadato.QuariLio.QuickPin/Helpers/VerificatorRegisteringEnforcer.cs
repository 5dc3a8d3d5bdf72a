/*
 * Decides whether to re-register the add-in assembly through the host's EplApiModuleAction command
 * when the GUI initializes. The decision depends on the detected host version: it uses a running
 * count of module registrations, or a flag that the first unregistration clears. The Register and
 * Unregister hooks must be called as those events happen so that the count and the flag are
 * correct.
 */
using System;
using System.Reflection;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Helpers {
    static internal class VerificatorRegisteringEnforcer {

        static int _currentlyRegisteredCount;
        /// <summary>
        /// Starts as true, so the 2.0 path registers nothing until at least one unregistration has
        /// happened.
        /// </summary>
        static bool _wasAddinForcelyRegistered = true;

        public static void OnModuleRegistered() {
            _currentlyRegisteredCount++;
        }

        public static void OnModuleUnregistered() {
            _currentlyRegisteredCount--;
            _wasAddinForcelyRegistered = false;
        }

        public static void OnGuiInitialization() {
            switch (QuickPinEnvironment.CurrentP8Version) {
                case CurrentP8Version.Unknown:
                    registerForUnknownVersion();
                    break;
                case CurrentP8Version.Version1_9:
                    registerFor1_9();
                    break;
                case CurrentP8Version.Version2_0:
                    registerFor2_0();
                    break;
                // Any version value that is not listed here throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
        }

        /// <summary>
        /// An unknown version follows the 2.0 rules.
        /// </summary>
        private static void registerForUnknownVersion() {
            registerFor2_0();
        }

        private static void registerFor1_9() {
            // Registers only when exactly one registration has been counted; at zero, or at two or
            // more, it does nothing.
            if (_currentlyRegisteredCount != 1) {
                return;
            }

            performForcedRegistration();
        }

        private static void registerFor2_0() {
            if (_wasAddinForcelyRegistered) {
                return;
            }

            performForcedRegistration();
            // Set again after registering, so later GUI initializations skip registration until
            // the next unregistration.
            _wasAddinForcelyRegistered = true;
        }



        private static void performForcedRegistration() {
            var assembly = Assembly.GetExecutingAssembly();
            string currentAssemblyLocation = assembly.Location;

            var eplApiApplicationActionCallingContext = new ActionCallingContext();
            // The add-in's own assembly path is passed as the "register" parameter of the module
            // action.
            eplApiApplicationActionCallingContext.AddParameter("register", currentAssemblyLocation);

            var commandLineInterpreter = new CommandLineInterpreter();
            commandLineInterpreter.Execute("EplApiModuleAction", eplApiApplicationActionCallingContext);
        }

    }
}

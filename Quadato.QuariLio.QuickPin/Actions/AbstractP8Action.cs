/*
 * Runs each action's own logic through one guarded entry point. Execute calls the subclass's
 * OnExecute and turns a failure into a log entry, adding an error dialog for network failures.
 * Only NotImplementedException leaves Execute; every other exception ends as a false result.
 */
using System;
using Quadato.EplApi.ApplicationFramework;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Resources;
using QPin.Api.P8Addin.Tools;
using QPin.Diagnostics;

namespace Quadato.QuariLio.QuickPin.Actions
{
    /// <summary>
    /// Base class for all actions.
    /// It contains common logic for all actions.
    /// </summary>
    public abstract class AbstractP8Action
    {
        /// <summary>
        /// Subclasses put their work here; its result becomes Execute's result whenever no
        /// exception is thrown.
        /// </summary>
        protected abstract bool OnExecute(ActionCallingContext actionCallingContext);

        public bool Execute(ActionCallingContext actionCallingContext)
        {
            try
            {
                return OnExecute(actionCallingContext);
            }
            catch (NotImplementedException e)
            {
                logError(e);
                // Rethrown after logging with its original stack, so the caller still sees it.
                throw;
            }
            catch (WebRequestFailedException e)
            {
                logError(e);
                // Both network failure types show the same ShowOkProxy error dialog before
                // returning false.
                TalsaniaMessageBox.ShowOkProxy(
                    StringDefinitions.TITLE_ERROR,
                    StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                    StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
                return false;
            }
            catch (System.Net.WebException e)
            {
                logError(e);
                TalsaniaMessageBox.ShowOkProxy(
                    StringDefinitions.TITLE_ERROR,
                    StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                    StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
                return false;
            }
            catch (Exception e)
            {
                logError(e);
                return false;
            }
        }

        private void logError(Exception e)
        {
            if (e == null)
            {
                // Never reached from Execute, whose catch clauses always pass the exception they
                // caught.
                throw new ArgumentNullException("e");
            }

            // The entry names the concrete subclass through GetType, not AbstractP8Action.
            QPinLog.Error("Execution of the action '{0}' failed.\n\tException: {1}.",
                GetType().Name,
                e);
        }
    }
}

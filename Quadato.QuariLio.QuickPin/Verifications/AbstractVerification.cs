/*
 * Base for verifications that wraps the two steps a subclass supplies, inspection start and
 * per-object execution, so that exceptions in either are logged and not propagated. A web
 * exception also shows an error dialog about the failed connection and the failed macro download.
 * At start, any caught exception also turns ExecuteVerification off, which subclasses can check to
 * skip later objects. In online mode the start step does not run and the flag is simply cleared.
 */
using System;
using QPin.Diagnostics;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Resources;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.EServices;

namespace Quadato.QuariLio.QuickPin.Verifications
{
    public abstract class AbstractVerification
    {
        /// <summary>
        /// Defaults to false, so a subclass that checks it does nothing until its start step sets
        /// it to true.
        /// </summary>
        private bool _executeVerification;

        protected abstract void ExecuteInternal(StorableObject storableObject);

        protected abstract void StartInspectionInternal();

        protected bool ExecuteVerification
        {
            get { return _executeVerification; }
            set { _executeVerification = value; }
        }

        public string GetMessageText() {
            return "%1!s!";
        }

        public virtual void DoHelp() {
        }

        public void OnStartInspection(bool bOnline)
        {
            try
            {
                if (bOnline)
                {
                    ExecuteVerification = false;
                }
                else
                {
                    StartInspectionInternal();
                }
            }
            catch (System.Net.WebException exc)
            {
                // The WebException handler comes before the general one because the reverse order
                // would not compile.
                logError(exc);
                TalsaniaMessageBox.ShowOkProxy(StringDefinitions.TITLE_ERROR, StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                                      StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
                ExecuteVerification = false;
            }
            catch (Exception exc)
            {
                logError(exc);
                ExecuteVerification = false;
            }
        }

        public void OnEndInspection()
        {
        }

        public void Execute(StorableObject storableObject)
        {
            try
            {
                ExecuteInternal(storableObject);
            }
            catch (System.Net.WebException exc)
            {
                logError(exc);
                TalsaniaMessageBox.ShowOkProxy(StringDefinitions.TITLE_ERROR, StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                                      StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
            }
            catch (Exception exc)
            {
                // Unlike the start step, a failure here leaves ExecuteVerification unchanged, so
                // later objects are still processed.
                logError(exc);
            }
        }

        private void logError(Exception e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }

            // GetType reports the concrete subclass, so the log names the verification that
            // failed.
            QPinLog.Error("Execution of the verification '{0}' failed.\n\tException: {1}.", GetType().Name, e);
        }
    }
}

/*
 * At inspection start, checks whether the project's schema was selected, collects the project's
 * cables through a synchronization action and clears console messages left by earlier runs under
 * this verification's message id. Each inspected cable function is then checked. Cables without a
 * configuration id are ignored, and a missing synchronization record prints one warning. A stored
 * value meaning both sides are empty is accepted, and any other difference from the freshly
 * computed connected-devices text prints a second warning. The start and per-object steps share
 * the cable collection and one lazily created service.
 */
using System;
using Quadato.QuariLio.QuickPin.Actions.Gui;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Resources;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.EServices;

namespace Quadato.QuariLio.QuickPin.Verifications
{
    /// <summary>
    /// Warns in the console when a cable that has a TALSANIA configuration id has connected devices
    /// that differ from the last synchronization, or when it has never been synchronized.
    /// </summary>
    public class QuickPinCableConnectedDevicesVerification : AbstractVerification, IVerification, IMessage
    {
        /// <summary>
        /// The same id is reported at registration, used to clear old messages and attached to
        /// every printed message, so all three stay in step.
        /// </summary>
        private const int _messageId = 445;
        private const IMessage.Region _messageRegion = IMessage.Region.Externals;

        private IP8Service _p8Service;
        /// <summary>
        /// Set only during the start step. Per-object checks reach it only after that step, because
        /// ExecuteVerification stays false until the start step sets it.
        /// </summary>
        private SynchronizeDevicesForCablesAction _synchronizeDevicesForCablesAction;
        #region IVerification Members

        public void OnRegister(ref string strCreator, ref IMessage.Region eRegion,
                               ref int iMessageId, ref IMessage.Classification eClassification, ref int iOrdinal)
        {
            strCreator = "QuickPinCableConnectedDevicesVerification";
            eRegion = _messageRegion;
            iMessageId = _messageId;
            eClassification = IMessage.Classification.Warning;
            iOrdinal = 21;
        }

        public void OnRegister(ref string strName, ref int iOrdinal)
        {
            strName = "QuickPinCableConnectedDevicesVerification";
            iOrdinal = 31;
        }

        #endregion

        protected override void StartInspectionInternal() {
            // Set to true first, so that only the schema check below, or an exception caught by
            // the base class, can turn it off.
            ExecuteVerification = true;

            if (!getService().WasQuickPinSchemaSelected(VerifyCableConfigurationAction.CurrentProject)) {
                ExecuteVerification = false;
                return;
            }

            // A new action is created for each inspection, so cables are collected afresh for the
            // current project on every run.
            _synchronizeDevicesForCablesAction = new SynchronizeDevicesForCablesAction();
            _synchronizeDevicesForCablesAction.CollectCables(VerifyCableConfigurationAction.CurrentProject);
            getService().ClearConsoleMessages(VerifyCableConfigurationAction.CurrentProject, _messageId);
        }

        protected override void ExecuteInternal(StorableObject storableObject)
        {
            if (!ExecuteVerification) return;

            var function = storableObject as Function;
            if (function == null) return;
            // Only functions of the cable category go on to the cast to Cable below.
            if (function.Category != Function.Enums.Category.Cable) return;

            // Console output is switched back on before each cable is checked.
            getService().SuppressConsoleMessages = false;

            validateCable((Cable)function);
        }

        private void validateCable(Cable cable) {
            if (cable == null) {
                throw new ArgumentNullException("cable");
            }

            if (string.IsNullOrEmpty(getService().GetTalsaniaConfigurationId(cable))) {
                return;
            }

            string connectedDevicesInfo = _synchronizeDevicesForCablesAction.GetConnectedDevicesInfo(cable);
            string fromPersistence = getService().GetSynchronizationData(cable);

            if (string.IsNullOrEmpty(fromPersistence)) {
                getService().PrintConsoleMessage(cable.Project, _messageId, StringDefinitions.CONSOLEMESSAGE_MACROHASNTBEENSYNCHRONIZED, cable);
                return;
            }

            // Doesn't make sense to compare anything if TALSANIA macros was not linked and nothing is connected on its side
            if (meansThatNothingIsConnected(fromPersistence)) {
                return;
            }

            // The comparison ignores letter case only, so texts that differ in any other way print
            // the warning.
            if (string.Compare(connectedDevicesInfo, fromPersistence, StringComparison.InvariantCultureIgnoreCase) != 0) {
                getService().PrintConsoleMessage(cable.Project, _messageId, StringDefinitions.CONSOLEMESSAGE_MACROHASDIFFERENTCONNECTEDDEVICES, cable);
                return;
            }
        }

        private static bool meansThatNothingIsConnected(string persistedConnectedDevicesInfo) {
            if (persistedConnectedDevicesInfo == null) {
                throw new ArgumentNullException("persistedConnectedDevicesInfo");
            }

            // Matches stored text with both sides empty, ignoring case, so sidea=@sideb= also
            // counts as nothing connected.
            return string.Compare("SideA=@SideB=", persistedConnectedDevicesInfo, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        private IP8Service getService() {
            // Created on first use and reused for the rest of this instance's life.
            if (_p8Service == null) _p8Service = new P8Service();
            return _p8Service;
        }
    }
}

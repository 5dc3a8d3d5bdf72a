/*
 * Checks the cables of a project against configuration descriptors looked up by each cable's
 * configuration id, and writes a warning to the console for each mismatch. At the start of an
 * inspection it returns early when the service reports no QuickPin schema selected. Otherwise it
 * fills the connection collector and a cable-to-plugs map, which every later check reads, and
 * ExecuteInternal validates each cable found in that map. validateCable runs the checks in a fixed
 * order: material number, type, part number, length, wire count and plug strips. Plug strips are
 * matched to descriptors by part number, then by plug numbering in connection order, then by pin
 * targets. IsCableWithConfigurationIdConsistent runs the same checks on demand for one cable, with
 * console output suppressed, and reports whether the service's print counter stayed at zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Quadato.QuariLio.QuickPin.Actions.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Resources;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.EServices;
using QPin.Api.P8Addin.Serialization;
using QPin.Diagnostics;
using StringComparison = System.StringComparison;

namespace Quadato.QuariLio.QuickPin.Verifications
{
    public class QuickPinCableVerification : AbstractVerification, IVerification, IMessage
    {
        /// <summary>
        /// Tags every console message this class prints, and also selects which messages
        /// ClearConsoleMessages removes when an inspection starts.
        /// </summary>
        private const int _messageId = 444;
        private const IMessage.Region _messageRegion = IMessage.Region.Externals;

        private ICableConfigurationDescriptorProvider _configurationDescriptorProvider;
        private IP8Service _p8Service;

        /// <summary>
        /// Maps each cable to the plugs reached through its connection definition points. A plug is
        /// added once per matching definition point, so a list can hold the same plug several
        /// times. Cables without plugs still get an empty list. The map is built in collectCables
        /// and set to null in OnEndInspection, so it only holds data while an inspection or a
        /// consistency check is running.
        /// </summary>
        private Dictionary<Cable, List<Plug>> _cableDictionary;
        private CablesWithConnectionsCollector _cablesWithConnectionsCollector;

        /// <summary>
        /// Message registration: a Warning-class message in the Externals region with id 444 and
        /// ordinal 20, under the same creator name as the verification registration below.
        /// </summary>
        public void OnRegister(ref string strCreator, ref IMessage.Region eRegion, ref int iMessageId, ref IMessage.Classification eClassification, ref int iOrdinal)
        {
            strCreator = "QuickPinCableVerification";
            eRegion = _messageRegion;
            iMessageId = _messageId;
            eClassification = IMessage.Classification.Warning;
            iOrdinal = 20;
        }

        /// <summary>
        /// Verification registration, with its own ordinal of 30, separate from the message
        /// ordinal.
        /// </summary>
        public void OnRegister(ref string strName, ref int iOrdinal)
        {
            strName = "QuickPinCableVerification";
            iOrdinal = 30;
        }

        /// <summary>
        /// The order matters here. tryToAccessCableVerificationService sets the gate flag to false
        /// first, so if CheckService throws, the flag stays false and ExecuteInternal skips every
        /// object.
        /// </summary>
        protected override void StartInspectionInternal()
        {
            tryToAccessCableVerificationService();
            ExecuteVerification = true;

            // Without the schema the flag is left false and nothing is collected, so
            // ExecuteInternal returns before it reads the still-unset cable map.
            if (!getService().WasQuickPinSchemaSelected(VerifyCableConfigurationAction.CurrentProject))
            {
                ExecuteVerification = false;
                return;
            }

            collectCablesMetadata(VerifyCableConfigurationAction.CurrentProject);

            // Clearing runs only after collection succeeds. It removes earlier messages with this
            // id, and messages are then unsuppressed, because IsCableWithConfigurationIdConsistent
            // may have left suppression switched on.
            getService().ClearConsoleMessages(VerifyCableConfigurationAction.CurrentProject, _messageId);                       
            getService().SuppressConsoleMessages = false;
        }

        /// <summary>
        /// Hides the base member rather than overriding it. It still runs the base logic, then
        /// drops the cable map so it is not kept between inspections.
        /// </summary>
        public new void OnEndInspection()
        {
            base.OnEndInspection();
            _cableDictionary = null;
        }

        /// <summary>
        /// Called once per inspected object. Only functions of category Cable that are present in
        /// the collected map are validated. Every other object, and every object when the gate flag
        /// is false, is ignored.
        /// </summary>
        protected override void ExecuteInternal(StorableObject storableObject)
        {
            if (!ExecuteVerification)
                return;

            Function function = storableObject as Function;
            if (function == null)
                return;

            if (function.Category != Function.Enums.Category.Cable)
                return;

            // The cast relies on the Category check above: a function of category Cable is handled
            // as a Cable object.
            Cable cable = (Cable)function;

            if (!_cableDictionary.ContainsKey(cable))
                return;

            validateCable(cable);
        }

        /// <summary>
        /// The connection collector runs first, then the cable map. Both must be filled before
        /// validateCable, whose checks read connections and plugs from them.
        /// </summary>
        private void collectCablesMetadata(Quadato.EplApi.DataModel.Project project)
        {
            if (project == null)
                throw new ArgumentNullException("project");

            getCablesWithConnectionsCollector().Collect(project);
            collectCables(project);
        }

        /// <summary>
        /// Validation stops early in three cases: the cable has no configuration id, the provider
        /// forbids validation (this is only logged, not printed to the console), or the cable is
        /// damaged. Otherwise all six checks run and each prints its own message, so one cable can
        /// produce several warnings.
        /// </summary>
        private void validateCable(Cable cable)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            var configurationId = getService().GetTalsaniaConfigurationId(cable);

            if (string.IsNullOrEmpty(configurationId))
                return;

            // A refused cable produces only a log warning. In the on-demand check it therefore
            // adds no print request, and that check reports it as consistent.
            if (!getConfigurationDescriptorProvider().IsCableValidationAllowed(configurationId))
            {
                QPinLog.Warning("Cannot validate cable ({0}) with configurationId= '{1}', because it has been generated in external " +  
                                       "addin session", cable.Properties.FUNC_FULLDEVICETAG, configurationId);
                return;
            }

            var cableConfigurationDescriptor = getConfigurationDescriptorProvider().GetDescriptor(configurationId);
            // The material number only selects the message wording. When it is non-empty, each
            // check formats the variant ending in 2 with this number. When it is empty, the plain
            // message is used.
            var configurationMaterialNumber = getService().GetTalsaniaMaterialNumber(cable);

            // The damage check must come before the plug checks, because getPlugsInRealOrder sorts
            // connections by definition index, and a damaged cable is exactly one where some index
            // is -1.
            if (isCableDamaged(cable))
            {
                getService().PrintConsoleMessage(cable.Project, _messageId,
                                                 StringDefinitions.CONSOLEMESSAGE_MACROHASBEENIRREVERSIBLYCHANGED,
                                                 cable);
                return;
            }

            validateConfigurationMaterialNumber(cable, cableConfigurationDescriptor, configurationMaterialNumber);
            validateCableType(cable, cableConfigurationDescriptor, configurationMaterialNumber);
            validateCablePartNumber(cable, cableConfigurationDescriptor, configurationMaterialNumber);
            validateCableLength(cable, cableConfigurationDescriptor, configurationMaterialNumber);
            validateCableWiresCount(cable, cableConfigurationDescriptor, configurationMaterialNumber);
            validateCablePlugs(cable, cableConfigurationDescriptor, configurationMaterialNumber);
        }

        /// <summary>
        /// A cable counts as damaged as soon as any of its collected connections has no available
        /// definition index (-1). A connection with no definition points makes
        /// getDefinitionPointIndex throw, so the exception passes out of here. A cable with no
        /// connections is not damaged.
        /// </summary>
        private bool isCableDamaged(Cable cable)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            var connections = getCablesWithConnectionsCollector().GetConnections(cable);

            foreach (var connection in connections)
            {
                if (getDefinitionPointIndex(connection) == -1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Re-collects metadata for the opened project, so the check does not depend on an
        /// inspection having run. Console output is suppressed and the service's print-request
        /// counter is reset before validating. The result is true when that counter is still zero
        /// afterwards. Suppression stays on until the next StartInspectionInternal turns it off.
        /// </summary>
        public bool IsCableWithConfigurationIdConsistent(string configurationId)
        {
            if (string.IsNullOrEmpty(configurationId))
                throw new ArgumentException("null or empty", "configurationId");

            collectCablesMetadata((Quadato.EplApi.DataModel.Project)getService().GetOpenedProject());

            getService().SuppressConsoleMessages = true;
            getService().PrintMessageRequestesCount = 0;

            var cable = getCableWithConfigurationId(configurationId);

            // A configuration id that matches no collected cable is treated as a caller error, not
            // as an inconsistent cable.
            if (cable == null)
                throw new InvalidOperationException("cannot find cable with configuration id= " + configurationId);

            validateCable(cable);

            return getService().PrintMessageRequestesCount == 0;
        }

        /// <summary>
        /// Linear search over the map keys that returns the first cable whose configuration id
        /// matches case-insensitively. If several cables share an id, which one is found depends on
        /// the dictionary's enumeration order.
        /// </summary>
        private Cable getCableWithConfigurationId(string configurationId)
        {
            if (String.IsNullOrEmpty(configurationId))
                throw new ArgumentException("null or empty", "configurationId");

            foreach (var entry in _cableDictionary)
            {
                var currentConfigurationId = getService().GetTalsaniaConfigurationId(entry.Key);

                if (String.Compare(currentConfigurationId, configurationId, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return entry.Key;
            }

            return null;
        }

        /// <summary>
        /// One filter object is reused. Plugs are gathered first so their cables receive plug
        /// lists, then all Cable functions are added so that cables without plugs also appear, with
        /// empty lists.
        /// </summary>
        private void collectCables(Quadato.EplApi.DataModel.Project project)
        {
            _cableDictionary = new Dictionary<Cable, List<Plug>>();
            var finder = new DMObjectsFinder(project);
            var filter = new FunctionsFilter();
            filter.Category = Function.Enums.Category.Plug;
            var functions = finder.GetFunctions(filter);

            collectCablesWithPlugs(functions);
            
            filter.Category = Function.Enums.Category.Cable;
            functions = finder.GetFunctions(filter);

            collectAnyCables(functions);
        }

        /// <summary>
        /// Adds only missing keys, so plug lists already collected from plugs are kept. Each
        /// function is cast to Cable, relying on the Cable category filter the caller applied.
        /// </summary>
        private void collectAnyCables(IEnumerable<Function> functions)
        {
            if (functions == null)
                throw new ArgumentNullException("functions");

            foreach (var function in functions)
            {
                var cable = (Cable)function;

                if (!_cableDictionary.ContainsKey(cable))
                    _cableDictionary[cable] = new List<Plug>();
            }
        }
        
        /// <summary>
        /// Walks plug, then pin, then connection, then definition point. Every definition point
        /// that names a cable appends the plug to that cable's list. For example, a plug with two
        /// pins, each wired once through cable C, is added to C's list twice. getPlugStrips later
        /// collapses such repeats by strip.
        /// </summary>
        private void collectCablesWithPlugs(IEnumerable<Function> functions)
        {
            if (functions == null)
                throw new ArgumentNullException("functions");

            foreach (Plug plug in functions)
            {
                foreach (var pin in plug.Pins)
                {
                    foreach (var connection in pin.Connections)
                    {
                        foreach (var connectionDefinitionPoint in connection.ConnectionDefPoints)
                        {
                            var cable = connectionDefinitionPoint.CableDefinitionLine;

                            if (cable == null)
                                continue;

                            if (!_cableDictionary.ContainsKey(cable))
                                _cableDictionary[cable] = new List<Plug>();

                            _cableDictionary[cable].Add(plug);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The comparison is case-insensitive and invariant. A cable whose type differs from the
        /// descriptor's CableType in any other way gets one message.
        /// </summary>
        private void validateCableType(Cable cable,
                                       CableConfigurationDescriptor cableConfigurationDescriptor,
                                       string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            string textMessage = string.IsNullOrEmpty(configurationMaterialNumber) ? 
                StringDefinitions.CONSOLEMESSAGE_CABLETYPEISDIFFERENT 
                :
                string.Format(CultureInfo.InvariantCulture , StringDefinitions.CONSOLEMESSAGE_CABLETYPEISDIFFERENT2, 
                    configurationMaterialNumber);

            if (String.Compare(cable.Properties.FUNC_CABLETYPE, cableConfigurationDescriptor.CableType, StringComparison.InvariantCultureIgnoreCase) != 0)
                getService().PrintConsoleMessage(cable.Project, _messageId, textMessage, cable);
        }

        /// <summary>
        /// The wire count is the number of connections the collector recorded for the cable. For
        /// example, 4 collected connections against a descriptor count of 5 gives one message.
        /// </summary>
        private void validateCableWiresCount(Cable cable, CableConfigurationDescriptor cableConfigurationDescriptor,
                                             string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            string textMessage = string.IsNullOrEmpty(configurationMaterialNumber) ?
               StringDefinitions.CONSOLEMESSAGE_CABLEWIRECOUNTISDIFFERENT
               :
               string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEWIRECOUNTISDIFFERENT2,
                   configurationMaterialNumber);

            if (getCablesWithConnectionsCollector().GetConnections(cable).Count != cableConfigurationDescriptor.CableWireCount)
                getService().PrintConsoleMessage(cable.Project, _messageId, textMessage, cable);
        }

        /// <summary>
        /// Lengths are compared as strings, ignoring case, not as numbers. A value of "1.5" against
        /// "1.50" therefore counts as different and prints a message.
        /// </summary>
        private void validateCableLength(Cable cable, 
                                         CableConfigurationDescriptor cableConfigurationDescriptor,
                                         string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            string textMessage = string.IsNullOrEmpty(configurationMaterialNumber) ?
                StringDefinitions.CONSOLEMESSAGE_CABLELENGTHISDIFFERENT
                :
                string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLELENGTHISDIFFERENT2,
                    configurationMaterialNumber);

            if (String.Compare(cable.Properties.FUNC_CABLELENGTH_VALUE, cableConfigurationDescriptor.CableLength, StringComparison.InvariantCultureIgnoreCase) != 0)
                getService().PrintConsoleMessage(cable.Project, _messageId, textMessage, cable);
        }

        /// <summary>
        /// Only the first article reference is compared with the descriptor part number. A cable
        /// with no article reference always gets the message.
        /// </summary>
        private void validateCablePartNumber(Function cable, 
                                             CableConfigurationDescriptor cableConfigurationDescriptor,
                                             string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            string textMessage = string.IsNullOrEmpty(configurationMaterialNumber) ?
                StringDefinitions.CONSOLEMESSAGE_CABLEPARTNUMBERISDIFFERENT
                :
                string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEPARTNUMBERISDIFFERENT2,
                    configurationMaterialNumber);

            if (cable.ArticleReferences.Length > 0)
            {
                var articleReference = cable.ArticleReferences[0];
                if (String.Compare(cableConfigurationDescriptor.CablePartNumber, articleReference.PartNr, StringComparison.InvariantCultureIgnoreCase) != 0)
                    getService().PrintConsoleMessage(cable.Project, _messageId, textMessage, cable);
            }
            else
                getService().PrintConsoleMessage(cable.Project, _messageId, textMessage, cable);
        }

        /// <summary>
        /// The cable's configuration material number is compared case-insensitively with the
        /// descriptor's MaterialNumber. This check always uses the plain message text, without the
        /// formatted variant.
        /// </summary>
        private void validateConfigurationMaterialNumber(StorableObject cable, CableConfigurationDescriptor cableConfigurationDescriptor, string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            if (String.Compare(cableConfigurationDescriptor.MaterialNumber, configurationMaterialNumber, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                getService().PrintConsoleMessage(cable.Project, _messageId, StringDefinitions.CONSOLEMESSAGE_CABLEMATERIALNUMBERISDIFFERENT, cable);
                getService().PrintConsoleMessage(cable.Project, _messageId, StringDefinitions.CONSOLEMESSAGE_CABLEMATERIALNUMBERISDIFFERENT, cable);
            }
        }

        /// <summary>
        /// First the number of distinct plug strips is compared with the descriptor's strip count,
        /// and a mismatch ends the check with one message. Otherwise each strip must find
        /// descriptors with its part number, then one with the same plug numbering, then is checked
        /// for wiring. Strip-level messages are attached to the strip rather than the cable.
        /// </summary>
        private void validateCablePlugs(Cable cable, CableConfigurationDescriptor cableConfigurationDescriptor, 
                                        string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            var cablePlugsString = (!string.IsNullOrEmpty(configurationMaterialNumber)) ?
                string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEPLUGSCOUNTISDIFFERENT2,
                    configurationMaterialNumber)
                :
                StringDefinitions.CONSOLEMESSAGE_CABLEPLUGSCOUNTISDIFFERENT;

            var plugPartNumberString = (!string.IsNullOrEmpty(configurationMaterialNumber)) ? 
                string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEPLUGPARTNUMBERISDIFFERENT2, 
                    configurationMaterialNumber)
                :
                StringDefinitions.CONSOLEMESSAGE_CABLEPLUGPARTNUMBERISDIFFERENT;

            var pinNumberString = (!string.IsNullOrEmpty(configurationMaterialNumber)) ?
                string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEPLUGPINNUMBERISDIFFERENT2,
                    configurationMaterialNumber)
                :
                StringDefinitions.CONSOLEMESSAGE_CABLEPLUGPINNUMBERISDIFFERENT;

            // Keys are distinct plug strips, so repeated plugs in the cable's list count once. For
            // example, six plug entries from two strips give a count of 2.
            var plugStrips = getPlugStrips(cable);

            if (plugStrips.Count != cableConfigurationDescriptor.PlugStrips.Count)
            {
                getService().PrintConsoleMessage(cable.Project, _messageId, cablePlugsString, cable);
                return;
            }

            foreach (var entry in plugStrips)
            {
                var plugStrip = entry.Key;
                // A strip with no article reference has a null part number. String.Compare treats
                // two nulls as equal, so such a strip only matches descriptors whose PartNumber is
                // also null.
                var plugStripPartNr = entry.Value != null ? entry.Value.PartNr : null;

                var theSamePartNumberPlugStripDescriptors =
                    getTheSamePartNumberPlugStripDescriptors(cableConfigurationDescriptor, plugStripPartNr);

                if (theSamePartNumberPlugStripDescriptors.Count == 0)
                {
                    getService().PrintConsoleMessage(plugStrip.Project, _messageId, plugPartNumberString, plugStrip);
                    continue;
                }

                var exactlyTheSamePlugStripDescriptor = getExactlyTheSamePlugStripDescriptor(theSamePartNumberPlugStripDescriptors, cable,
                    plugStrip);

                if (exactlyTheSamePlugStripDescriptor == null)
                {
                    getService().PrintConsoleMessage(entry.Key.Project, _messageId, pinNumberString, entry.Key);
                    continue;
                }
                
                validatePlugStripWirings(cable, plugStrip, exactlyTheSamePlugStripDescriptor, configurationMaterialNumber);
               
                // Removing the matched descriptor stops a later strip in this loop from matching
                // it again. This changes the PlugStrips list of the descriptor object the provider
                // returned.
                cableConfigurationDescriptor.PlugStrips.Remove(exactlyTheSamePlugStripDescriptor);
            }
        }

        /// <summary>
        /// Walks plugs in connection order alongside the descriptor's plugs. For each pin wired
        /// within this cable, the set of plug numbers it targets must equal the descriptor plug's
        /// TargetPlugs. The first difference stops both loops, and at most one message is printed
        /// for the strip.
        /// </summary>
        private void validatePlugStripWirings(Cable cable, PlugStrip plugStrip,
                                              PlugStripDescriptor exactlyTheSamePlugStripDescriptor,
                                              string configurationMaterialNumber)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (plugStrip == null)
                throw new ArgumentNullException("plugStrip");

            if (exactlyTheSamePlugStripDescriptor == null)
                throw new ArgumentNullException("exactlyTheSamePlugStripDescriptor");

            var cableInternalConnectionsAreNotTheSameString = (!string.IsNullOrEmpty(configurationMaterialNumber))
                ? string.Format(CultureInfo.InvariantCulture, StringDefinitions.CONSOLEMESSAGE_CABLEINTERNALCONNECTIONSAREDIFFERENT2,
                    configurationMaterialNumber)
                : StringDefinitions.CONSOLEMESSAGE_CABLEINTERNALCONNECTIONSAREDIFFERENT;
           
            var plugsInRealOrder = getPlugsInRealOrder(cable, plugStrip);
            var plugCount = Math.Min(plugsInRealOrder.Count, exactlyTheSamePlugStripDescriptor.Plugs.Count);
            var pinsDiffer = false;

            for (var plugIndex = 0; plugIndex < plugCount; plugIndex++)
            {
                if (pinsDiffer) break;

                var plug = plugsInRealOrder[plugIndex];
                // Plug positions map one to one onto descriptor plugs by index; the descriptor was
                // chosen because its plug count equals the strip's plug count. Wires beyond that
                // count (several wires per plug, shield wires) are not compared, as in
                // getExactlyTheSamePlugStripDescriptor.
                var plugDescriptor = exactlyTheSamePlugStripDescriptor.Plugs[plugIndex];

                foreach (var pin in plug.Pins)
                {
                    // Pins whose connections do not run as wires in this cable are skipped, so
                    // wiring outside the cable is never compared.
                    if (!targetPinHasConnectionsWithinCable(cable, pin))
                        continue;

                    var targetPinPlugs = getTargetPinPlugs(pin);
                    var targetPlugsCount = targetPinPlugs.Count;

                    // The counts must match before any numbers are compared, because the search
                    // below only checks that each target number is present. For example, targets
                    // "3","5" against descriptor numbers "5","3" pass, while "3" alone against
                    // "3","5" fails here.
                    if (targetPlugsCount == plugDescriptor.TargetPlugs.Count)
                    {
                        for (var targetPlugIndex = 0;
                             targetPlugIndex < targetPlugsCount;
                             targetPlugIndex++)
                        {
                            var targetPinPlug = targetPinPlugs[targetPlugIndex];

                            // Plug numbers are read as strings with the L___ language code and
                            // compared case-insensitively with the descriptor's Number values.
                            var targetPinPlugString = targetPinPlug.Properties.FUNC_PINORTERMINALNUMBER.ToString(ISOCode.Language.L___);

                            var matchingTarget = plugDescriptor.TargetPlugs.Find(descriptor => String.Compare(targetPinPlugString, descriptor.Number, StringComparison.InvariantCultureIgnoreCase) == 0);

                            if (matchingTarget != null)
                                continue;

                            pinsDiffer = true;
                            break;
                        }
                    }
                    else
                    {
                        pinsDiffer = true;
                        break;
                    }
                }
            }

            if (pinsDiffer)
            {
                getService().PrintConsoleMessage(cable.Project, _messageId, cableInternalConnectionsAreNotTheSameString,
                                                 cable);
            }
        }

        /// <summary>
        /// Collects the parent function of each target pin when that parent is a Plug. Targets on
        /// other function types are dropped, so the list can be shorter than TargetPins.
        /// </summary>
        private static List<Plug> getTargetPinPlugs(Pin pin)
        {
            if (pin == null)
                throw new ArgumentNullException("pin");

            var targetPinPlugs = new List<Plug>();

            foreach (var targetPin in pin.TargetPins)
            {
                var targetPinPlug = targetPin.ParentFunction as Plug;

                if (targetPinPlug != null)
                    targetPinPlugs.Add(targetPinPlug);
            }

            return targetPinPlugs;
        }

        /// <summary>
        /// Returns true when some connection of the pin is a wire in a cable and has a definition
        /// point whose cable has the same PROPUSER_DBOBJECTID text as the given cable. Cables are
        /// matched by that id string, not by object reference.
        /// </summary>
        private static bool targetPinHasConnectionsWithinCable(Cable cable, Pin targetPin)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            if (targetPin == null)
                throw new ArgumentNullException("targetPin");

            if (targetPin.Connections.Length == 0)
                return false;

            foreach (var targetPinConnection in targetPin.Connections)
            {
                if (targetPinConnection.ConnectionDefPoints.Length == 0 || !targetPinConnection.IsWireInCable)
                    continue;

                foreach (var connectionDefinitionPoint in targetPinConnection.ConnectionDefPoints)
                {
                    if (connectionDefinitionPoint.CableDefinitionLine == null)
                        continue;

                    if (connectionDefinitionPoint.CableDefinitionLine.Properties.PROPUSER_DBOBJECTID.ToString() ==
                        cable.Properties.PROPUSER_DBOBJECTID.ToString())
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first candidate whose plug count equals the strip's plug count and whose
        /// plug numbers, position by position, equal the numbers of the plugs in connection order.
        /// For example, descriptor plugs "1","2" match real-order plugs "1","2" but not "2","1".
        /// Positions with no plug in real order compare against an empty string. Returns null if no
        /// candidate matches.
        /// </summary>
        private PlugStripDescriptor getExactlyTheSamePlugStripDescriptor(List<PlugStripDescriptor> theSamePartNrDescriptors,
                                                                       Cable cable, PlugStrip plugStrip)
        {
            if (theSamePartNrDescriptors == null)
                throw new ArgumentNullException("theSamePartNrDescriptors");

            if (cable == null)
                throw new ArgumentNullException("cable");

            if (plugStrip == null)
                throw new ArgumentNullException("plugStrip");

            return theSamePartNrDescriptors.Find(originalDescriptor =>
                   {
                       var originalPlugs = originalDescriptor.Plugs;
                       var originalPlugCount = originalPlugs.Count;

                       if (originalPlugCount != plugStrip.Plugs.Length)
                           return false;

                       // Recomputed for every candidate that passes the count test. The result
                       // depends only on the cable and the strip.
                       var plugsInRealOrder = getPlugsInRealOrder(cable, plugStrip);

                       for (var plugIndex = 0; plugIndex < originalPlugCount; plugIndex++)
                       {
                           var plugDescriptor = originalPlugs[plugIndex];
                           var pinDescriptorNumber = plugDescriptor.Number;
                           var plugNumber = plugIndex < plugsInRealOrder.Count
                                ? plugsInRealOrder[plugIndex].Properties.FUNC_PINORTERMINALNUMBER.ToString(ISOCode.Language.L___)
                                : "";

                           var isTheSamePlugNumber = String.Compare(pinDescriptorNumber, plugNumber,
                                                                    StringComparison.InvariantCultureIgnoreCase) == 0;

                           if (!isTheSamePlugNumber)
                               return false;
                       }

                       return true;
                   });
        }

        /// <summary>
        /// Orders the cable's connections by definition index, then takes from each one the end
        /// plug that belongs to the strip, trying the start end first. The sort works on the list
        /// returned by GetConnections. For example, connections with indices 3, 1 and 2 contribute
        /// their plugs in the order of indices 1, 2 and 3.
        /// </summary>
        private List<Plug> getPlugsInRealOrder(Cable cable, PlugStrip plugStrip)
        {
            if (plugStrip == null)
                throw new ArgumentNullException("plugStrip");

            if (cable == null)
                throw new ArgumentNullException("cable");

            var plugsInRealOrder = new List<Plug>();
            var connections = getCablesWithConnectionsCollector().GetConnections(cable);

            connections.Sort((connectionA, connectionB) =>
                             getDefinitionPointIndex(connectionA).CompareTo(
                                getDefinitionPointIndex(connectionB)));

            foreach (var connection in connections)
            {
                var startPlug = connection.StartSymbolReference as Plug;
                var endPlug = connection.EndSymbolReference as Plug;
                var isPlugFound = false;
                
                if (plugBelongsToPlugStrip(plugStrip, startPlug))
                {
                    plugsInRealOrder.Add(startPlug);
                    isPlugFound = true;
                }
                else if (plugBelongsToPlugStrip(plugStrip, endPlug))
                {
                    plugsInRealOrder.Add(endPlug);
                    isPlugFound = true;
                }

                if (isPlugFound)
                    continue;

                // When neither end is a plug of this strip, an end that is not a Plug at all is
                // checked for a shield. The shield's plug is added without checking which strip it
                // is on. When both ends are Plugs of other strips, nothing is added.
                Plug plugOfShielding = null;

                if (startPlug == null)
                    plugOfShielding = getPlugOfShielding(connection.StartSymbolReference);

                else if (endPlug == null)
                    plugOfShielding = getPlugOfShielding(connection.EndSymbolReference);
                
                if (plugOfShielding != null)
                    plugsInRealOrder.Add(plugOfShielding);
            }

            return plugsInRealOrder;
        }

        /// <summary>
        /// Returns the index from the first definition point for which the service reports one as
        /// available, so the order of the points matters. Returns -1 when none has an index. That
        /// -1 is what isCableDamaged treats as damage.
        /// </summary>
        private int getDefinitionPointIndex(Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (connection.ConnectionDefPoints.Length == 0)
                throw new InvalidOperationException("connection must have at least one connection definition point");

            foreach (var connectionDefinitionPoint in connection.ConnectionDefPoints)
            {
                if (getService().IsConnectionDefinitionIndexAvailable(connectionDefinitionPoint))
                {
                    return getService().GetConnectionDefinitionIndex(connectionDefinitionPoint);
                }
            }

            return -1;
        }

        /// <summary>
        /// For a Shield function, returns the parent of the first target pin of its first pin that
        /// has targets, cast to Plug, which is null if that parent is not a Plug. Any other symbol
        /// reference gives null.
        /// </summary>
        private static Plug getPlugOfShielding(SymbolReference symbolReference)
        {
            if (symbolReference == null)
                throw new ArgumentNullException("symbolReference");

            var function = symbolReference as Function;

            if (function != null && function.Category == Function.Enums.Category.Shield)
            {
                foreach (var pin in function.Pins)
                    foreach (var targetPin in pin.TargetPins)
                        return targetPin.ParentFunction as Plug;
            }

            return null;
        }

        /// <summary>
        /// Returns every descriptor whose PartNumber equals the strip's part number, ignoring case.
        /// An empty result makes validateCablePlugs report a part-number mismatch for the strip.
        /// </summary>
        private static List<PlugStripDescriptor> getTheSamePartNumberPlugStripDescriptors(CableConfigurationDescriptor cableConfigurationDescriptor, string plugStripPartNr)
        {
            if (cableConfigurationDescriptor == null)
                throw new ArgumentNullException("cableConfigurationDescriptor");

            return cableConfigurationDescriptor.PlugStrips.FindAll(
                originalDescriptor => String.Compare(originalDescriptor.PartNumber, plugStripPartNr, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// Builds the distinct plug strips from the cable's collected plugs, each paired with its
        /// first article reference or null. Plugs without a strip are ignored. The map lookup
        /// assumes the cable was collected, which ExecuteInternal and getCableWithConfigurationId
        /// both ensure.
        /// </summary>
        private Dictionary<PlugStrip, ArticleReference> getPlugStrips(Cable cable)
        {
            if (cable == null)
                throw new ArgumentNullException("cable");

            var plugStrips = new Dictionary<PlugStrip, ArticleReference>();

            foreach (var plug in _cableDictionary[cable])
            {
                var plugStrip = plug.PlugStrip;

                if (plugStrip == null)
                    continue;
                
                plugStrips[plugStrip] = plugStrip.ArticleReferences.Length > 0 ? plugStrip.ArticleReferences[0] : null;
            }

            return plugStrips;
        }

        /// <summary>
        /// A plug belongs to the strip when its parent function has the same PROPUSER_DBOBJECTID
        /// text as the strip. A null plug never belongs.
        /// </summary>
        private static bool plugBelongsToPlugStrip(PlugStrip plugStrip, Plug plug)
        {
            if (plugStrip == null)
                throw new ArgumentNullException("plugStrip");

            return (plug != null &&
                    plug.ParentFunction.Properties.PROPUSER_DBOBJECTID.ToString(ISOCode.Language.L___) ==
                    plugStrip.Properties.PROPUSER_DBOBJECTID.ToString(ISOCode.Language.L___));
        }

        /// <summary>
        /// The flag is lowered before the service check, so a failing check leaves verification
        /// disabled.
        /// </summary>
        private void tryToAccessCableVerificationService()
        {
            ExecuteVerification = false;
            getConfigurationDescriptorProvider().CheckService();
        }

        /// <summary>
        /// Created on first use and then reused for the life of this object. The verification pass
        /// and IsCableWithConfigurationIdConsistent share this instance and therefore its
        /// suppression flag and print counter.
        /// </summary>
        private IP8Service getService()
        {
            return _p8Service ?? (_p8Service = new P8Service());
        }

        private ICableConfigurationDescriptorProvider getConfigurationDescriptorProvider()
        {
            return _configurationDescriptorProvider ?? (_configurationDescriptorProvider = new CableConfigurationDescriptorProvider());
        }

        /// <summary>
        /// Created on first use and kept. collectCablesMetadata refills it through Collect each
        /// time before its connections are read.
        /// </summary>
        private CablesWithConnectionsCollector getCablesWithConnectionsCollector()
        {
            return _cablesWithConnectionsCollector ?? (_cablesWithConnectionsCollector = new CablesWithConnectionsCollector());
        }
    }
}

/*
 * Wraps calls into the host platform API behind IP8Service. Each public method casts its object
 * arguments to the platform types, then reads or writes numbered function properties, walks the
 * current selection, runs named actions, or posts and removes project console messages. Most
 * property text goes through getPropertyValueString in the neutral language, which turns missing
 * and empty values into null. Console messages share one region constant, so PrintConsoleMessage
 * and ClearConsoleMessages address the same group. An instance keeps state only for message
 * suppression and a running count of print requests.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    using System;
    using Quadato.EplApi.DataModel.EObjects;
    using Quadato.EplApi.ApplicationFramework;
    using Quadato.EplApi.EServices;
    using Quadato.EplApi.DataModel;
    using System.Globalization;
    using Quadato.EplApi.HEServices;
    using System.Collections.Generic;
    using QPin.Diagnostics;
    using Quadato.EplApi.Base;
    using Quadato.EplApi.DataModel.Graphics;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;
    using FunctionProperty = Quadato.EplApi.DataModel.Properties.Function;


    /// <summary>
    /// Adapter over the QUADATO API. Public methods take object and throw ArgumentException when the
    /// argument isn't the expected P8 type.
    /// </summary>
    public class P8Service : IP8Service
    {
        /// <summary>
        /// Uses the same property id as _configurationIdPropertyEnum, so the connection point index
        /// and the configuration id read one property.
        /// </summary>
        private const FunctionProperty _connectionDefPointIndexPropertyEnum = (FunctionProperty)40243;
        /// <summary>
        /// Marks a function as carrying a configuration. GetSelectedTalsaniaCable skips functions
        /// where it is empty, and RemoveTalsaniaMetadataFromCable clears it before touching the
        /// synchronization data.
        /// </summary>
        private const FunctionProperty _configurationIdPropertyEnum = (FunctionProperty)40243;
        /// <summary>
        /// Written by SetSynchronizationData, read by GetSynchronizationData and cleared by
        /// RemoveTalsaniaMetadataFromCable, always on cables.
        /// </summary>
        private const FunctionProperty _synchronizationDataPropertyEnum = (FunctionProperty)40244;
        private const FunctionProperty _talsaniaCableOuterDiameterPropertyEnum = (FunctionProperty)40245;
        /// <summary>
        /// Every message this class posts goes into this one region, and ClearConsoleMessages
        /// removes only messages whose group matches it.
        /// </summary>
        private const IMessage.Region _messageRegion = (IMessage.Region)999;
        /// <summary>
        /// Used for every localized property read and write in this class, so a value written by
        /// one method is read back from the same language entry by another.
        /// </summary>
        private const ISOCode.Language _neutralLanguage = ISOCode.Language.L___;

        /// <summary>
        /// Created once per instance and reused by each instance PrintConsoleMessage call.
        /// </summary>
        private readonly MessageManager _messageManager;
        /// <summary>
        /// When true, PrintConsoleMessage still validates its arguments and counts the request, but
        /// posts nothing.
        /// </summary>
        private bool _suppressConsoleMessages;
        /// <summary>
        /// Incremented by each instance PrintConsoleMessage call that passes validation. The setter
        /// lets callers reset it, for example to 0 before a run.
        /// </summary>
        private int _printMessageRequestesCount;

        public P8Service()
        {
            this._messageManager = new MessageManager();
        }

        public bool SuppressConsoleMessages
        {
            get { return this._suppressConsoleMessages; }
            set { this._suppressConsoleMessages = value; }
        }

        public int PrintMessageRequestesCount
        {
            get { return this._printMessageRequestesCount; }
            set { this._printMessageRequestesCount = value; }
        }

        /// <summary>
        /// Matching messages are collected first and removed afterwards, so the collection isn't
        /// changed while it is being enumerated.
        /// </summary>
        public void ClearConsoleMessages(object project, int messageId)
        {
            // A null argument also fails this cast and raises ArgumentException, not
            // ArgumentNullException.
            var p8Project = project as Project;
            if (p8Project == null)
            {
                throw new ArgumentException("project is not P8 api object");
            }
            var messages = new PrjMessagesCollection(p8Project);

            var toRemove = new List<BaseProjectMessage>();
            foreach (BaseProjectMessage message in messages)
            {
                if (message == null)
                {
                    continue;
                }

                // Both group and id must match, so a message with the same id in another region is
                // kept.
                if (message.GetGroup() != _messageRegion || message.GetId() != messageId)
                {
                    continue;
                }

                toRemove.Add(message);
            }

            foreach (var messageToRemove in toRemove)
            {
                // Each failure is logged and the loop goes on, so one message that can't be
                // removed doesn't stop the rest.
                try
                {
                    messages.Remove(messageToRemove);
                }
                catch (Exception ex)
                {
                    QPinLog.Error("Exception while removing console messages of id='{0}' failed.\n\tException: {1}.", messageId, ex);
                }
            }
        }

        public void ExecuteAction(string actionName)
        {
            var mgr = new ActionManager();
            // A name with no registered action throws InvalidOperationException here instead of
            // failing later in Execute.
            var action = mgr.FindAction(actionName);
            if (action == null)
            {
                throw new InvalidOperationException("couldnt find action with name: " + actionName);
            }

            // The action runs with an empty context, so it receives no parameters.
            var context = new ActionCallingContext();
            action.Execute(context);
        }

        /// <summary>
        /// Prefers the cable's own diameter property, then the first article's outer diameter, and
        /// falls back to "0". A comma decimal becomes a dot, so "12,5" returns "12.5".
        /// </summary>
        public string GetCableOuterDiameter(object cable)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }

            var p8Cable = cable as Cable;
            if (p8Cable == null)
            {
                throw new ArgumentException("cable is not P8 api cable object");
            }

            var outerDiameter = getPropertyValueString(p8Cable.Properties[_talsaniaCableOuterDiameterPropertyEnum]);
            if (!String.IsNullOrEmpty(outerDiameter))
            {
                // Trim runs after the comma swap, so surrounding spaces in the property text are
                // dropped too, as in " 8,0 " returning "8.0".
                return outerDiameter.Replace(',', '.').Trim();
            }

            // Only the first article reference is consulted. Later articles are never read, even
            // when the first has no diameter.
            if (p8Cable.ArticleReferences.Length > 0)
            {
                Article article = p8Cable.ArticleReferences[0].Article;
                if (article != null)
                {
                    var outerDiameterArticleProp = getPropertyValueString(article.Properties.ARTICLE_OUTERDIAMETER);
                    if (!String.IsNullOrEmpty(outerDiameterArticleProp))
                    {
                        return outerDiameterArticleProp.Replace(',', '.').Trim();
                    }
                }
            }

            // Returned as text rather than null, so callers get a string even when neither source
            // has a value.
            return "0";
        }


        /// <summary>
        /// Unparsable index text yields 0, because the TryParse result is ignored.
        /// </summary>
        public int GetConnectionDefinitionIndex(object connectionDefinitionPoint)
        {
            if (connectionDefinitionPoint == null)
            {
                throw new ArgumentNullException("connectionDefinitionPoint");
            }

            var p8Point = connectionDefinitionPoint as ConnectionDefinitionPoint;
            if (p8Point == null)
            {
                throw new ArgumentException("connectionDefPoint is not P8 api connectionDefPoint object");
            }

            string indexValue = getPropertyValueString(p8Point.Properties[_connectionDefPointIndexPropertyEnum]);
            // IsConnectionDefinitionIndexAvailable makes the same emptiness test without throwing,
            // so calling it first avoids this exception.
            if (String.IsNullOrEmpty(indexValue))
            {
                throw new InvalidOperationException("connectionDefinitionPoint doesn't have set index property (#43)");
            }

            int index;
            // NumberStyles.Integer allows surrounding whitespace and a sign, so " 7 " yields 7 and
            // "-2" yields -2, while "7a" yields 0.
            Int32.TryParse(indexValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index);
            return index;
        }

        /// <summary>
        /// Starts the interactive macro insertion through the named action. If that action isn't
        /// found, action is null and Execute throws.
        /// </summary>
        public void InsertMacro(string macroFilePath)
        {
            if (String.IsNullOrEmpty(macroFilePath))
            {
                throw new ArgumentException("null or empty", "macroFilePath");
            }

            var mgr = new ActionManager();
            var action = mgr.FindAction("XGedStartInteractionAction");
            var context = new ActionCallingContext();
            // Parameters are passed by name: the interaction to start goes in Name and the macro
            // path in filename.
            context.AddParameter("Name", "XMIaInsertMacro");
            context.AddParameter("filename", macroFilePath);
            action.Execute(context);
        }

        public bool IsConnectionDefinitionIndexAvailable(object connectionDefinitionPoint)
        {
            if (connectionDefinitionPoint == null)
            {
                throw new ArgumentNullException("connectionDefinitionPoint");
            }

            var p8Point = connectionDefinitionPoint as ConnectionDefinitionPoint;
            if (p8Point == null)
            {
                throw new ArgumentException("connectionDefPoint is not P8 api connectionDefPoint object");
            }

            string indexValue = getPropertyValueString(p8Point.Properties[_connectionDefPointIndexPropertyEnum]);
            return !String.IsNullOrEmpty(indexValue);
        }

        public bool IsProjectPageOpened()
        {
            var selectionSet = new SelectionSet();

            // Passing false keeps the lookup from showing a project selection prompt.
            object project = selectionSet.GetCurrentProject(false);
            if (project == null)
            {
                return false;
            }

            // A project can be current and the method still returns false when no page is
            // selected.
            return selectionSet.GetSelectedPages().Length > 0;
        }

        public string GetTalsaniaConfigurationId(object function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            var p8Function = function as Function;
            if (p8Function == null)
            {
                throw new ArgumentException("function is not P8 function object");
            }

            // Returns null, not an empty string, when the property is missing or empty.
            return getPropertyValueString(p8Function.Properties[_configurationIdPropertyEnum]);
        }

        /// <summary>
        /// Reads supplementary field index 1 of the function. A null argument throws
        /// ArgumentException here, not ArgumentNullException.
        /// </summary>
        public string GetTalsaniaMaterialNumber(object function)
        {
            var p8Function = function as Function;
            if (p8Function == null)
            {
                throw new ArgumentException("function is not P8 function object");
            }
            // Like the other getters, a missing or empty field gives null.
            return getPropertyValueString(p8Function.Properties.FUNC_SUPPLEMENTARYFIELD[1]);
        }

        public string GetSynchronizationData(object cable)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }

            var p8Cable = cable as Cable;
            if (p8Cable == null)
            {
                throw new ArgumentException("cable is not P8 api cable object");
            }

            // Returns an empty string instead of null when the property text is null.
            return p8Cable.Properties[_synchronizationDataPropertyEnum].ToString(_neutralLanguage) ?? string.Empty;
        }

        public object GetOpenedProject()
        {
            var selectionSet = new SelectionSet();
            // The platform project is returned as object, so callers can hand it back to methods
            // such as PrintConsoleMessage or WasQuickPinSchemaSelected. Null means no project is
            // current.
            return selectionSet.GetCurrentProject(false);
        }

        /// <summary>
        /// Only the first selected function that carries a configuration id is examined. It returns
        /// that function if it is a cable, otherwise the first cable definition line found on its
        /// connections, else null.
        /// </summary>
        public object GetSelectedTalsaniaCable()
        {
            var selectionSet = new SelectionSet();
            StorableObject[] selection = selectionSet.Selection;
            if (selection.Length > 0)
            {
                foreach (StorableObject selectionObject in selection)
                {
                    var selectedFunction = selectionObject as Function;
                    if (selectedFunction == null)
                    {
                        continue;
                    }

                    // Functions without a configuration id are skipped and don't end the search.
                    PropertyValue functionConfigurationIdPropertyValue = selectedFunction.Properties[_configurationIdPropertyEnum];
                    if ((functionConfigurationIdPropertyValue == null) || functionConfigurationIdPropertyValue.IsEmpty)
                    {
                        continue;
                    }

                    // A selected cable is returned directly, without looking at its connections.
                    var cable = selectedFunction as Cable;
                    if (cable != null)
                    {
                        return cable;
                    }

                    var connections = selectedFunction.Connections;
                    // Connections and their definition points are walked in order, and the first
                    // point with a cable definition line wins. For two connections, a line on the
                    // first connection is returned even if the second also has one.
                    foreach (Connection connection in connections)
                    {
                        var connectionDefPoints = connection.ConnectionDefPoints;
                        foreach (ConnectionDefinitionPoint connectionDef in connectionDefPoints)
                        {
                            if (connectionDef.CableDefinitionLine != null)
                            {
                                return connectionDef.CableDefinitionLine;
                            }
                        }
                    }

                    // Stops after the first matching function, even when it yielded no cable.
                    break;
                }
            }

            return null;
        }

        public void SetSynchronizationData(object cable, string synchronizationData)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }

            // Empty text is rejected, so this method can't clear the data.
            // RemoveTalsaniaMetadataFromCable writes the empty string instead.
            if (String.IsNullOrEmpty(synchronizationData))
            {
                throw new ArgumentException("null or empty", "synchronizationData");
            }

            var p8Cable = cable as Cable;
            if (p8Cable == null)
            {
                throw new ArgumentException("cable is not P8 api cable object");
            }

            var synchronizationProperty = p8Cable.Properties[_synchronizationDataPropertyEnum];
            // Writes the neutral-language entry that GetSynchronizationData reads back.
            synchronizationProperty.SetString(synchronizationData, _neutralLanguage);
        }

        /// <summary>
        /// False if any selected object isn't a function, and also false for an empty selection.
        /// </summary>
        public bool SomeSchemeElementsAreSelected()
        {
            var selectionSet = new SelectionSet();
            var selection = selectionSet.Selection;
            // For a selection of two functions and one other object, the loop reaches the other
            // object and returns false, whatever its position.
            foreach (StorableObject selectionObject in selection)
            {
                var selectedFunction = selectionObject as Function;
                if (selectedFunction == null)
                {
                    return false;
                }
            }

            return selection.Length > 0;
        }

        public void PrintConsoleMessage(object project, int errorNumber, string message, object messageOwner)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (String.IsNullOrEmpty(message))
            {
                throw new ArgumentException("null or empty", "message");
            }

            // Every argument is checked before the counter is touched, so a rejected call isn't
            // counted.
            if (messageOwner == null)
            {
                throw new ArgumentNullException("messageOwner");
            }

            var p8Project = project as Project;
            if (p8Project == null)
            {
                throw new ArgumentException("project is not P8 api object");
            }

            var storable = messageOwner as StorableObject;
            if (storable == null)
            {
                throw new ArgumentException("project is not starable object");
            }

            // Counted before the suppression check, so suppressed messages are still counted.
            _printMessageRequestesCount++;

            if (_suppressConsoleMessages)
            {
                return;
            }

            // Posted into the shared region with errorNumber as its id, so ClearConsoleMessages
            // called with the same number removes it.
            _messageManager.AddMessage(
                p8Project,
                _messageRegion,
                errorNumber,
                message,
                storable,
                true,
                storable,
                null);
        }

        public static void PrintConsoleMessage(string message, MessageLevel messageLevel)
        {
            var exc = new BaseException(message, messageLevel);
            exc.FixMessage();
        }

        public void RemoveTalsaniaMetadataFromCable(object cable)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }

            var p8Cable = cable as Cable;
            if (p8Cable == null)
            {
                throw new ArgumentException("cable is not P8 api cable object");
            }

            // Both values are read before either one is changed.
            PropertyValue configurationIdPropertyValue = p8Cable.Properties[_configurationIdPropertyEnum];
            PropertyValue metadataPropertyValue = p8Cable.Properties[_synchronizationDataPropertyEnum];

            // The metadata is cleared only when a configuration id was present and has just been
            // cleared.
            if ((configurationIdPropertyValue == null) || configurationIdPropertyValue.IsEmpty)
            {
                return;
            }

            // Once the configuration id is empty, GetSelectedTalsaniaCable no longer returns this
            // cable when it is selected.
            configurationIdPropertyValue.SetString(string.Empty, _neutralLanguage);

            if ((metadataPropertyValue == null) || metadataPropertyValue.IsEmpty)
            {
                return;
            }

            metadataPropertyValue.SetString(string.Empty, _neutralLanguage);
        }

        public bool WasQuickPinSchemaSelected(object project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var p8Project = project as Project;
            if (p8Project == null)
            {
                throw new ArgumentException("project is not P8 api object");
            }

            // Takes the text before the first "/" after position 0 of the project's object id,
            // adds 1, and uses it as the settings key prefix. For "5/123" the key is
            // "6.XEsInspectionGui.Scheme_Verifications". Text without "/" makes Substring throw.
            var schemeSetting = new SchemeSetting();
            var objectId = (string)p8Project.Properties.PROPUSER_DBOBJECTID;
            // The search starts at index 1 and covers the remaining Length - 1 characters, so a
            // slash at position 0 is never the one found.
            var slashIndex = objectId.IndexOf("/", 1, objectId.Length - 1, StringComparison.InvariantCultureIgnoreCase);
            var stackViewIndex = Convert.ToString(Convert.ToInt32(objectId.Substring(0, slashIndex)) + 1);
            schemeSetting.Init(stackViewIndex + ".XEsInspectionGui.Scheme_Verifications");

            // The invariant-culture comparison is case-sensitive, so a last-used scheme named
            // "quickpin" gives false.
            return String.Compare(schemeSetting.GetLastUsed(), "QuickPin", StringComparison.InvariantCulture) == 0;
        }

        /// <summary>
        /// Null stands for both a missing and an empty property value.
        /// </summary>
        private static string getPropertyValueString(PropertyValue propertyValue)
        {
            if ((propertyValue != null) && !propertyValue.IsEmpty)
            {
                return propertyValue.ToString(_neutralLanguage);
            }

            return null;
        }
    }
}

/*
 * Records on each configurable cable which real devices sit at either end of its connections. With
 * no scheme elements selected, it processes every collected cable of the open project that has a
 * configuration id; otherwise it processes only the selected cable. For each connection of a cable
 * it follows plugs and terminals for up to two hops toward a device. It builds a key from the
 * device tag and an MD5 hash of the part numbers, and groups distinct keys per side. The text
 * SideA=...@SideB=... is stored on the cable through the service, and a message reports how many
 * cables were written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Resources;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    public class SynchronizeDevicesForCablesAction : AbstractP8Action, IEplAction
    {
        private readonly IP8Service _p8Service;
        private readonly CablesWithConnectionsCollector _cablesWithConnectionsCollector;

        public SynchronizeDevicesForCablesAction()
        {
            _p8Service = new P8Service();
            // The collector keeps state: CollectCables must run before GetCables or GetConnections
            // reflect a project.
            _cablesWithConnectionsCollector = new CablesWithConnectionsCollector();
        }

        /// <summary>
        /// synchronize information about devices for select cables. 
        /// selected cables is understand that or some cables in a page, or some cables with connections and devices at the scheme which can be configured
        /// </summary>
        protected override bool OnExecute(ActionCallingContext ctx)
        {
            // Without an open project page nothing is collected or written; the user is told and
            // false is returned.
            if (!_p8Service.IsProjectPageOpened())
            {
                TalsaniaMessageBox.ShowOk(StringDefinitions.TITLE_INFO,StringDefinitions.TITLE_INFO,StringDefinitions.MESSAGE_P8PROJECTPAGEMUSTBEOPENEDFORSYNCHRONIZATION);
                return false;
            }
            int cableCount = 0;

            // Collection runs on every execution, so the cable list matches the project at that
            // moment.
            CollectCables((Project)_p8Service.GetOpenedProject());

            // A selection that is not a Cable casts to null; in the selected branch nothing is
            // then updated and the message reports 0.
            Cable cable = _p8Service.GetSelectedTalsaniaCable() as Cable;
            if (!_p8Service.SomeSchemeElementsAreSelected())
            {
                List<Cable> cables = _cablesWithConnectionsCollector.GetCables();
                foreach (Cable myCable in cables)
                {
                    // Cables without a configuration id are skipped and not counted.
                    if(String.IsNullOrEmpty(_p8Service.GetTalsaniaConfigurationId(myCable)))
                    {
                        continue;
                    }
                    updateCableWithConnectedDevicesInfo(myCable);
                    cableCount++;
                }
            }
            else
            {
                if (cable != null)
                {
                    updateCableWithConnectedDevicesInfo(cable);
                    cableCount++;
                }
            }


            TalsaniaMessageBox.ShowOk(StringDefinitions.TITLE_INFO,StringDefinitions.TITLE_INFO,String.Format(StringDefinitions.MESSAGE_SYNCHRONIZATIONSTATISTIC, cableCount));
            return true;
        }
        /// <summary>
        /// Follows plugs and terminals toward a real device; wireSearchLevel limits hops, starting
        /// at 2 and falling by one per hop. A plug or terminal reached below zero ends the walk with
        /// null, so plugs or terminals wired in a loop are not followed round and round.
        /// </summary>
        private static String getConnectedDeviceDT(Function deviceFunction,Connection parentConnection, int wireSearchLevel, string mainCableId)
        {            
            if (deviceFunction is Plug || deviceFunction is Terminal)
            {
                if (wireSearchLevel < 0)
                    return null;
                // Only the first connection that is not the parent connection is followed, and its
                // result, even null, is returned at once.
                foreach (Connection connection in deviceFunction.Connections)
                {
                    //if deviceFunction is terminal or plug, then we should search at that deviceFunctions connections for definition points
                    if (wireSearchLevel == 0 || (wireSearchLevel == 1 && connection.ConnectionDefPoints.Length > 0))
                    {
                        if (connection.ConnectionDefPoints.Length > 0)
                        {
                            //device at this vendor has wires
                            Cable cable = connection.ConnectionDefPoints[0].CableDefinitionLine;
                            // A missing cable, or the cable being synchronised itself, is not
                            // reported as a device on its own end.
                            if (cable == null || (mainCableId == cable.Properties.PROPUSER_DBOBJECTID.ToString()))
                                continue;
                            return getFunctionDTWithPartNumbersHash(cable);
                        }
                    }

                    // Skipping the connection the walk arrived by keeps it from stepping straight
                    // back.
                    if (areSame(connection,parentConnection))
                        continue;
                    
                    // Recurses into whichever end of the connection is not the current function,
                    // with the level lowered by one.
                    var connectedDeviceDt = !areSame(connection.StartSymbolReference, deviceFunction) ? getConnectedDeviceDT((Function)connection.StartSymbolReference, connection, wireSearchLevel - 1, mainCableId) : getConnectedDeviceDT((Function)connection.EndSymbolReference, connection, wireSearchLevel - 1, mainCableId);
                    return connectedDeviceDt;
                }
                return null;
            }

            // Any other function gives a key only if it counts as a physical device; null gives
            // null.
            return deviceFunction != null ? isDeviceWhichCanGetDTFrom(deviceFunction) ? getFunctionDTWithPartNumbersHash(deviceFunction) : null : null;
        }

        /// <summary>
        /// Matches by the text of PROPUSER_DBOBJECTID rather than by reference.
        /// </summary>
        private static bool areSame(StorableObject storableObject1, StorableObject storableObject2)
        {
            return storableObject1.Properties.PROPUSER_DBOBJECTID.ToString() == storableObject2.Properties.PROPUSER_DBOBJECTID.ToString();
        }

        /// <summary>
        /// Key format: the full device tag in the L___ language, a percent sign, then the MD5 of
        /// all part numbers joined in article-reference order. Devices with the same tag and the
        /// same parts in the same order give equal keys.
        /// </summary>
        private static string getFunctionDTWithPartNumbersHash(Function function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }
            var stringBuilder = new System.Text.StringBuilder();
            if (function.ArticleReferences.Length > 0)
            {
                foreach (ArticleReference articleReference in function.ArticleReferences)
                {
                    stringBuilder.Append(articleReference.PartNr);
                }
            }
            var md5 = System.Security.Cryptography.MD5.Create();
            byte[] data = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString()));
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // The format x2 gives two lowercase hex digits per byte, which is 32 characters
                // for MD5's 16 bytes.
                sBuilder.Append(data[i].ToString("x2"));
            }
// ReSharper disable LocalizableElement
            return function.Properties.FUNC_DEVICETAG_FULLNAME.ToString(ISOCode.Language.L___) + "%" + sBuilder;
// ReSharper restore LocalizableElement
        }

        /// <summary>
        /// Joins the keys with ';' and drops the trailing separator. An empty dictionary gives an
        /// empty string. Example: keys K1 and K2 give K1;K2.
        /// </summary>
        private static string getSideConnectedDevicesDT(Dictionary<string, string> connectedDevicesDictionary)
        {
            if (connectedDevicesDictionary == null)
            {
                throw new ArgumentNullException("connectedDevicesDictionary");
            }
            string resultGroup = String.Empty;
            foreach (string connectedDevicesDT in connectedDevicesDictionary.Keys)
            {
// ReSharper disable LocalizableElement
                resultGroup += connectedDevicesDT + ';';
// ReSharper restore LocalizableElement
            }
            if(String.IsNullOrEmpty(resultGroup))
            {
                return resultGroup;
            }

            resultGroup = resultGroup.Substring(0,resultGroup.Length-1);
            return resultGroup;
        }

        /// <summary>
        /// Treats a function as a physical device unless its category is cable, connector, coupling
        /// or terminal.
        /// </summary>
        private static bool isDeviceWhichCanGetDTFrom(Function deviceFunction)
        {
            if (deviceFunction == null)
            {
                throw new ArgumentNullException("deviceFunction");
            }

            bool deviceMayBePhysicalAndThereforeTheGetDtFromIt = (deviceFunction.Category != Function.Enums.Category.Cable && deviceFunction.Category != Function.Enums.Category.Connector && deviceFunction.Category != Function.Enums.Category.Coupling
                && deviceFunction.Category != Function.Enums.Category.Terminal);

            return deviceMayBePhysicalAndThereforeTheGetDtFromIt;
        }

        private void updateCableWithConnectedDevicesInfo(Cable cable)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }
            // The data comes from the collector's connections, so CollectCables must already have
            // run for the cable's project.
            string dataToSave = GetConnectedDevicesInfo(cable);

            _p8Service.SetSynchronizationData(cable,dataToSave);
        }

        public void CollectCables(Project project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            _cablesWithConnectionsCollector.Collect(project);
        }

        /// <summary>
        /// Resolves both ends of each connection, starting at level 2. The keys go into per-side
        /// dictionaries used as sets, so a device reached by several connections appears once.
        /// Example: connections reaching key X at the start and keys X and Y at the end give
        /// SideA=X, and SideB lists X and Y once each.
        /// </summary>
        public string GetConnectedDevicesInfo(Cable cable)
        {
            if (cable == null)
            {
                throw new ArgumentNullException("cable");
            }
            string cableId = cable.Properties.PROPUSER_DBOBJECTID.ToString();
            var sideADict = new Dictionary<string, string>();
            var sideBDict = new Dictionary<string, string>();

            var connections = _cablesWithConnectionsCollector.GetConnections(cable);

            foreach (Connection connection in connections)
            {
                // The start symbol always feeds side A and the end symbol side B.
                String dtForStartsymbol = getConnectedDeviceDT((Function)connection.StartSymbolReference, connection, 2, cableId);
                String dtForEnd = getConnectedDeviceDT((Function)connection.EndSymbolReference, connection, 2, cableId);

                if (!string.IsNullOrEmpty(dtForStartsymbol))
                {
                    sideADict[dtForStartsymbol] = dtForStartsymbol;
                }
                if (!string.IsNullOrEmpty(dtForEnd))
                {
                    sideBDict[dtForEnd] = dtForEnd;
                }
            }

            string dataToSave = string.Format(CultureInfo.InvariantCulture, "SideA={0}@SideB={1}", 
                getSideConnectedDevicesDT(sideADict),getSideConnectedDevicesDT(sideBDict));
            return dataToSave;
        }

        /// <summary>
        /// returns a unique action name for the Quadato menu editor
        /// </summary>
        /// <returns>bool</returns>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "SynchronizeDevicesForCablesAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "Beschreibung von SynchronizeDevicesForCablesAction";
        }
    }
}

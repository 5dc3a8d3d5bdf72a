/*
 * Opens the configurator in the editor-configuration mode, prefilled from the first selected cable
 * or device. OnExecute resumes the cable retriever, builds the address in prepareQuickPinUrl and
 * hands it to Process.Start. prepareQuickPinUrl reads the URL format, marking separator and
 * marking mode from the saved options and gets a session id. It then walks the current selection
 * until it meets the first Cable or other Function. For a cable it reads part number, diameter,
 * wire count, shield flag, length and the connected devices split into side A and side B. For a
 * device it collects the tags of its connection partners. The side strings are shaped by the
 * marking mode, and all eleven values fill the format.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using Quadato.EplApi.ApplicationFramework;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using static Quadato.EplApi.DataModel.Function;
using Quadato.EplApi.HEServices;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Helpers;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Resources;
using System.Text.RegularExpressions;
using Quadato.QuariLio.QuickPin.Domain;
using QPin.Api.P8Addin.Tools;

namespace Quadato.QuariLio.QuickPin.Actions.Gui
{
    /// <summary>
    /// Opens the TALSANIA configurator with a generated URL from an QUADATO Cable.
    /// </summary>
    public class OpenConfiguratorFromEditorAction : AbstractP8Action, IEplAction
    {
        /// <summary>
        /// Created with the action, so each instance works against its own service object.
        /// </summary>
        private readonly IP8Service _p8Service = new P8Service();

        /// <summary>
        /// Replaced by a new instance each time a cable is handled, then used to look up that
        /// cable's connected devices.
        /// </summary>
        private SynchronizeDevicesForCablesAction _synchronizeDevicesForCablesAction;

        protected override bool OnExecute(ActionCallingContext ctx)
        {

            // Resumed before the URL is built, so this also happens when no session id is
            // obtained.
            Quadato.QuariLio.QuickPin.Infrastructure.Persistence.ThreadedCableConfigurationRetriever.Resume();
            string url = prepareQuickPinUrl();
            // An empty URL comes only from a failed session id, after the error dialog has been
            // shown.
            if (string.IsNullOrEmpty(url))
                return false;
            Process.Start(url);
            return true;
        }

        private string prepareQuickPinUrl()
        {
            var optionsDao
                 = new OptionsFormDao(new WindowsProxySettingsDao());
            // A separate format from the RedirectUrlFormat used by OpenConfiguratorAction; it
            // takes the eleven values listed below.
            var format = optionsDao.LoadOptions().RedirectUrlFormatForEditorConfiguration;
            char separator = optionsDao.LoadOptions().MarkingSeparator;
            // Decides how the side A and side B markings are cut and converted in both selection
            // branches.
            MarkingGenerationMode markingGenerationMode = optionsDao.LoadOptions().MarkingGenerationMode;
            var macroManagerFactory = new MacroManagerFactory();
            var macroManager = macroManagerFactory.Create();
            string p8SessionId = macroManager.CreateNewSessionId();

            if (string.IsNullOrEmpty(p8SessionId))
            {
                TalsaniaMessageBox.ShowOkProxy(
                    StringDefinitions.TITLE_ERROR,
                    StringDefinitions.MSG_ESTABLISHING_CONNECTION_FAILED,
                    StringDefinitions.MSG_MACROS_CANNOT_BE_DOWNLOADED);
                // Returning an empty string skips reading the selection entirely.
                return "";
            }

            // The selection is read at call time; if nothing is selected, every cable and marking
            // value below stays empty in the URL.
            var selection = new SelectionSet();
            
            var cables = selection.Selection;

            // All values start empty, so a field the chosen branch does not fill (for example
            // diameter when a device is selected) is sent as an empty string.
            string talsaniaCableTag = "";
            string talsaniaCable1DiameterMax = "";
            string talsaniaCable1Wires = "";
            string talsaniaCable1Shields = "";
            string talsaniaCable1Length = "";
            string fullProjectNameWithSubPath = "";
            string artikelA = "";
            string artikelB = "";

            // if there is selection
            if (cables.Length > 0)
            {
                // The loop stops at the first Cable or Function through the break statements.
                // Objects of any other type are passed over, so a selection without functions
                // leaves every value empty.
                foreach (StorableObject obj in cables)
                {
                    // The selected cable's own tag; the device branch uses it to leave the cable
                    // out of its device list. Objects that are no functions (pages, texts,
                    // graphics) have none and are passed over.
                    string selectedObjectTag = obj is Function ? ((Function)obj).Properties.FUNC_DEVICETAG_FULLNAME.ToString(ISOCode.Language.L___) : null;
                    
                    // cable or TALSANIA cable selected
                    var dataCable = obj as Cable;
                    // Checked before the general Function branch, so a cable never falls into the
                    // device handling below.
                    if (dataCable != null)
                    {
                        // Without article references, the part number and outer diameter stay
                        // empty, while length, wires and shields are still read.
                        if (dataCable.ArticleReferences.Length > 0)
                        {
                            // hope that first part number is the right one...
                            var firstArticleReference = dataCable.ArticleReferences[0];
                            // A leading "TALSANIA." prefix is removed, for example
                            // "TALSANIA.12345" becomes "12345".
                            talsaniaCableTag = getValidPartNumber(firstArticleReference.PartNr);
                            // The diameter comes from the service as a string and is passed into
                            // the URL as-is.
                            talsaniaCable1DiameterMax = _p8Service.GetCableOuterDiameter(dataCable);
                        }

                        // cable length is on function level - CHECKED: corresponds to length from comp 
                        talsaniaCable1Length = (dataCable.Properties.FUNC_CABLELENGTH_VALUE);
                        // we could alternatively use "CABEL_WIRELENGTH" - all lengths similar

                        // number of wires
                        if (!dataCable.Properties.FUNC_CABLEWIRECOUNT.IsEmpty)
                            talsaniaCable1Wires = (dataCable.Properties.FUNC_CABLEWIRECOUNT[0]);

                        // check if there is a shield
                        var cblShields = dataCable.Properties.CABLE_COUNTOFSHIELDS;
                        // Only a yes/no flag is sent. An empty property or a count of 0 gives "0";
                        // any other count, for example 3, gives "1".
                        if (cblShields.IsEmpty || cblShields.ToInt() == 0)
                        {
                            talsaniaCable1Shields = "0";
                        }
                        else // if there are more than 0 shields
                        {
                            talsaniaCable1Shields = "1";
                        }

                       // Collects the cables of the whole open project on each run so the
                       // connected-devices text can be built for this cable.
                       _synchronizeDevicesForCablesAction =  new SynchronizeDevicesForCablesAction();
                       _synchronizeDevicesForCablesAction.CollectCables((Project)_p8Service.GetOpenedProject());

                        // The returned text is expected to carry the markers "SideA" and "SideB",
                        // which the loop below uses to split it.
                        string connectedDevices = _synchronizeDevicesForCablesAction.GetConnectedDevicesInfo(dataCable);
                        // \W+ splits on every run of characters that are not letters, digits or
                        // underscores. Tag punctuation such as "=", "+", "-" or "." therefore
                        // breaks one tag into several tokens. Text that starts or ends with such a
                        // character also yields an empty token.
                        string[] devicesParams = Regex.Split(connectedDevices, @"\W+");

                       
                        // Tokens before the "SideB" marker go to side A and tokens after it go to
                        // side B. The markers themselves are never added, and tokens of 16 or more
                        // characters are dropped. An empty token still adds a lone separator.
                        bool sideBReached = false;
                        foreach (string token in devicesParams)
                        {
                            // With separator ';', an input such as "SideA A1 X1 SideB K2" gives
                            // artikelA "A1;X1;" and artikelB "K2;".
                            if (!token.Equals("SideA") && !token.Equals("SideB") && !sideBReached && token.Length < 16)
                                artikelA += token + separator;
                            if (token.Equals("SideB"))
                                sideBReached = true;
                            if ((!token.Equals("SideB") && !token.Equals("SideA") && sideBReached != false) && token.Length < 16)
                                artikelB += token + separator;
                        }
                        // Removes a single trailing separator, so "A1;X1;" becomes "A1;X1". For an
                        // empty string, Length - 1 and LastIndexOf are both -1, and only the
                        // Length > 0 check stops Remove(-1).
                        if (artikelA.Length - 1 == artikelA.LastIndexOf(separator) && artikelA.Length > 0)
                            artikelA = artikelA.Remove(artikelA.Length - 1);
                        if (artikelB.Length - 1 == artikelB.LastIndexOf(separator) && artikelB.Length > 0)
                            artikelB = artikelB.Remove(artikelB.Length - 1);

                        // None leaves both joined lists as built, uncut and unconverted.
                        switch (markingGenerationMode)
                        {
                            case MarkingGenerationMode.None:
                                break;
                            case MarkingGenerationMode.OnlyFirst:
                                // Split always returns at least one element, even for an empty
                                // string, so the Length > 0 checks always pass.
                                string[] artikelAParts = artikelA.Split(separator);
                                string[] artikelBParts = artikelB.Split(separator);         
                                // "A1;X1" keeps only "A1", which is then cut to eight characters
                                // and converted.
                                artikelA = artikelAParts.Length > 0 ? artikelAParts[0] : "";
                                artikelB = artikelBParts.Length > 0 ? artikelBParts[0] : "";
                            
                                artikelA = StringConverterForCommunication.ConvertForSending(artikelA.Length > 8 ? artikelA.Substring(0, 8).Trim() : artikelA).Trim();
                                artikelB = StringConverterForCommunication.ConvertForSending(artikelB.Length > 8 ? artikelB.Substring(0, 8).Trim() : artikelB).Trim();
                                break;
                            // Keeps the whole joined list but cuts it to its first eight
                            // characters, so "A1;X1;K20" becomes "A1;X1;K2".
                            case MarkingGenerationMode.AllSeparated:
                                artikelA = StringConverterForCommunication.ConvertForSending(artikelA.Length > 8 ? artikelA.Substring(0, 8).Trim() : artikelA).Trim();
                                artikelB = StringConverterForCommunication.ConvertForSending(artikelB.Length > 8 ? artikelB.Substring(0, 8).Trim() : artikelB).Trim();
                                break;
                        }


                        // The project name and the page's identifying name are joined with nothing
                        // between them before conversion; obj is the cable here, treated as a
                        // Function.
                        fullProjectNameWithSubPath =
                           StringConverterForCommunication.ConvertForSending(obj.Project.ProjectName +
                                                                             ((Function)obj).Page.IdentifyingName);
                        // Only the first cable in the selection is used.
                        break; // one cable is sufficent
        
                    }
                    else if (obj is Function) // function selected (e.g. device). Search the function for its underlying cable.
                    {
                        string device_A = "";
                        string device_B = "";
                        string outputString = "";
                        // A function without connections leaves all three strings empty, so only
                        // its own tag can reach the URL.
                        if (((Function)obj).Connections.Length > 0)
                        {
                            foreach (Connection conn in (((Function)obj).Connections))
                            {
                                // A connection with definition points contributes the tag of each
                                // point's cable definition line. A connection without them
                                // contributes its start and end functions instead.
                                if (conn.ConnectionDefPoints.Length > 0)
                                {
                                    foreach (ConnectionDefinitionPoint def_pt in (conn.ConnectionDefPoints))
                                    {
                                        outputString += ((string)def_pt.CableDefinitionLine.Properties.
                                                                            FUNC_DEVICETAG_FULLNAME + separator);
                                    }
                                }
                                else
                                {
                                    // An end that is the selected function itself is skipped, so
                                    // the function does not list itself as its own partner.
                                    if (!((Function)conn.StartSymbolReference).Properties.FUNC_DEVICETAG_FULLNAME.ToString().Equals(selectedObjectTag))
                                    {
                                        device_A
                                            += ((string) ((Function) conn.StartSymbolReference).
                                                               Properties.
                                                               FUNC_DEVICETAG_FULLNAME + separator);
                                    }
                                    if (!((Function)conn.EndSymbolReference).Properties.FUNC_DEVICETAG_FULLNAME.ToString().Equals(selectedObjectTag))
                                    {
                                        device_B
                                            += ((string) ((Function) conn.EndSymbolReference).Properties.
                                                               FUNC_DEVICETAG_FULLNAME + separator);
                                    }
                                }

                            }

                        }
                        // Order is definition-line tags first, then all start-side tags, then all
                        // end-side tags, each followed by a separator. For example, this gives
                        // "W1;K1;K2;".
                        outputString = outputString + device_A  + device_B;
                        // OnlyFirst keeps the text before the first separator: "W1;K1;K2;" gives
                        // "W1", and an empty string stays empty.
                        if (markingGenerationMode.Equals(MarkingGenerationMode.OnlyFirst))
                        {
                           string[] outputStringParts = outputString.Split(separator);
                           if(outputStringParts.Length > 0)
                             outputString = outputStringParts[0];
                        }

                        // Length is tested first, so an empty string is never passed to Remove.
                        if (outputString.Length != 0 && outputString.Length - 1 == outputString.LastIndexOf(separator))
                            outputString = outputString.Remove(outputString.Length - 1);

                        // None leaves artikelA and artikelB empty in this branch, because they are
                        // set only here.
                        switch (markingGenerationMode)
                        {
                            case MarkingGenerationMode.None:
                                break;
                            case MarkingGenerationMode.OnlyFirst:
                                // Side A becomes the selected function's own tag, and side B the
                                // partner text already reduced to one entry, without an
                                // eight-character cut.
                                artikelA = StringConverterForCommunication.ConvertForSending(selectedObjectTag);
                                artikelB = StringConverterForCommunication.ConvertForSending(outputString.Trim());
                                break;
                            case MarkingGenerationMode.AllSeparated:
                                artikelA = StringConverterForCommunication.ConvertForSending(selectedObjectTag);
                                // Here the partner list is cut to its first eight characters, for
                                // example "K1;K2;K30" becomes "K1;K2;K3".
                                artikelB = StringConverterForCommunication.ConvertForSending(outputString.Length > 8 ? outputString.Substring(0, 8).Trim() : outputString.Trim());
                                break;
                        }
                       
                        // Built the same way as in the cable branch, from the function's own
                        // project and page.
                        fullProjectNameWithSubPath =
                            StringConverterForCommunication.ConvertForSending(obj.Project.ProjectName +
                                                                              ((Function)obj).Page.IdentifyingName);
                        
                        // Leaves the loop after the first function, so later selected objects are
                        // ignored.
                        break; // one cable is sufficent, only the first cable will be taken into account
                    }
                }
            }

            // The editor URL format takes placeholders {0} to {10}: session, country, language,
            // part number, diameter, wires, shield flag, side A, side B, project/page, length.
            format =
                string.Format(
                    format,
                    p8SessionId,                     
                    Helper.GetClientCountry(),
                    Helper.GetClientLanguage(),
                    talsaniaCableTag,
                    talsaniaCable1DiameterMax,
                    talsaniaCable1Wires,
                    talsaniaCable1Shields,
                    artikelA,
                    artikelB,
                    fullProjectNameWithSubPath,
                    talsaniaCable1Length);

            // string.Format ignores values the format does not reference. A placeholder above {10}
            // makes it throw, which Execute logs and turns into false.
            return format;
        }

        /// <summary>
        /// Registers under its class name, with the ordinal 20 that every action here uses.
        /// </summary>
        public bool OnRegister(ref string Name, ref int Ordinal)
        {
            Name = "OpenConfiguratorFromEditorAction";
            Ordinal = 20;
            return true;
        }

        public void GetActionProperties(ref ActionProperties actionProperties)
        {
            actionProperties.Description = "CableDescription of OpenConfiguratorFromEditorAction";
        }

        /// <summary>
        /// Only a prefix at the very start is removed: "X.TALSANIA.1" stays unchanged. A null part
        /// number throws, which Execute turns into false.
        /// </summary>
        private static string getValidPartNumber(string partNumber)
        {
            // The prefix match ignores case, so "talsania.X" is also stripped.
            return partNumber.StartsWith("TALSANIA.", StringComparison.InvariantCultureIgnoreCase) 
                ? partNumber.Remove(0, "TALSANIA.".Length) 
                : partNumber;
        }
    }
}

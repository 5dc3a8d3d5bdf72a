/*
 * Reads a manufacturer's Excel parts file and hands each sheet's table to a per-manufacturer row
 * handler. ImportFile stores the console and builds an XLSReader. DoImport then derives a
 * lower-case manufacturer key from the file path and installs the matching base types in
 * GeneralBaseTypes.CurrentType. The proceedSheet methods switch on that same key to pick a
 * proceedRows handler; in this class every handler only writes a "please implement" note to the
 * console, and derived classes override the ones they fill in. DoImport must run before the sheet
 * methods, or the key is still empty and each sheet only logs an error.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Specialized;

using QPin.Import.Excel;
using QPin.Diagnostics;
using QPin.Import.Plug.Rectangle.Model;
using QPin.Import.Plug.SubD.Model;

using Quadato.Core;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Import.ImportClasses;

namespace Quadato.Core.DataBase.Import
{
    /// <summary>
    /// Derived classes such as ConnectionBlockPinImport override ToString and the handlers they
    /// need. The manufacturer key is per instance, but the two trim caches are static, so their
    /// entries outlive one import and are shared by every instance.
    /// </summary>
    public class BaseTable
    {
        #region Fields

        /// <summary>
        /// Set only by ImportFile. The default handlers write their messages to it, so they need
        /// ImportFile to have run.
        /// </summary>
        private IConsole _console;
        /// <summary>
        /// Lower-case key written by DoImport and read by every proceedSheet switch; it stays empty
        /// until DoImport runs, and the empty string matches no case.
        /// </summary>
        private string _manufacturerName = "";
        /// <summary>
        /// Holds every string TrimFirstUpperLetter has produced, as keys with null values, so a
        /// result passed back in is returned without work.
        /// </summary>
        private static HybridDictionary _convertedElements = new HybridDictionary();
        /// <summary>
        /// Maps a trimmed, lower-case input to its converted result, e.g. "red+blue" to "Red+blue";
        /// it gets one entry each time _convertedElements does.
        /// </summary>
        private static HybridDictionary _trimmedElements = new HybridDictionary();

        #endregion

        #region Public methods

        /// <summary>
        /// Empty before DoImport; afterwards the lower-case key, kept even when the key matched no
        /// manufacturer case.
        /// </summary>
        public string ManufacturerName
        {
            get { return _manufacturerName;}
        }
        /// <summary>
        /// Imports the file and proceeds the sheets.
        /// </summary>
        /// <param name="aFilePathToImport">Name of the excel file (with full path).</param>
        /// <param name="aConsole">A message console.</param>
        /// <param name="aMin">From this percentage to</param>
        /// <param name="aMax"> this percentage an update is done.</param>
        public void ImportFile(string aFilePathToImport, IConsole aConsole,
            double aMin, double aMax)
        {
            // Must be set before any default handler runs, since each one writes to _console;
            // DoImport itself does not use the console.
            _console = aConsole;
            XLSReader reader = new XLSReader(aFilePathToImport);

            // DoImport is virtual, so a derived class's version runs here; an override that does
            // not call the base version leaves the manufacturer key empty.
            DoImport(aFilePathToImport, reader, aMin, aMax);
        }

        /// <summary>
        /// Does the import. Determines the manufacturer from the file path and
        /// creates the corresponding base types.
        /// </summary>
        /// <param name="aFilePathToImport">Name of the excel file (with full path).</param>
        /// <param name="aReader">XLSReader</param>
        /// <param name="aMax">Max value for the percent update a console session.</param>
        /// <param name="aMin">Min value for the percent update a console session.</param>
        public virtual void DoImport(string aFilePathToImport, XLSReader aReader, double aMin, double aMax)
        {
            // The key comes only from the file path, not from the sheet contents.
            _manufacturerName = ManufacturerImport.GetManufacturerFromFilePath(aFilePathToImport);
            // Lower-casing makes the match ignore case: a path yielding "Harting" becomes
            // "harting" and hits that case, and the proceedSheet switches compare against the same
            // lower-case literals.
            _manufacturerName = _manufacturerName.ToLower();

            // Set before the switch, so it is already in place when CreateBaseTypes runs below.
            LanguageManager.NotTranslatedStringPrefix = "";

            // Each known key installs a base-types object in GeneralBaseTypes.CurrentType. The
            // Daldelio cases assign first and then call CreateBaseTypes; the other cases create
            // first and assign after.
            switch (_manufacturerName)
            {
                case "daldelio":
                    GeneralBaseTypes.CurrentType = new ImportClasses.Daldelio.DaldelioSignalBaseTypes();
                    GeneralBaseTypes.CurrentType.CreateBaseTypes();
                    break;
                case "daldelio_power":
                    GeneralBaseTypes.CurrentType = new ImportClasses.Daldelio.DaldelioPowerBaseTypes();
                    GeneralBaseTypes.CurrentType.CreateBaseTypes();
                    break;
                // This key gets power base types, and the proceedSheet switches send its sheets to
                // the power handlers.
                case "daldelio_power_size_1_5_and_3":
                    ImportClasses.Daldelio.DaldelioPowerBaseTypes powerTypes = new ImportClasses.Daldelio.DaldelioPowerBaseTypes();
                    GeneralBaseTypes.CurrentType = powerTypes;
                    GeneralBaseTypes.CurrentType.CreateBaseTypes();
                    break;
                case "ilme":
                    // This case reuses the one shared Instance, so CreateBaseTypes runs again on
                    // the same object at every ilme import.
                    ImportClasses.Ilme.IlmeBaseType.Instance.CreateBaseTypes();
                    GeneralBaseTypes.CurrentType = ImportClasses.Ilme.IlmeBaseType.Instance;
                    break;
                case "harting":
                    ImportClasses.Harting.HartingBaseTypes hartingTypes = new ImportClasses.Harting.HartingBaseTypes();
                    hartingTypes.CreateBaseTypes();
                    GeneralBaseTypes.CurrentType = hartingTypes;
                    break;
                case "ftc":
                    ImportClasses.Ftc.FtcBaseTypes ftcTypes = new ImportClasses.Ftc.FtcBaseTypes();
                    ftcTypes.CreateBaseTypes();
                    GeneralBaseTypes.CurrentType = ftcTypes;
                    break;
                // An unknown key clears CurrentType, so types from an earlier import are not kept;
                // the key itself stays, so each sheet call then logs "Producer data not
                // implemented".
                default:
                    GeneralBaseTypes.CurrentType = null;
                    break;
            }
        }


        /// <summary>
        /// The only route by which derived classes reach the console; it returns null until
        /// ImportFile has run.
        /// </summary>
        protected IConsole Console { get { return _console; } }

        /// <summary>
        /// Trims the string, converts it to lower case and makes the first letter upper case.
        /// </summary>
        /// <remarks>
        /// <code>
        ///  " Red+Blue "
        ///  TrimmedString = "Red+blue"
        /// </code>
        /// </remarks>
        /// <param name="aString"></param>
        /// <returns>new trimmed string.</returns>
        public static String TrimFirstUpperLetter(string aString)
        {
            // Null gives an empty string, the same result as empty input.
            if (aString == null)
                return "";

            String trimmedString = aString;

            // Empty input skips both caches and is returned as is.
            if (aString.Length != 0)
            {
                // A string this method produced before comes back unchanged; passing "Red+blue" in
                // again skips trimming, because recomputing would give the same "Red+blue".
                if (_convertedElements.Contains(aString))
                {
                    return aString;
                }

                // Trimming and lower-casing first lets " RED+Blue " and "red+blue" share one cache
                // entry.
                trimmedString = aString.Trim();
                trimmedString = trimmedString.ToLower();
                // The cache key written below must be the trimmed, lower-case form, not the raw
                // input, so the raw value is overwritten here.
                aString = trimmedString;

                // Input made only of whitespace, such as "   ", ends here as an empty string and
                // is not cached.
                if (trimmedString.Length == 0)
                    return "";

                // A lower-case form seen before returns its stored result.
                if (_trimmedElements.Contains(trimmedString))
                {
                    return (string)_trimmedElements[trimmedString];
                }

                // Only the first character is upper-cased and the rest stays lower-case:
                // "red+blue" becomes "R" + "ed+blue" = "Red+blue".
                String firstString = trimmedString.Substring(0, 1).ToUpper();
                trimmedString = firstString + trimmedString.Substring(1, trimmedString.Length - 1);
                // The result is added as a key of _convertedElements, and the lower-case form is
                // mapped to it in _trimmedElements.
                _convertedElements.Add(trimmedString, null);
                _trimmedElements.Add(aString, trimmedString);
            }

            // For empty input this is still the original empty string.
            return trimmedString;
        }

        /// <summary>
        /// Converts thickness to a double: 
        /// from "10 mm" (String) to 10,0 (double)
        /// </summary>
        /// <param name="aThickness">"10,0 mm" - is converted to 10,0</param>
        /// <returns></returns>
        public double ConvertThicknessToDouble(String aThickness)
        {
            if (aThickness.Length == 0)
                return 0.0;

            // Only " mm" with a leading space is stripped; "10mm" keeps its unit and throws
            // FormatException when parsed.
            string val = aThickness.Replace(" mm", "");
            // With the comma turned into a point, the invariant culture reads a decimal point:
            // "10,0 mm" becomes "10,0", then "10.0", then 10.0.
            val = val.Replace(",", ".");
            return System.Convert.ToDouble(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts thickness to a double: 
        /// from "010" (String) to 10,0 (double)
        /// </summary>
        /// <param name="aThickness">"010" - is converted to 10,0</param>
        /// <returns></returns>
        public double ConvertWireThicknessToDouble(String aThickness)
        {
            // Empty input yields 0.0. No unit is stripped here, so "0,5 mm" throws
            // FormatException, while "010" parses to 10.0 because leading zeros are allowed.
            if (aThickness.Length == 0)
                return 0.0;

            // As in ConvertThicknessToDouble, a comma becomes a point and the invariant culture
            // parses it, so "0,5" is 0.5 whatever the thread culture is.
            return System.Convert.ToDouble(aThickness.Replace(",", "."), CultureInfo.InvariantCulture);
        }
        #region Kontakt

        /// <summary>
        /// Routes by the key DoImport stored: both Daldelio power keys share the power handler, and
        /// "ftc" goes to the Dsub handler. A matched case returns at once; any other key, including
        /// the empty one before DoImport, falls through to QPinLog.Error and no handler runs.
        /// </summary>
        public virtual void proceedSheetKontakt(DataTable aDataTable, string aFileName)
        {
            switch(_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForKontakt (aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForKontakt (aDataTable, aFileName);
                    return;

                case "ilme":
                     proceedRowsIlmeForKontakt(aDataTable, aFileName);
                    return;

                case "harting":
                     proceedRowsHartingForKontakt(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForKontakt(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Kontakt: {0}", _manufacturerName);
        }

        #endregion Kontakt

        #region Kontakteinsatz

        /// <summary>
        /// Same routing as proceedSheetKontakt, ending in the Kontakteinsatz handlers; the log text
        /// names this sheet, so an unrouted key shows which sheet was skipped.
        /// </summary>
        public virtual void proceedSheetKontakteinsatz(DataTable aDataTable, string aFileName)
        {
            switch(_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForKontakteinsatz (aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForKontakteinsatz (aDataTable, aFileName);
                    return;

                case "ilme":
                     proceedRowsIlmeForKontakteinsatz(aDataTable, aFileName);
                    return;

                case "harting":
                     proceedRowsHartingForKontakteinsatz(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForKontakteinsatz(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Kontakteinsatz: {0}", _manufacturerName);
        }

        #endregion Kontakteinsatz

        #region Isolierkyrper

        /// <summary>
        /// Routes Isolierkyrper tables. The method is virtual, so a derived class can replace this
        /// whole switch instead of single handlers.
        /// </summary>
        public virtual void proceedSheetIsolierkyrper(DataTable aDataTable, string aFileName)
        {
            switch(_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForIsolierkyrper (aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForIsolierkyrper (aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForIsolierkyrper(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForIsolierkyrper(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForIsolierkyrper(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Isolierkyrper: {0}", _manufacturerName);
        }
        #endregion Isolierkyrper

       #region Kontakte

        /// <summary>
        /// Routes to the ...ForKontakte handlers, a set separate from the ...ForKontakt handlers
        /// that proceedSheetKontakt uses.
        /// </summary>
        public virtual void proceedSheetKontakte(DataTable aDataTable, string aFileName)
        {
            switch(_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForKontakte (aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForKontakte (aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForKontakte(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForKontakte(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForKontakte(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Kontakte: {0}", _manufacturerName);
        }

        #endregion Kontakte

        #region Gehause 

        /// <summary>
        /// Uses the same key-to-handler table as the other sheet methods. A new manufacturer needs
        /// a case here and in each sibling switch, plus a case in DoImport.
        /// </summary>
        public virtual void proceedSheetGehause(DataTable aDataTable, string aFileName)
        {
            switch(_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForGehause (aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForGehause (aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForGehause(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForGehause(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForGehause(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Gehause: {0}", _manufacturerName);
        }

        #endregion Gehause 

        #region Hauben 

        /// <summary>
        /// When no case matches, the error goes to QPinLog rather than the console, so it is
        /// reported even before ImportFile has set _console.
        /// </summary>
        public virtual void proceedSheetHauben(DataTable aDataTable, string aFileName)
        {
            switch (_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForHauben(aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForHauben(aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForHauben(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForHauben(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForHauben(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Hauben: {0}", _manufacturerName);
        }

        #endregion Hauben 

        #region EinSatze

        /// <summary>
        /// Same routing to the EinSatze handlers; "ftc" again maps to the Dsub variant.
        /// </summary>
        public virtual void proceedSheetEinSatze(DataTable aDataTable, string aFileName)
        {
            switch (_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForEinSatze(aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForEinSatze(aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForEinSatze(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForEinSatze(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForEinSatze(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for EinSatze: {0}", _manufacturerName);
        }

        #endregion EinSatze

        #region Codierung

        /// <summary>
        /// Same routing to the Codierung handlers; an unknown key logs its name, which is already
        /// lower-case.
        /// </summary>
        public virtual void proceedSheetCodierung(DataTable aDataTable, string aFileName)
        {
            switch (_manufacturerName)
            {
                case "daldelio":
                    proceedRowsDaldelioForCodierung(aDataTable, aFileName);
                    return;

                case "daldelio_power":
                case "daldelio_power_size_1_5_and_3":
                    proceedRowsDaldelioPowerForCodierung(aDataTable, aFileName);
                    return;

                case "ilme":
                    proceedRowsIlmeForCodierung(aDataTable, aFileName);
                    return;

                case "harting":
                    proceedRowsHartingForCodierung(aDataTable, aFileName);
                    return;

                case "ftc":
                    proceedRowsDsubForCodierung(aDataTable, aFileName);
                    return;
            }
            QPinLog.Error("Producer data not implemented for Codierung: {0}", _manufacturerName);
        }

        #endregion Codierung

        /// <summary>
        /// No sheet switch in this class calls this method; it only writes its note, and like every
        /// default handler it needs _console from ImportFile.
        /// </summary>
        public virtual void proceedKomplettsteckverbinder(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedKomplettsteckverbinder' in " + this.ToString() + " class.");
        }

        #region Kontakteinsatz

        /// <summary>
        /// Default handlers below only report through _console. The message takes its class name
        /// from ToString, so in ConnectionBlockPinImport it reads "ConnectionBlockPin". Called
        /// before ImportFile, each one throws NullReferenceException because _console is still
        /// null.
        /// </summary>
        public virtual void proceedRowsDaldelioForKontakteinsatz(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakteinsatz' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// The message text names the plain Daldelio method. It does not name this power
        /// variant.
        /// </summary>
        public virtual void proceedRowsDaldelioPowerForKontakteinsatz(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakteinsatz' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for the "ilme" key from proceedSheetKontakteinsatz.
        /// </summary>
        public virtual void proceedRowsIlmeForKontakteinsatz(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForKontakteinsatz' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for the "harting" key from proceedSheetKontakteinsatz.
        /// </summary>
        public virtual void proceedRowsHartingForKontakteinsatz(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForKontakteinsatz' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for the "ftc" key, because every sheet switch sends ftc to the Dsub handlers.
        /// </summary>
        public virtual void proceedRowsDsubForKontakteinsatz(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForKontakteinsatz' in " + this.ToString() + " class.");
        }
        #endregion Kontakteinsatz

        #region Kontakt

        /// <summary>
        /// ConnectionBlockPinImport overrides this with an empty body, so its ilme Kontakt sheets
        /// produce no console message.
        /// </summary>
        public virtual void proceedRowsIlmeForKontakt(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForKontakt' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioForKontakt(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakt' in " + this.ToString() + " class.");
        }


        /// <summary>
        /// Console output cannot tell this handler from proceedRowsDaldelioForKontakt, because both
        /// print the same method name.
        /// </summary>
        public virtual void proceedRowsDaldelioPowerForKontakt(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakt' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForKontakt(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForKontakt' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for "ftc" Kontakt sheets.
        /// </summary>
        public virtual void proceedRowsDsubForKontakt(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForKontakt' in " + this.ToString() + " class.");
        }

        #endregion Kontakt

        #region Isolierkyrper

        /// <summary>
        /// Reached only for the plain "daldelio" key; both power keys go to the next method.
        /// </summary>
        public virtual void proceedRowsDaldelioForIsolierkyrper(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForIsolierkyrper' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for both "daldelio_power" and "daldelio_power_size_1_5_and_3".
        /// </summary>
        public virtual void proceedRowsDaldelioPowerForIsolierkyrper(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForIsolierkyrper' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsIlmeForIsolierkyrper(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForIsolierkyrper' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForIsolierkyrper(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForIsolierkyrper' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDsubForIsolierkyrper(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForIsolierkyrper' in " + this.ToString() + " class.");
        }
        #endregion Isolierkyrper

        #region Kontakte

        /// <summary>
        /// The Kontakte handlers are reached only through proceedSheetKontakte.
        /// </summary>
        public virtual void proceedRowsDaldelioForKontakte(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakte' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioPowerForKontakte(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForKontakte' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsIlmeForKontakte(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForKontakte' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForKontakte(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForKontakte' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDsubForKontakte(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForKontakte' in " + this.ToString() + " class.");
        }

        #endregion Kontakte

        #region Gehause

        /// <summary>
        /// The Gehause handlers are reached only through proceedSheetGehause.
        /// </summary>
        public virtual void proceedRowsDaldelioForGehause(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForGehause' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioPowerForGehause(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForGehause' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsIlmeForGehause(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForGehause' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForGehause(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForGehause' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDsubForGehause(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForGehause' in " + this.ToString() + " class.");
        }

        #endregion Gehause

        #region Hauben

        /// <summary>
        /// Overriding any single Hauben handler leaves the others printing their notes.
        /// </summary>
        public virtual void proceedRowsIlmeForHauben(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForHauben' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioForHauben(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForHauben' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioPowerForHauben(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForHauben' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForHauben(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForHauben' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDsubForHauben(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForHauben' in " + this.ToString() + " class.");
        }

        #endregion Hauben

        #region EinSatze

        /// <summary>
        /// The EinSatze handlers are reached only through proceedSheetEinSatze.
        /// </summary>
        public virtual void proceedRowsIlmeForEinSatze(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForEinSatze' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioForEinSatze(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForEinSatze' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Reached for both Daldelio power keys; the note names the plain Daldelio method.
        /// </summary>
        public virtual void proceedRowsDaldelioPowerForEinSatze(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForEinSatze' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForEinSatze(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForEinSatze' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDsubForEinSatze(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForEinSatze' in " + this.ToString() + " class.");
        }

        #endregion EinSatze

        #region Codierung

        /// <summary>
        /// The Codierung handlers are reached only through proceedSheetCodierung.
        /// </summary>
        public virtual void proceedRowsIlmeForCodierung(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsIlmeForCodierung' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioForCodierung(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForCodierung' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsDaldelioPowerForCodierung(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDaldelioForCodierung' in " + this.ToString() + " class.");
        }

        public virtual void proceedRowsHartingForCodierung(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsHartingForCodierung' in " + this.ToString() + " class.");
        }

        /// <summary>
        /// Last default handler; reached for "ftc" Codierung sheets and, like the rest, writes one
        /// note per call.
        /// </summary>
        public virtual void proceedRowsDsubForCodierung(DataTable aDataTable, String aFileName)
        {
            _console.AddMessageToConsole("[" + aFileName + "] Please implement method 'proceedRowsDsubForCodierung' in " + this.ToString() + " class.");
        }
        #endregion Codierung

        #endregion Public methods
    }
}

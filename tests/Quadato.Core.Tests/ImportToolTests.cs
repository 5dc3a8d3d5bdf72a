/*
 * Tests the import helpers one at a time rather than through a full import. This covers: how
 * ImportFile picks the maker and base types from the file name and logs sheets no reader handles;
 * a round trip of the language table through an XML file; the price layouts, created by
 * reflection, with their file names and sheet columns; text, number and hole-size parsing; and the
 * pin-attachment coding helper and the relation singletons. GeneralBaseTypes.CurrentType and the
 * relation helpers' Instance are shared static state that these tests change and read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using QPin.Import.Excel;
using QPin.Import.Normalize.Types;
using Quadato.Core.DataBase.Import;
using Quadato.Core.DataBase.Import.ImportClasses;
using Quadato.Core.DataBase.Import.ImportClasses.Daldelio;
using Quadato.Core.DataBase.Import.ImportClasses.Ilme;
using Quadato.Core.DataBase.Import.ImportClasses.Language_support;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Import.Price;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class ImportToolTests
    {
        /// <summary>
        /// Keeps every message in order and ignores progress. Inside this fixture, the name hides
        /// System.Console.
        /// </summary>
        private class Console : IConsole
        {
            public readonly List<string> Messages = new List<string>();
            public void AddMessageToConsole(string message) { Messages.Add(message); }
            public void SetProgress(double progress) { }
        }

        [Test]
        public void ImportFileTakesTheMakerFromTheFileNameAndReportsSheetsNotRead()
        {
            Console console = new Console();
            ConnectionBlockPinImport import = new ConnectionBlockPinImport();
            // The row "|" has empty cells. The sheet read back below has only H1 and H2, and "1,5"
            // comes back as text.
            string harting = Workbooks.Write("Harting.xls", "Kontakte", "ArtNumber|Size", "H1|10", "|", "H2|1,5");
            import.ImportFile(harting, console, 0, 1);
            // The maker name is derived from the file name and is lower-case. ImportFile also sets
            // the global CurrentType that later calls read.
            Assert.AreEqual("harting", import.ManufacturerName);
            Assert.AreEqual(PlugName.ManufacturerHarting, GeneralBaseTypes.CurrentType.ManufacturerName);
            System.Data.DataTable sheet = new XLSReader(harting).ReadSheet("Kontakte");
            Assert.AreEqual("H1 10,H2 1,5", string.Join(",", sheet.Rows.Cast<System.Data.DataRow>().Select(r => r["ArtNumber"] + " " + r["Size"])));
            import.proceedSheetKontakte(sheet, "Harting.xls");

            import.ImportFile(Workbooks.Write("ILME.xlsx", "Kontakt", "ArtNumber|Size"), console, 0, 1);
            // ILME files give the shared Ilme instance itself.
            Assert.AreSame(IlmeBaseType.Instance, GeneralBaseTypes.CurrentType);
            import.proceedSheetKontakt(sheet, "ILME.xlsx");
            import.ImportFile(Workbooks.Write("Daldelio_power.xlsx", "Kontakt", "ArtNumber|Size"), console, 0, 1);
            Assert.IsInstanceOf<DaldelioPowerBaseTypes>(GeneralBaseTypes.CurrentType);
            import.proceedSheetCodierung(sheet, "Daldelio_power.xlsx");
            import.ImportFile(Workbooks.Write("Daldelio_power_size_1_5_and_3.xlsx", "Kontakt", "ArtNumber|Size"), console, 0, 1);
            import.proceedSheetKontakte(sheet, "Daldelio_power_size_1_5_and_3.xlsx");
            import.ImportFile(Workbooks.Write("Other.xlsx", "Kontakt", "ArtNumber|Size"), console, 0, 1);
            // No maker matches "Other", so CurrentType is cleared. Each expected message below is
            // built from the file name in brackets and a method name of proceedRows plus maker
            // plus sheet, and the longer Daldelio file name still counts as Daldelio.
            Assert.IsNull(GeneralBaseTypes.CurrentType);
            import.proceedSheetGehause(sheet, "Other.xlsx");
            // Ilme's contact sheet is read by the override (which reads nothing), the unknown maker's only logged.
            CollectionAssert.AreEqual(new[] {
                "[Harting.xls] Please implement method 'proceedRowsHartingForKontakte' in ConnectionBlockPin class.",
                "[Daldelio_power.xlsx] Please implement method 'proceedRowsDaldelioForCodierung' in ConnectionBlockPin class.",
                "[Daldelio_power_size_1_5_and_3.xlsx] Please implement method 'proceedRowsDaldelioForKontakte' in ConnectionBlockPin class." }, console.Messages);
            // A path to a file that does not exist makes ImportFile throw.
            Assert.Throws<FileNotFoundException>(() => import.ImportFile(Path.Combine(Workbooks.Folder, "none.xls"), console, 0, 1));
            // Trims, then keeps the first letter upper-case and lowers the rest, so " RED+Blue "
            // becomes "Red+blue".
            Assert.AreEqual("Red+blue", BaseTable.TrimFirstUpperLetter(" RED+Blue "));
            // The comma is read as the decimal separator and the " mm" unit is dropped.
            Assert.AreEqual(10.5, import.ConvertThicknessToDouble("10,5 mm"));
        }

        [Test]
        public void TheLanguageTableGoesToAFileAndBack()
        {
            string name = Catalogue.Unique("Gehäuse");
            // Assigned from a string through the type's implicit conversion.
            LanguageString stored = name;
            stored.DE = "Gehäuse DE";
            stored.Update();
            DataImporter importer = new DataImporter();
            string file = Path.Combine(Workbooks.Folder, "languages.xml");
            Directory.CreateDirectory(Workbooks.Folder);
            importer.LanguageTableTofile(file);
            // Changed after the file was written, so the checks below can only pass if reading the
            // file brings back "Gehäuse DE".
            stored.DE = "changed";
            stored.Update();
            List<LanguageStringTranslation> table = LanguageStringTranslation.DeSerialize(file);
            Assert.AreEqual("Gehäuse DE", table.Single(t => t.LanguageDefault == name).LanguageDeutch);
            string added = Catalogue.Unique("Stift");
            // Adds a row that is not in the database yet, to show that importing the file also
            // creates new entries.
            table.Add(new LanguageStringTranslation { LanguageDefault = added, LanguageDeutch = "Stift", LanguageEnglish = "pin" });
            LanguageStringTranslation.Serialize(table, file);

            // Reads the edited file back into the stored language strings.
            importer.LanguageTableFromfile(file);
            Assert.AreEqual("Gehäuse DE", LanguageString.FindLanguageString(name).DE);
            Assert.AreEqual("pin", LanguageString.FindLanguageString(added).EN);
        }

        private static IPriceDataStructureProvider Layout(string name, params object[] args)
        {
            // Looks the type up by name in the assembly that holds IlmePriceImport and calls its
            // public instance constructor matching args. An unknown name makes GetType return
            // null, and CreateInstance then throws.
            return (IPriceDataStructureProvider)Activator.CreateInstance(typeof(IlmePriceImport).Assembly.GetType("Quadato.Core.DataBase.Import.Price." + name),
                BindingFlags.Public | BindingFlags.Instance, null, args, null);
        }

        private static string Columns(SheetColumnPriceInfo tab)
        {
            // SkeepSheet gives "skip". Otherwise the fields are joined in this order: "C2 13 14 15
            // 16 -1 17 4 Ilme" reads as description C2, article 13, material 14, descriptions 15,
            // 16 and -1, price 17, row offset 4, maker Ilme.
            return tab == SheetColumnPriceInfo.SkeepSheet ? "skip" : string.Join(" ", tab.CDescryption, tab.ArtColumn, tab.MatColumn,
                tab.Desc1Column, tab.Desc2Column, tab.Desc3Column, tab.PriceColumn, tab.RowOffset, tab.Manufacturer.ManufacturerName);
        }

        [Test]
        public void PriceLayoutsNameTheirFilesAndTheirSheetsColumns()
        {
            var layouts = new Dictionary<IPriceDataStructureProvider, string> {
                { Layout("IlmePriceImport"), "ILME an Quadato 3.xls" }, { Layout("HartingPriceImport"), "harting Stand 2.xls" },
                { Layout("DaldelioPowerPriceImport"), "Leistung - Gr 1.xls" }, { Layout("WKKPriceImport"), "WKK mit Foto-Nr.kompl.xls" },
                { Layout("CopperShrink"), "Schrumpfschlauch-Kupferband.xls" }, { Layout("PxcHtpPriceImport", false), "phoenix contact.xls" },
                { Layout("PxcHtpPriceImport", true), "HTP M8.xls" } };
            foreach (var layout in layouts)
            {
                // Each layout must accept its own file name and reject all six others, so the two
                // bool sequences must match position by position.
                CollectionAssert.AreEqual(layouts.Values.Select(file => file == layout.Value), layouts.Values.Select(layout.Key.CanHandle), layout.Value);
                // A name with a directory in front is rejected.
                Assert.IsFalse(layout.Key.CanHandle("/prices/" + layout.Value), "a path");
            }
            CollectionAssert.AreEqual(new[] { "skip", "C2 13 14 15 16 -1 17 4 Ilme", "C3 9 10 11 12 -1 13 4 Ilme", "C4 10 11 12 13 -1 14 4 Ilme", "C5 2 3 4 5 -1 6 3 Ilme" },
                layouts.Keys.First().Tab.Select(Columns));
            // Harting has five tabs: the first is skipped and the last reuses description C3.
            CollectionAssert.AreEqual(new[] { "skip", "C2", "C3", "C4", "C3" }, layouts.Keys.ElementAt(1).Tab.Select(t => Columns(t).Split(' ')[0]));
            Assert.AreEqual("C3 2 3 5 6 -1 4 3 Harting", Columns(layouts.Keys.ElementAt(1).Tab[4]));
            Assert.AreEqual("C5 4 5 6 7 -1 8 3 Daldelio_power", Columns(layouts.Keys.ElementAt(2).Tab.Last()));
            Assert.AreEqual("C1 9 11 1 2 8 12 4 WKK", Columns(layouts.Keys.ElementAt(3).Tab[0]));
            Assert.AreEqual("C6 4 0 1 2 2 5 2 WKK", Columns(layouts.Keys.ElementAt(4).Tab.Single()));
            // The two PxcHtp layouts give the same columns, but from different tab positions:
            // Tab[1] for Phoenix Contact and Tab[0] for HTP.
            Assert.AreEqual("C2 26 27 28 29 -1 30 2 Phoenix Contact|C2 26 27 28 29 -1 30 2 Htp",
                Columns(layouts.Keys.ElementAt(5).Tab[1]) + "|" + Columns(layouts.Keys.ElementAt(6).Tab[0]));
            // Every layout of a maker refers to one stored manufacturer.
            Assert.AreEqual(Layout("WKKPriceImport").Tab[0].Manufacturer.IdManufacturer, layouts.Keys.ElementAt(4).Tab[0].Manufacturer.IdManufacturer);
        }

        [Test]
        public void FormatStringAndTheHoleSizesReadTheWorkbooksText()
        {
            // Null gives an empty string.
            Assert.AreEqual("", FormatString.TrimFirstUpperLetter(null));
            Assert.AreEqual("Kupplung", FormatString.TrimFirstUpperLetter("  KUPPLUNG "));
            Assert.AreEqual("ab c", FormatString.Trim(" AB C "));
            // A path loses its directory and its extension becomes an upper-cased ".gif" name. A
            // name without an extension gets ".gif" added. "a.b" is expected back unchanged.
            CollectionAssert.AreEqual(new[] { "PIC.gif", "ABCDE.gif", "a.b" }, new[] { "dir/pic.png", "abcde", "a.b" }.Select(FormatString.ToGifFile));
            // Spaces are trimmed and the comma is read as the decimal point.
            Assert.AreEqual(1.5f, FormatString.ParseToFloat(" 1,5 "));
            // The empty entry is skipped and "2.9" is read as 2.
            CollectionAssert.AreEqual(new[] { 1, 2 }, FormatString.ParseRelationsCollection("1,,2.9"));
            CollectionAssert.AreEqual(new[] { 3, 4 }, FormatString.ParseRelationsCollection("3;4", ';'));

            // No hole size 7.25–8.5 exists before it is created.
            Assert.IsNull(HoleSizeTypeHelper.FindSize("7,25", "8.5"));
            // Comma and dot both work as the decimal separator, and values are stored at 100 times
            // their figure: 7.25 becomes 725.
            HoleSizeType created = HoleSizeTypeHelper.TryToCreate("7,25", "8.5");
            Assert.AreEqual("725 850", created.HoleSizeTypeValueMin + " " + created.HoleSizeTypeValueMax);
            // The lookup finds the same record with the separators swapped.
            Assert.AreEqual(created.IdHoleSizeType, HoleSizeTypeHelper.FindSize("7.25", "8,5").IdHoleSizeType);
            HoleSizeType unread = HoleSizeTypeHelper.TryToCreate("x", "8");
            // One unreadable bound leaves both stored values at 0.
            Assert.AreEqual("0 0", unread.HoleSizeTypeValueMin + " " + unread.HoleSizeTypeValueMax);
            // The blank minimum is taken from the float argument, which finds the 7.25–8.5 record
            // created above.
            Assert.AreEqual(created.IdHoleSizeType, ImportTools.NormalizeCasingHole("", "8,5", 7.25f).IdHoleSizeType);

            // The params 10 and 1 are the ones Q1 uses in the import workbook.
            Assert.AreEqual(NormalizeMountType.SteckerEinzelUMW, DaldelioBusinessRules.MountTypeParamsToString(10, 1));
            Assert.AreEqual(NormalizeMountType.SteedTecUWM, DaldelioBusinessRules.MountTypeIdToString(25));
            // Id 12 maps to no mount type and gives an empty string.
            Assert.AreEqual("", DaldelioBusinessRules.MountTypeIdToString(12));
        }

        [Test]
        public void PinAttachmentCodingsAreStoredOnceAndTheRelationsFoundByIdAndFamily()
        {
            // The helper is found by name and called through reflection. The lambda rethrows the
            // inner exception so that Assert.Throws<Exception>, which needs the exact type, sees
            // what the helper threw.
            Type helper = typeof(BaseTable).Assembly.GetType("Quadato.Core.DataBase.Import.ImportClasses.Tools.PinAttachmentTypeCodingHelper");
            Func<string, object[], PinAttachementType> call = (method, args) =>
            {
                try { return (PinAttachementType)helper.GetMethod(method).Invoke(null, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            };
            string coding = Catalogue.Unique("K");
            Assert.IsNull(call("GetCodingElement", new object[] { coding }));
            // The text is trimmed and reformatted to "Crimp silber".
            PinAttachementType stored = call("AddCodingElement", new object[] { coding, " crimp SILBER " });
            Assert.AreEqual("Crimp silber", stored.PinAttachementTypeName.Default);
            // The coding is trimmed and matched without regard to case. The second text is ignored
            // and the stored element is returned.
            Assert.AreSame(stored, call("AddCodingElement", new object[] { " " + coding.ToUpper(), "other" }));
            Assert.AreSame(stored, call("GetCodingElement", new object[] { coding }));
            // A blank coding, and a blank text, must each throw.
            Assert.Throws<Exception>(() => call("AddCodingElement", new object[] { " ", "text" }));
            Assert.Throws<Exception>(() => call("AddCodingElement", new object[] { coding + "x", " " }));

            // Both families are built with the same argument, yet the lookups below tell them
            // apart.
            ManufacturerPlugType family = new ManufacturerPlugType(1), other = new ManufacturerPlugType(1);
            Casing casing = new Casing(5);
            ConnectionBlock block = new ConnectionBlock(), second = new ConnectionBlock();
            // Instance is shared state, so it is emptied before the elements of this test are
            // added.
            CasingRelationHelper.Instance.ClearList();
            CasingRelationHelper.Instance.AddElement(3, casing, family);
            Assert.AreSame(casing, CasingRelationHelper.Instance.GetCasingForRelation(3, family).Single());
            Assert.IsEmpty(CasingRelationHelper.Instance.GetCasingForRelation(3, other));
            ConnectionBlockRelationHelper relations = ConnectionBlockRelationHelper.Instance;
            relations.ClearList();
            // The first number is matched by the casing lookups and the second by the contact
            // lookups, each only within the given family.
            relations.AddElement(5, 1, block, family);
            relations.AddElement(5, 2, second, family);
            relations.AddElement(6, 2, block, other);
            List<ConnectionBlockRelationObject> ofCasing = relations.GetConnectionBlockForCasing(5, family);
            Assert.AreEqual(2, ofCasing.Count);
            // Narrows the casing-5 list to contact 2, which leaves only second.
            Assert.AreSame(second, relations.GetConnectionBlockForKontaktInList(2, ofCasing, family).Single());
            Assert.AreEqual(1, relations.GetConnectionBlockForKontakt(2, other).Count);
            // Within other, contact 2 leads to casing 6 and so to block.
            Assert.AreSame(block, relations.GetConnectionBlockForCasingInList(6, relations.GetConnectionBlockForKontakt(2, other), other).Single());
            relations.ClearList();
            // ClearList empties the lookups for every family.
            Assert.IsEmpty(relations.GetConnectionBlockForCasing(5, family));
        }
    }
}

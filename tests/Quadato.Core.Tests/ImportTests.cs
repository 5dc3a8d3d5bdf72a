/*
 * Imports one workbook per plug family into the catalogue database once for the whole fixture,
 * then checks the stored records per family by loading them through ActiveRecord and filtering in
 * memory by family id. The setup runs the import twice, so every expected count also shows that a
 * second run does not add duplicates. The last test makes a failing import and checks that nothing
 * it touched was kept. The teardown empties the article tables again after all tests of the
 * fixture have run.
 */
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using NUnit.Framework;
using QPin.Import.Normalize.Types;
using Quadato.Core.DataBase.Import;
using Quadato.Core.DataBase.Import.ImportClasses;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Tests
{
    /// <summary>
    /// The catalogue import, once set up, of one workbook per family (see the README for their
    /// sheets): the tests read what it stored.
    /// </summary>
    [TestFixture]
    public class ImportTests
    {
        /// <summary>
        /// Each Workbooks.Write call gets a file name, then one or more sheets, each given as a
        /// sheet name, a header line and data lines, with cells split at '|'. The rows are chosen
        /// so that some articles must be dropped, such as CHO 99, P3, P4 and Q3.
        /// </summary>
        private static readonly string[] Files = {
            Workbooks.Write("ilme an Quadato 2024.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|CaseShape|Case|Coding|Material|Mount|Picture|HoleSize",
                "CHO 10|100|10|Gerade|Tüllengehäuse|Ohne Codierung|Aluminium|Einbügel|cho10.gif|20",
                "CHI 10|101|10|Gewinkelt|Anbaugehäuse|Codiert|Aluminium|Doppelbügel|chi10.gif|25",
                "CHO 99|102|99|Gerade|Tüllengehäuse|Codiert|Aluminium|Einbügel|cho99.gif|20",
                "Einsatze", "ArtNumber|MatNumber|Size|PoleCount|PoleFileName|Picture|PinAttachmentCode|PinId0|IsMale",
                "CDD 10 M|200|10|10|cdd10.dat|cdd10.gif|0|1|1",
                "CNE 10 M|201|10|10|cne10.dat|cne10.gif|1|0|0",
                "CDD 10 X|202|10|10|x.dat|x.gif|0|7|1",
                "Kontakte", "RefId|ArtNumber|MatNumber|MinWireSize|MaxWireSize|IsMale|IsGold",
                "1|CDM G|300|0.5|1.5|1|1", "1|CDM S|301|0.5|1.5|1|0"),
            Workbooks.Write("Harting Stand 2024.xls",
                "Hauben", "ArtNumber|MatNumber|Size|CaseShape|Case|Coding|Material|Mount|Picture|HoleSize",
                "HAN 10|110|10|Gerade|Tüllengehäuse|Codiert|Kunststoff|Einbügel|han10.gif|16",
                "Kontakteinsatz", "ArtNumber|MatNumber|Size|PoleCount|PoleFileName|Picture|PinAttachmentCode|PinId0|IsMale",
                "HAN E 10|210|10|10|hane10|hane10.gif|2|0|1"),
            Workbooks.Write("FCT Stand 2024.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|CaseShape|Material|Mount|Picture|MinHoleSize|MaxHoleSize",
                "FMK1|400|1|Gerade|Metall|Schraube|fmk1.gif|4|6", "FMK1W|401|1|Gewinkelt|Kunststoff|Verriegelung|fmk1w.gif|4|6",
                "Einsatze", "ArtNumber|MatNumber|Size|PoleCount|PoleFileName|Picture|PinAttachmentCode|PinId0|IsMale",
                "FMP9|500|1|9|fmp9|fmp9.gif|Crimp|1|1", "FMS9|501|1|9|fms9|fms9.gif|Löt|0|0",
                "Pole", "Block|PoleCount|MinWireSize|MaxWireSize", "FMP9|9|0.08|0.5", "FMS9|9|0.08|0.5",
                "Kontakte", "RefId|ArtNumber|MatNumber|MinWireSize|MaxWireSize", "1|FMC|600|0.08|0.5"),
            Workbooks.Write("Leistung - Gr 1 Stand.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|ShapeType|MinHole|MaxHole|Picture|ConnectionBlockId|MountTypeParam0|MountTypeParam1|PinCountVariants",
                "P1|700|1|Gerade|||p1.gif|1|1|1|4,6", "P2|701|1|Gewinkelt|6|10|p2.gif|1|2|2|4",
                "P3|702|1|Gerade|||p3.gif|9|1|1|4", "P4|703|1|Gerade|||p4.gif|1|3|3|4",
                "Einsatze", "RefId|ArtNumber|MatNumber|PoleCount|PoleFileName|Picture|IsMale|PinIds",
                "1|E4|800|4|e4|e4.gif|1|1,2", "1|E6|801|6|e6|e6.gif|1|1", "1|E8|802|8|e8|e8.gif|1|1",
                "Pole", "Block|PoleCount|MinWireSize|MaxWireSize", "E4|3|0.5|2.5", "E4|1|1|4", "E6|6|0.5|2.5",
                "Kontakte", "RefId|ArtNumber|MatNumber|MinWireSize|MaxWireSize", "1|K1|900|0.5|2.5", "2|K2|901|1|4",
                "Klemmen", "RefId|ArtNumber|MatNumber|Size|MinWireSize|MaxWireSize|Coding", "1|KL1|950|1.5|5|8|1", "2|KL2|951|1|3|6|2",
                "Zubehor", "ArtNumber|MatNumber|RefIds", "Z1|960|1,2"),
            Workbooks.Write("Leistung - Gr 3 Stand.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|ShapeType|MinHole|MaxHole|Picture|MountTypeParam0|MountTypeParam1|ConnectionBlockIds",
                "Q1|710|3|Gerade|||q1.gif|10|1|1,2", "Q2|711|1.5|Gerade|9|14|q2.gif|20|2|1", "Q3|712|3|Gerade|||q3.gif|1|9|1",
                "Einsatze", "RefId|ArtNumber|MatNumber|PoleCount|PoleFileName|Picture|IsMale|PinIds",
                "1|F4|810|4|f4|f4.gif|1|1", "2|F5|811|5|f5|f5.gif|0|1",
                "Pole", "Block|PoleCount|MinWireSize|MaxWireSize", "F4|4|1.5|6", "F5|5|1.5|6",
                "Kontakte", "RefId|ArtNumber|MatNumber|MinWireSize|MaxWireSize", "1|L1|910|1.5|6"),
            Workbooks.Write("Signal Stand 2024.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|CaseShape|Material|Coding|Picture|MinHole|MaxHole|MountTypeParam0|MountTypeParam1",
                "S1|720|M23|Gerade|Metall|Ohne Codierung|s1.gif|6|10|1|3", "S2|721|M23|Gerade|Metall|Codiert|s2.gif|6|10|1|4",
                "Einsatze", "ArtNumber|MatNumber|Size|PoleCount|PoleFileName|Picture|PinAttachment|IsMale|PinIds",
                "SE12|820|M23|12|se12|se12.gif|Crimp|1|1",
                "Pole", "Block|PoleCount|MinWireSize|MaxWireSize", "SE12|12|0.14|1",
                "Kontakte", "RefId|ArtNumber|MatNumber|MinWireSize|MaxWireSize|IsMale", "1|SK1|920|0.14|1|1"),
            PxcHtpWorkbook("Phoenix Contact M12.xlsx", "X"),
            PxcHtpWorkbook("HTP M8.xlsx", "Y"),
        };

        /// <summary>
        /// Both Phoenix Contact and HTP use this one layout. The prefix keeps the article numbers
        /// of the two workbooks apart, while their material numbers are the same.
        /// </summary>
        private static string PxcHtpWorkbook(string fileName, string prefix)
        {
            return Workbooks.Write(fileName,
                "Gehause", "ArtNumber|MatNumber|Size|CaseShape|Material|Mount|Coding|Picture|ConnectionBlockIds",
                prefix + "1|730|M12|Gerade|Kunststoff|Stecker UWM|A-codiert|x1.gif|1", prefix + "2|731|M12|Gewinkelt|Kunststoff|Stecker UWM|A-codiert|x2.gif|1",
                "Einsatze", "RefId|ArtNumber|MatNumber|PoleCount|PinAttachment|PoleFileName|Picture|IsMale|MinWireSize|MaxWireSize",
                "1|" + prefix + "E4|830|4|Schraubanschluss|xe4|xe4.gif|1|0.14|0.75");
        }

        /// <summary>
        /// Files are added in the order given.
        /// </summary>
        private static DataImporter Importer(params string[] files)
        {
            DataImporter importer = new DataImporter();
            foreach (string file in files)
                importer.AddFile(file);
            return importer;
        }

        [OneTimeSetUp]
        public void Import()
        {
            DataImporter importer = Importer(Files);
            // The path lookup is case-sensitive: the upper-cased path of a file that was added is
            // not reported.
            Assert.IsTrue(importer.IsFileExists(Files[0]));
            Assert.IsFalse(importer.IsFileExists(Files[0].ToUpper()));
            // A second run replaces what the first stored.
            importer.Start(null);
            // The counts the tests expect hold after both runs, so records doubled by this run
            // would make them fail.
            importer.Start(null);
        }

        /// <summary>The other tests find no imported articles.</summary>
        [OneTimeTearDown]
        public void RemoveArticles()
        {
            DataBase.Import.ImportClasses.Tools.ArticleTablesRemover.RemoveAll();
        }

        private static ManufacturerPlugType Family(IBaseTypeImport baseTypes)
        {
            // CreateBaseTypes runs before the family record is read. The tests match records to
            // this record only by id, through Of.
            baseTypes.CreateBaseTypes();
            return baseTypes.ManufacturerPlugType;
        }

        private static bool Of(ManufacturerPlugType record, ManufacturerPlugType family)
        {
            // Compares ids rather than references, so records loaded in separate queries still
            // match their family.
            return record.IdManufacturerPlugType == family.IdManufacturerPlugType;
        }

        /// <summary>"casings/blocks/casing links/pins/block pins/block pole types/pole types" of a family.</summary>
        private static string Counts(ManufacturerPlugType family)
        {
            // The scope keeps lazy navigations such as p.ConnectionBlock.ManufacturerPlugType
            // readable while the filters run.
            using (new TransactionScope())
            {
                // The block-pole rows are listed once and used twice: once for their own count and
                // once for the number of distinct pole types among them.
                var poles = ConnectionBlockPoleType.FindAll().Where(p => Of(p.ConnectionBlock.ManufacturerPlugType, family)).ToList();
                return string.Join("/", Casing.FindAll().Count(c => Of(c.ManufacturerPlugType, family)),
                    Blocks(family).Count(),
                    ConnectionBlockCasing.FindAll().Count(l => Of(l.Casing.ManufacturerPlugType, family)),
                    Pin.FindAllFromManufacturer(family).Length,
                    ConnectionBlockPin.FindAll().Count(p => Of(p.ConnectionBlock.ManufacturerPlugType, family)),
                    poles.Count, poles.Select(p => p.PoleType.IdPoleType).Distinct().Count());
            }
        }

        private static IEnumerable<ConnectionBlock> Blocks(ManufacturerPlugType family)
        {
            // The result is lazy, so callers must enumerate it inside a TransactionScope, as
            // Counts and the insert test do.
            return ActiveRecordBase.FindAll(typeof(ConnectionBlock)).Cast<ConnectionBlock>().Where(b => Of(b.ManufacturerPlugType, family));
        }

        [Test]
        public void StartStoresEachFamilysArticlesAndTheirLinks()
        {
            // Ilme expects casings CHO 10 and CHI 10 (CHO 99 has no insert of size 99), and three
            // blocks: CDD 10 M stored once per contact plating, plus CNE 10 M. Three links per
            // casing across two casings gives 6. The contacts CDM G and CDM S give the 2 pins and
            // 2 block pins.
            Assert.AreEqual("2/3/6/2/2/4/4", Counts(Family(new DataBase.Import.ImportClasses.Ilme.IlmeBaseType())));
            // The Harting workbook has no contact sheet, so no pins or poles are expected.
            Assert.AreEqual("1/1/1/0/0/0/0", Counts(Family(new DataBase.Import.ImportClasses.Harting.HartingBaseTypes())));
            // FCT: each of the two casings links both inserts, which gives 4 links. The one
            // contact FMC links only to FMP9. Both pole rows have the same wire range and are
            // expected to share one pole type.
            Assert.AreEqual("2/2/4/1/1/2/1", Counts(Family(new DataBase.Import.ImportClasses.Ftc.FtcBaseTypes())));
            Assert.AreEqual("2/1/2/1/1/1/1", Counts(Family(new DataBase.Import.ImportClasses.Daldelio.DaldelioSignalBaseTypes())));
            // The flag picks the M12 or the M8 family. Both expect the same counts, each from its
            // own workbook.
            Assert.AreEqual("2/1/2/0/0/1/1", Counts(Family(new DataBase.Import.ImportClasses.PxcHtp.PxcHtpBaseType(false))));
            Assert.AreEqual("2/1/2/0/0/1/1", Counts(Family(new DataBase.Import.ImportClasses.PxcHtp.PxcHtpBaseType(true))));
            // Both power workbooks: separate casings P1, P2 with inserts E4, E6 and casings Q1, Q2 with F4, F5.
            Assert.AreEqual("4/4/6/3/5/5/3", Counts(Family(new DataBase.Import.ImportClasses.Daldelio.DaldelioPowerBaseTypes())));
            // Every normalized name must be stored either as a mount type or as a case type. The
            // cast to object lets either lookup satisfy the check.
            foreach (string name in NormalizeMountType.Names.Concat(NormalizeCaseType.Names))
                Assert.IsNotNull(MountType.FindMountTypeName(name, false) ?? (object)CaseType.FindCaseTypeName(name, false), name);
            // After two imports, exactly one plug type carries the free-wire name.
            Assert.AreEqual(1, PlugType.FindElementsName(PlugName.PlugNameFreeWire).Length);
        }

        private static Casing Stored(string articleNumber)
        {
            // Returns null when no casing has the number, and throws if two do.
            return Casing.FindAll().SingleOrDefault(c => c.ArticleNumber == articleNumber);
        }

        private static string Linked(Casing casing)
        {
            // Lists the block article numbers with "+" for a male link and "-" otherwise, sorted
            // and joined by commas. A block stored once per plating appears once for each record,
            // as CDD 10 M does for CHO 10.
            return string.Join(",", ConnectionBlockCasing.FindAll().Where(l => l.Casing.IdCasing == casing.IdCasing)
                .Select(l => l.ConnectionBlock.ArticleNumber + (l.IsMaleConnectionCasing ? "+" : "-")).OrderBy(a => a));
        }

        private static string Hole(Casing casing)
        {
            // Hole values are expected at 100 times the workbook figure, so HoleSize 20 gives
            // "2000-2000".
            return casing.HoleSizeType.HoleSizeTypeValueMin + "-" + casing.HoleSizeType.HoleSizeTypeValueMax;
        }

        [Test]
        public void RectangleInsertsFollowTheAttachmentCodeAndThePinPlating()
        {
            using (new TransactionScope())
            {
                Assert.IsNull(Stored("CHO 99"), "no insert of its size");
                Casing casing = Stored("CHO 10");
                Assert.AreEqual("2000-2000", Hole(casing));
                Assert.AreEqual("Tüllengehäuse/Ohne Codierung/Einbügel", casing.CaseType.CaseTypeName.Default + "/" + casing.CodingType.CodingTypeName.Default + "/" + casing.MountType.MountTypeName.Default);
                Assert.AreEqual("CDD 10 M+,CDD 10 M+,CNE 10 M-", Linked(casing));
                // Each block is shown as attachment name, pole file, then its pins. The expected
                // list shows the ".dat" extension dropped from the pole file, and CDD 10 X, whose
                // PinId0 7 matches no contact RefId, missing.
                var blocks = Blocks(Family(new DataBase.Import.ImportClasses.Ilme.IlmeBaseType()))
                    .Select(b => b.PinAttachementType.PinAttachementTypeName.Default + ":" + b.PoleDataFile.Name + ":"
                        + string.Join(",", ConnectionBlockPin.FindAll().Where(p => p.ConnectionBlock.IdConnectionBlock == b.IdConnectionBlock).Select(p => p.Pin.ArticleNumber)));
                CollectionAssert.AreEquivalent(new[] { "Crimp vergoldet:cdd10:CDM G", "Crimp versilbert:cdd10:CDM S", "Schraubanschluss:cne10:" }, blocks);
                // HAN 10's only insert has attachment code 2.
                Assert.AreEqual(NormalizePiaAttachmentType.Kafigzugfeder, Stored("HAN 10").ConnectionBlocks.Cast<ConnectionBlock>().Single().PinAttachementType.PinAttachementTypeName.Default);
            }
        }

        [Test]
        public void PowerCasingsTakeTheirMountTypeTheirHoleAndTheirInsertsAndClampsTheirAccessories()
        {
            using (new TransactionScope())
            {
                Assert.IsNull(Stored("P3"), "no insert of its id");
                Assert.IsNull(Stored("P4"), "no mount type");
                Assert.IsNull(Stored("Q3"), "no mount type");
                string[] casings = { "P1", "P2", "Q1", "Q2" };
                // P1 (params 1|1) and P2 (params 2|2) get their blocks by pole count from
                // PinCountVariants "4,6" and "4". Q1 and Q2 get theirs from ConnectionBlockIds
                // "1,2" and "1". Where MinHole/MaxHole are blank, the hole follows Size: P1 size 1
                // gives 100-100 and Q1 size 3 gives 300-300. F5 is not male, so it shows "-".
                CollectionAssert.AreEqual(new[] {
                    "Stecker UWM 100-100 E4+,E6+", "Kupplung AG 600-1000 E4+", "Stecker einzeln UWM 300-300 F4+,F5-", "Kupplung einzeln AG 900-1400 F4+" },
                    casings.Select(a => Stored(a).MountType.MountTypeName.Default + " " + Hole(Stored(a)) + " " + Linked(Stored(a))));
                // Clamp size is expected at 100 times the workbook figure, so 1.5 becomes 150. The
                // wire range and coding are kept as given.
                CollectionAssert.AreEquivalent(new[] { "KL1 150 5-8 1", "KL2 100 3-6 2" },
                    Clamp.FindAll().Select(c => c.ArticleNumber + " " + c.SizeType + " " + c.MinWireSize + "-" + c.MaxWireSize + " " + c.Coding));
                // Exactly one accessory is expected. Z1's RefIds "1,2" must resolve to the clamps
                // with RefId 1 and 2.
                ClampAccessory accessory = (ClampAccessory)ActiveRecordBase.FindAll(typeof(ClampAccessory)).Cast<ClampAccessory>().Single();
                CollectionAssert.AreEquivalent(new[] { "KL1", "KL2" }, accessory.Clamps.Cast<Clamp>().Select(c => c.ArticleNumber));
            }
        }

        [Test]
        public void AnImportThatBreaksTheCasingRuleLeavesTheCatalogueAsItWas()
        {
            string before = Counts(Family(new DataBase.Import.ImportClasses.Ilme.IlmeBaseType()));
            // The power workbook's insert has the numbers of Ilme's screw insert: linking it to a
            // power casing joins two plug families.
            string broken = Workbooks.Write("Leistung - Gr 1 broken.xlsx",
                "Gehause", "ArtNumber|MatNumber|Size|ShapeType|MinHole|MaxHole|Picture|ConnectionBlockId|MountTypeParam0|MountTypeParam1|PinCountVariants",
                "P9|709|1|Gerade|||p9.gif|1|1|1|10",
                "Einsatze", "RefId|ArtNumber|MatNumber|PoleCount|PoleFileName|Picture|IsMale|PinIds", "1|CNE 10 M|201|10|e|e.gif|1|");
            // Start must throw, and the checks below show that nothing was kept. Ilme's counts
            // equal those taken before, Q1 from the setup import is still there though its
            // workbook is not in this run, and P9 is absent.
            Assert.Catch(() => Importer(Files[0], broken).Start(null));
            Assert.AreEqual(before, Counts(Family(new DataBase.Import.ImportClasses.Ilme.IlmeBaseType())));
            Assert.IsNotNull(Stored("Q1"));
            Assert.IsNull(Stored("P9"));
        }

        [Test]
        public void TheCatalogueQueriesFindWhatTheImportStored()
        {
            ManufacturerPlugType power = Family(new DataBase.Import.ImportClasses.Daldelio.DaldelioPowerBaseTypes());
            Casing[] casings = Casing.GetCasingsForManufacturerPlugId(power.IdManufacturerPlugType).Cast<Casing>().ToArray();
            // The order is checked, not only the members.
            CollectionAssert.AreEqual(new[] { "P1", "P2", "Q1", "Q2" }, casings.Select(c => c.ArticleNumber));
            // casings[2] is Q1, whose ConnectionBlockIds are "1,2".
            CollectionAssert.AreEquivalent(new[] { "F4", "F5" }, Casing.GetConnectionBlockForCasing(casings[2].IdCasing).Cast<ConnectionBlock>().Select(b => b.ArticleNumber));
            // These four names are the mount types of the four stored power casings.
            CollectionAssert.AreEquivalent(new[] { NormalizeMountType.SteckerUWM, NormalizeMountType.KupplungAG, NormalizeMountType.SteckerEinzelUMW, NormalizeMountType.KupplunkgEinzelAG },
                MountType.ItemsAll(power).Where(i => i.Id != 0).Select(i => i.ItemName));
        }
    }
}

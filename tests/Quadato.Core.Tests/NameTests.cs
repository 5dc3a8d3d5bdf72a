/*
 * Checks database-backed names and lookups. Covers the implicit conversion from string to
 * LanguageString, the text a name yields for the current language, and Find methods that create a
 * row only when asked. Also checks that deleting a pin keeps the types another pin still uses.
 * Each test takes a fresh name from Catalogue.Unique, so rows from earlier runs cannot match.
 * LanguageManager.NotTranslatedStringPrefix is static, shared state, so the test that sets it
 * restores it in a finally block.
 */
using System;
using NUnit.Framework;
using QPin.Import.Normalize.Types;
using Quadato.Core.DataBase;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.Resources;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class NameTests
    {
        [Test]
        public void AStringBecomesTheLanguageStringStoredUnderItsText()
        {
            string text = Catalogue.Unique("cable");
            // The first conversion is expected to store the text and the second to return the same
            // row. Both ids therefore match, and they equal the id FindLanguageString returns.
            LanguageString stored = text;
            LanguageString again = text;
            Assert.Greater(stored.IdLanguageString, 0);
            Assert.AreEqual(stored.IdLanguageString, again.IdLanguageString);
            Assert.AreEqual(stored.IdLanguageString, LanguageString.FindLanguageString(text).IdLanguageString);
        }

        [Test]
        public void NamesReadTheCurrentLanguageElseTheMarkedDefault()
        {
            // Both casts are expected to return the German text. That only holds while the current
            // language of the run resolves to DE.
            Assert.AreEqual("Stift", (string)new LanguageString("pin") { DE = "Stift" });
            Assert.AreEqual("Rechts", (string)new UiString("gui.right", "right") { DE = "Rechts" });
            LanguageManager.NotTranslatedStringPrefix = "*";
            try
            {
                // A name holding only its English text is expected back with the prefix that marks
                // it untranslated.
                Assert.AreEqual("*pin", (string)new LanguageString("pin") { EN = "pin" });
                Assert.AreEqual("*Buchse", (string)Strings.STR_FEMALE_CONNECTION_CASING);
            }
            finally
            {
                // Resetting the static prefix keeps it out of other tests, even when an assert
                // above fails.
                LanguageManager.NotTranslatedStringPrefix = "";
            }
        }

        /// <summary>
        /// For a lookup of the form find(name, create): the fresh name must not exist yet, and find
        /// with create true must store a row with a positive id. A later lookup without create must
        /// return that same row.
        /// </summary>
        private static void CreatesOnlyWhenAsked<T>(Func<string, bool, T> find, Func<T, int> id) where T : class
        {
            string name = Catalogue.Unique(typeof(T).Name);
            Assert.IsNull(find(name, false), typeof(T).Name);
            T created = find(name, true);
            Assert.Greater(id(created), 0, typeof(T).Name);
            Assert.AreEqual(id(created), id(find(name, false)), typeof(T).Name);
        }

        [Test]
        public void LookupsByNameCreateOnlyWhenAsked()
        {
            CreatesOnlyWhenAsked(CaseShapeType.FindCaseShapeTypeName, t => t.IdCaseShapeType);
            CreatesOnlyWhenAsked(CaseType.FindCaseTypeName, t => t.IdCaseType);
            CreatesOnlyWhenAsked(CodingType.FindCodingTypeName, t => t.IdCodingType);
            CreatesOnlyWhenAsked(MaterialType.FindMaterialTypeName, t => t.IdMaterialType);
            CreatesOnlyWhenAsked(MountType.FindMountTypeName, t => t.IdMountType);
            CreatesOnlyWhenAsked(PinAttachementType.FindByTypeName, t => t.IdPinAttachementType);
            CreatesOnlyWhenAsked(SizeType.FindSizeTypeName, t => t.IdSizeType);
            CreatesOnlyWhenAsked(PoleCountType.FindPoleCountTypeName, t => t.IdPoleCountType);
            CreatesOnlyWhenAsked(FileName.FindByTypeName, t => t.IdFileName);
            // Wrapped to fit the (name, create) shape the helper expects.
            CreatesOnlyWhenAsked((name, create) => HoleSizeType.FindSizeTypeValue(name.Length, 900, create), t => t.IdHoleSizeType);
        }

        [Test]
        public void LookupsFindStoredRowsOnly()
        {
            string name = Catalogue.Unique("lookup");
            Assert.IsNull(WireAttachementType.FindByTypeName(name));
            Assert.IsNull(PoleType.FindMaxMininThickness(0.5, 2.5));
            Assert.AreEqual(0, PlugType.FindElementsName(name).Length);
            // Each type is stored directly with Create. The asserts below expect the Find methods,
            // none of which take a create flag, to return these rows.
            new WireAttachementType { WireAttachementTypeName = name }.Create();
            new PinShapeType { PinShapeTypeName = name }.Create();
            new MaterialTypePin { PinShapeTypeName = name }.Create();
            new PlugType { PlugTypeName = name }.Create();
            // The manufacturer is created only when absent, so repeated runs add no second row for
            // it.
            if (Manufacturer.TalsaniaManufacturer == null) // the catalogue import stores it too
                new Manufacturer { ManufacturerName = PlugName.ManufacturerTalsania }.Create();
            PoleType poleType = new PoleType { MinPinThickness = 0.5, MaxPinThickness = 2.5 };
            poleType.Create();
            Assert.AreEqual(LanguageString.FindLanguageString(name).IdLanguageString,
                WireAttachementType.FindByTypeName(name).WireAttachementTypeName.IdLanguageString);
            Assert.IsNotNull(PinShapeType.FindByShapeName(name));
            Assert.IsNotNull(MaterialTypePin.FindByShapeName(name));
            Assert.AreEqual(1, PlugType.FindElementsName(name).Length);
            Assert.AreEqual(PlugName.ManufacturerTalsania, Manufacturer.TalsaniaManufacturer.ManufacturerName);
            Assert.AreEqual(poleType.IdPoleType, PoleType.FindMaxMininThickness(0.5, 2.5).IdPoleType);
        }

        [Test]
        public void DeletingAPinLeavesTheTypesItSharesWithOtherPins()
        {
            string name = Catalogue.Unique("shared");
            WireAttachementType wire = new WireAttachementType { WireAttachementTypeName = name };
            wire.Create();
            PinShapeType shape = new PinShapeType { PinShapeTypeName = name };
            shape.Create();
            MaterialTypePin material = new MaterialTypePin { PinShapeTypeName = name };
            material.Create();
            // Two pins under one plug type share the same wire, shape and material type rows.
            ManufacturerPlugType plugType = Catalogue.PlugType();
            foreach (string number in new[] { "P1", "P2" })
                new Pin { ManufacturerPlugType = plugType, ArticleNumber = number, MaterialNumber = number,
                    WireAttachementType = wire, PinShapeType = shape, MaterialTypePin = material }.Create();
            // Only the first pin found is deleted. The other pin still refers to all three types,
            // so each is expected to remain.
            Pin.FindAllFromManufacturer(plugType)[0].Delete();
            Assert.IsNotNull(WireAttachementType.FindByTypeName(name));
            Assert.IsNotNull(PinShapeType.FindByShapeName(name));
            Assert.IsNotNull(MaterialTypePin.FindByShapeName(name));
        }
    }
}

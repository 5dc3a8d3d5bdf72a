/*
 * Tests the lookup methods that list choices and records for one plug type, against a small
 * catalogue stored once. StoreCatalogue runs once before every test and fills the fields that all
 * tests read. The catalogue holds two casings, two connection blocks, their links, a pin and pole
 * types, so the tests must not change these records. The validity test finds the static list
 * getters by reflection, calls each with entry A's choice, and uses Ids to learn which id must
 * come back valid and which invalid. The other tests check the full lists, the finders, a
 * two-sided clamp link, article filtering by choices, and the order sheet's picture queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.ActiveRecord;
using NUnit.Framework;
using Quadato.Core.Api;
using Quadato.Core.Api.QueryParams;
using Quadato.Core.DataBase.HqlQueries;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Tests
{
    /// <summary>
    /// A plug type whose catalogue holds two entries: casing A (male) with block X and casing B
    /// (female) with block Y, which differ in every choice.
    /// </summary>
    [TestFixture]
    public class QueryTests
    {
        /// <summary>
        /// Set once in StoreCatalogue and only read afterwards, so every test sees the same stored
        /// records.
        /// </summary>
        private ManufacturerPlugType _plugType;
        private Casing _a, _b;
        private ConnectionBlock _x, _y;
        private Pin _pin;
        private PoleType _thick, _thin;

        /// <summary>
        /// Every choice name carries the entry's letter, so A and B differ in each choice; only A
        /// gets a picture file, which the order sheet test expects.
        /// </summary>
        private static Casing StoredCasing(ManufacturerPlugType plugType, string name)
        {
            Casing casing = new Casing
            {
                ArticleNumber = "casing " + name, MaterialNumber = "M" + name, ManufacturerPlugType = plugType,
                SizeType = SizeType.FindSizeTypeName("size " + name, true), MaterialType = MaterialType.FindMaterialTypeName("material " + name, true),
                CaseShapeType = CaseShapeType.FindCaseShapeTypeName("shape " + name, true), CodingType = CodingType.FindCodingTypeName("coding " + name, true),
                CaseType = CaseType.FindCaseTypeName("case " + name, true), MountType = MountType.FindMountTypeName("mount " + name, true),
                PictureFileName = name == "A" ? FileName.FindByTypeName("casing.png", true) : null
            };
            casing.Create();
            return casing;
        }

        /// <summary>
        /// Only a right-turning block gets a picture and pole data file, so block Y's picture query
        /// comes back with nulls.
        /// </summary>
        private static ConnectionBlock StoredBlock(ManufacturerPlugType plugType, string name, string poles, bool right)
        {
            ConnectionBlock block = new ConnectionBlock
            {
                ArticleNumber = "block " + name, MaterialNumber = "M" + name, ManufacturerPlugType = plugType, TurnDirectionRight = right,
                PoleCountType = PoleCountType.FindPoleCountTypeName(poles, true), PinAttachementType = PinAttachementType.FindByTypeName("attach " + name, true),
                PictureFileName = right ? FileName.FindByTypeName("block.png", true) : null, PoleDataFile = right ? FileName.FindByTypeName("poles.xml", true) : null
            };
            block.Create();
            return block;
        }

        [OneTimeSetUp]
        public void StoreCatalogue()
        {
            _plugType = Catalogue.PlugType();
            _a = StoredCasing(_plugType, "A");
            _b = StoredCasing(_plugType, "B");
            // X has 4 poles and turns right, Y has 8 and does not, so A's pairing is the valid one
            // in every list.
            _x = StoredBlock(_plugType, "X", "4", true);
            _y = StoredBlock(_plugType, "Y", "8", false);
            // A is the male casing with X and B the female one with Y, matching the 1 and 0 that
            // Ids gives for pin types.
            new ConnectionBlockCasing { Casing = _a, ConnectionBlock = _x, IsMaleConnectionCasing = true }.Create();
            new ConnectionBlockCasing { Casing = _b, ConnectionBlock = _y, IsMaleConnectionCasing = false }.Create();
            _pin = new Pin { ArticleNumber = Catalogue.Unique("pin"), MaterialNumber = "P1", ManufacturerPlugType = _plugType, IsMaleConnectionPin = true };
            _pin.Create();
            // The pin is linked only to X, so FindPinConnectionBlock finds nothing for Y.
            new ConnectionBlockPin { Pin = _pin, ConnectionBlock = _x }.Create();
            _thick = new PoleType { MinPinThickness = 1, MaxPinThickness = 2.5 };
            _thin = new PoleType { MinPinThickness = 0.5, MaxPinThickness = 1.5 };
            _thick.Create();
            _thin.Create();
            // X gets three pole links, two of them to the thick type, so FindMaxThickness must
            // give the thick type once, and the unique count 978 finds the thick type.
            new ConnectionBlockPoleType { ConnectionBlock = _x, PoleType = _thin, PoleCount = 3 }.Create();
            new ConnectionBlockPoleType { ConnectionBlock = _x, PoleType = _thick, PoleCount = 1 }.Create();
            new ConnectionBlockPoleType { ConnectionBlock = _x, PoleType = _thick, PoleCount = 978 }.Create();
        }

        /// <summary>The ids of entry A's and entry B's choice of a list, by the name its getters give it.</summary>
        private int[] Ids(string target)
        {
            // The key is the getter's name between "Get" and the first "By". For example,
            // GetCodingTypeByMountType gives "CodingType".
            switch (target)
            {
                case "SizeType": return new[] { _a.SizeType.IdSizeType, _b.SizeType.IdSizeType };
                case "CodingType": return new[] { _a.CodingType.IdCodingType, _b.CodingType.IdCodingType };
                case "CaseType": return new[] { _a.CaseType.IdCaseType, _b.CaseType.IdCaseType };
                case "CaseForm": return new[] { _a.CaseShapeType.IdCaseShapeType, _b.CaseShapeType.IdCaseShapeType };
                case "MaterialType": return new[] { _a.MaterialType.IdMaterialType, _b.MaterialType.IdMaterialType };
                case "MountType": return new[] { _a.MountType.IdMountType, _b.MountType.IdMountType };
                case "NumberOfPolesType": return new[] { _x.PoleCountType.IdPoleCountType, _y.PoleCountType.IdPoleCountType };
                case "PinAttachementType": return new[] { _x.PinAttachementType.IdPinAttachementType, _y.PinAttachementType.IdPinAttachementType };
                default: return new[] { 1, 0 }; // TurnDirectionRight, PinTypes: A's are right and male
            }
        }

        [Test]
        public void EachChoiceOfEntryAMakesItsOtherChoicesValidAndEntryBsInvalid()
        {
            // Each key's public static getters are called with the value beside it: A's or X's
            // choice, or a new male pin that is never stored.
            Dictionary<Type, object> sources = new Dictionary<Type, object>
            {
                { typeof(CaseShapeType), _a.CaseShapeType }, { typeof(CodingType), _a.CodingType }, { typeof(MaterialType), _a.MaterialType },
                { typeof(MountType), _a.MountType }, { typeof(SizeType), _a.SizeType }, { typeof(PinAttachementType), _x.PinAttachementType },
                { typeof(ConnectionBlockPoleType), _x.PoleCountType }, { typeof(Pin), new Pin { IsMaleConnectionPin = true } }
            };
            int lists = 0;
            // The filter keeps getters named Get…By… with two parameters, except the two
            // turn-direction getters named in the Where clause.
            foreach (KeyValuePair<Type, object> source in sources)
                foreach (MethodInfo getter in source.Key.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .Where(m => m.Name.StartsWith("Get") && m.Name.Contains("By") && m.GetParameters().Length == 2
                        && m.Name != "GetTurnDirectionRightByMaterialType" && m.Name != "GetTurnDirectionRightByPinAttachementType"))
                {
                    // Every getter kept takes the choice and the plug type and returns a List of
                    // Item.
                    List<Item> items = (List<Item>)getter.Invoke(null, new[] { source.Value, _plugType });
                    // Substring(3, IndexOf("By") - 3) drops "Get" and ends at the first "By". For
                    // "GetSizeTypeByPin", that is Substring(3, 8), which gives "SizeType".
                    int[] ids = Ids(getter.Name.Substring(3, getter.Name.IndexOf("By") - 3));
                    // Exactly one item may be valid, entry A's, and exactly one invalid, entry
                    // B's; the getter name is the failure message.
                    Assert.AreEqual(new[] { ids[0] }, items.Where(i => i.IsValid).Select(i => i.ID).ToArray(), getter.Name);
                    Assert.AreEqual(new[] { ids[1] }, items.Where(i => !i.IsValid).Select(i => i.ID).ToArray(), getter.Name);
                    lists++;
                }
            // Adding or removing a matching getter on any of these types changes this count of 70.
            Assert.AreEqual(70, lists);
            // A choice or plug type that was never stored yields an empty list.
            Assert.AreEqual(0, CaseShapeType.GetSizeTypeByCaseShapeType(new CaseShapeType(), _plugType).Count);
            Assert.AreEqual(0, Pin.GetSizeTypeByPin(new Pin(), new ManufacturerPlugType()).Count);
        }

        [Test]
        public void TheFullListsHoldTheChoicesOfThePlugTypesEntries()
        {
            // The names are sorted before comparing because the lists' order is not part of what
            // is checked.
            Assert.AreEqual(new[] { "4", "8" }, PoleCountType.ItemsPoleCountTypeAll(_plugType).Select(i => i.ItemName).OrderBy(n => n).ToArray());
            Assert.AreEqual(new[] { "shape A", "shape B" }, CaseShapeType.ItemsAll(_plugType).Select(i => i.ItemName).OrderBy(n => n).ToArray());
            Assert.AreEqual(2, Pin.GetPinTypesAll(_plugType).Count(i => i.IsValid));
            // A new plug type has no entries, so its full list is empty.
            Assert.AreEqual(0, CaseType.ItemsAll(Catalogue.PlugType()).Count);
        }

        [Test]
        public void CodingTypesFillAPropertysItems()
        {
            Property property = new Property("coding");
            // FindAll fills the given property's Items rather than returning a list.
            CodingType.FindAll(property);
            Assert.AreEqual("coding A", property.Items.Single(i => i.ID == _a.CodingType.IdCodingType).ItemName);
        }
    
        [Test]
        public void TheFindersReachThePlugTypesRecordsAndTheirLinks()
        {
            // Casings come back in the order A, then B.
            Assert.AreEqual(new[] { _a.IdCasing, _b.IdCasing }, Casing.GetCasingsForManufacturerPlugId(_plugType.IdManufacturerPlugType).Select(c => ((Casing)c).IdCasing).ToArray());
            Assert.AreEqual(new[] { _x.IdConnectionBlock }, Casing.GetConnectionBlockForCasing(_a.IdCasing).Select(b => ((ConnectionBlock)b).IdConnectionBlock).ToArray());
            // An id of 0 gives null, not an empty result.
            Assert.IsNull(Casing.GetConnectionBlockForCasing(0));
            Assert.IsNull(Casing.GetCasingsForManufacturerPlugId(0));
            Assert.AreEqual(_a.IdCasing, Casing.FindFirstForManufacturerPlugType(_plugType).IdCasing);
            Assert.IsNull(Casing.FindFirstForManufacturerPlugType(Catalogue.PlugType()));
            Assert.AreEqual(_b.IdCasing, Casing.FindArticleMaterialNumber("casing B", "MB").IdCasing);
            Assert.AreEqual(_y.IdConnectionBlock, ConnectionBlock.FindByArtikelMaterialNumber("block Y", "MY").Single().IdConnectionBlock);

            ConnectionBlockCasing link = ConnectionBlockCasing.Find(_a.IdCasing, _x.IdConnectionBlock);
            Assert.IsTrue(link.IsMaleConnectionCasing);
            // The link is found only for the pair stored in setup.
            Assert.IsNull(ConnectionBlockCasing.Find(_a.IdCasing, _y.IdConnectionBlock));
            Assert.IsNull(ConnectionBlockCasing.Find(0, _x.IdConnectionBlock));
            Assert.AreEqual(link.IdConnectionBlockCasing, ConnectionBlockCasing.FindFirstForManufacturerPlugType(_plugType).IdConnectionBlockCasing);

            Assert.AreEqual(_pin.IdPin, Pin.Find("P1", _pin.ArticleNumber).IdPin);
            Assert.AreEqual(_pin.IdPin, Pin.FindAllFromManufacturer(_plugType).Single().IdPin);
            Assert.AreEqual(_pin.ArticleNumber, Pin.ItemsAll(_plugType).Single().ItemName);
            Assert.IsNotNull(ConnectionBlockPin.FindPinConnectionBlock(_pin, _x));
            Assert.IsNull(ConnectionBlockPin.FindPinConnectionBlock(_pin, _y));
            // 978 is linked only to the thick type, so this lookup has a single answer.
            Assert.AreEqual(_thick.IdPoleType, ConnectionBlockPoleType.FindPoleCount(978).PoleType.IdPoleType);
            Assert.AreEqual(new[] { _thick.IdPoleType }, PoleType.FindMaxThickness(_x.IdConnectionBlock).Select(t => t.IdPoleType).ToArray());
            // Y has no pole types, and the result is null rather than empty.
            Assert.IsNull(PoleType.FindMaxThickness(_y.IdConnectionBlock));

            // Clamps stay in the store across tests, so a unique article number keeps both lookups
            // on this clamp alone.
            string clampNumber = Catalogue.Unique("clamp");
            new Clamp { ArticleNumber = clampNumber, MaterialNumber = "K1", MaxWireSize = 2.5 }.Create();
            Assert.AreEqual(2.5, Clamp.FindByValues(clampNumber, "K1").MaxWireSize);
            Assert.IsNull(Clamp.FindByValues(clampNumber, "K2"));
            Assert.IsTrue(Clamp.FindAll().Any(c => c.ArticleNumber == clampNumber));
        }

        [Test]
        public void AClampAndAnAccessoryLinkedOnBothSidesAreLinkedOnce()
        {
            ClampAccessory accessory = new ClampAccessory { ArticleNumber = Catalogue.Unique("accessory") };
            // The clamp and accessory are added to each other's collections and only the clamp is
            // created, inside one transaction scope.
            using (new TransactionScope())
            {
                Clamp clamp = new Clamp { ArticleNumber = Catalogue.Unique("clamp"), MaterialNumber = "K3" };
                clamp.ClampAccessories.Add(accessory);
                accessory.Clamps.Add(clamp);
                clamp.Create();
            }
            using (new TransactionScope())
                Assert.AreEqual(1, ((ClampAccessory)ActiveRecordBase.FindByPrimaryKey(typeof(ClampAccessory), accessory.IdClampAccessory)).Clamps.Count);
        }

        [Test]
        public void TheArticlesThatFitAllChoicesAreListed()
        {
            // Every choice is taken from casing A and block X, with the male side, so exactly A
            // and X fit.
            ConnectionBlockCasingArticles choices = new ConnectionBlockCasingArticles
            {
                IsMaleConnectionCasing = true, ManufacturerPlugType = _plugType, MaterialType = _a.MaterialType, CodingType = _a.CodingType,
                SizeType = _a.SizeType, CaseShapeType = _a.CaseShapeType, CaseType = _a.CaseType, PinAttachementType = _x.PinAttachementType
            };
            Assert.AreEqual(new[] { "casing A" }, ConnectionBlockCasing.GetCasings(choices).Select(i => i.ItemName).ToArray());
            Assert.AreEqual(new[] { "block X" }, ConnectionBlockCasing.GetConnectionBlocks(choices).Select(i => i.ItemName).ToArray());
            choices.PoleCountType = _y.PoleCountType;
            // A pole count that no block has gives a list holding only Item.Empty, not an empty
            // list.
            Assert.AreSame(Item.Empty, ConnectionBlockCasing.GetConnectionBlocks(choices).Single());
            choices.IsMaleConnectionCasing = false;
            Assert.AreSame(Item.Empty, ConnectionBlockCasing.GetCasings(choices).Single());
            choices.CaseType = null;
            // With CaseType null the casing list is empty, unlike the Item.Empty result for a
            // choice that matches nothing.
            Assert.AreEqual(0, ConnectionBlockCasing.GetCasings(choices).Count);
            choices.PinAttachementType = null;
            Assert.AreEqual(0, ConnectionBlockCasing.GetConnectionBlocks(choices).Count);
        }
    
        [Test]
        public void TheOrderSheetFindsThePicturesOfCasingsAndBlocks()
        {
            int plugType = _plugType.PlugType.IdPlugType;
            // Each row is an object array of the file names followed by the plug type's id.
            Assert.AreEqual(new object[] { "casing.png", plugType },
                new CasingPicture { ArticleNumber = "casing A", MaterialNumber = "MA", Manufacturer = _plugType.Manufacturer }.Execute().Single());
            Assert.AreEqual(new object[] { "block.png", "poles.xml", plugType },
                new ConnectionBlockPictures { ArticleNumber = "block X", MaterialNumber = "MX", Manufacturer = _plugType.Manufacturer }.Execute().Single());
            // Block Y was stored without files, so both file columns are null.
            Assert.AreEqual(new object[] { null, null, plugType },
                new ConnectionBlockPictures { ArticleNumber = "block Y", MaterialNumber = "MY", Manufacturer = _plugType.Manufacturer }.Execute().Single());
            // A casing looked up under another manufacturer gives no rows.
            Assert.IsEmpty(new CasingPicture { ArticleNumber = "casing A", MaterialNumber = "MA", Manufacturer = Catalogue.Manufacturer() }.Execute());
        }
    }
}

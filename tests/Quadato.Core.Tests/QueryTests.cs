using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Quadato.Core.Api;
using Quadato.Core.Api.QueryParams;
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
        private ManufacturerPlugType _plugType;
        private Casing _a, _b;
        private ConnectionBlock _x, _y;

        private static Casing Casing(ManufacturerPlugType plugType, string name)
        {
            Casing casing = new Casing
            {
                ArticleNumber = "casing " + name, MaterialNumber = "M" + name, ManufacturerPlugType = plugType,
                SizeType = SizeType.FindSizeTypeName("size " + name, true), MaterialType = MaterialType.FindMaterialTypeName("material " + name, true),
                CaseShapeType = CaseShapeType.FindCaseShapeTypeName("shape " + name, true), CodingType = CodingType.FindCodingTypeName("coding " + name, true),
                CaseType = CaseType.FindCaseTypeName("case " + name, true), MountType = MountType.FindMountTypeName("mount " + name, true)
            };
            casing.Create();
            return casing;
        }

        private static ConnectionBlock Block(ManufacturerPlugType plugType, string name, string poles, bool right)
        {
            ConnectionBlock block = new ConnectionBlock
            {
                ArticleNumber = "block " + name, MaterialNumber = "M" + name, ManufacturerPlugType = plugType, TurnDirectionRight = right,
                PoleCountType = PoleCountType.FindPoleCountTypeName(poles, true), PinAttachementType = PinAttachementType.FindByTypeName("attach " + name, true)
            };
            block.Create();
            return block;
        }

        [OneTimeSetUp]
        public void StoreCatalogue()
        {
            _plugType = Catalogue.PlugType();
            _a = Casing(_plugType, "A");
            _b = Casing(_plugType, "B");
            _x = Block(_plugType, "X", "4", true);
            _y = Block(_plugType, "Y", "8", false);
            new ConnectionBlockCasing { Casing = _a, ConnectionBlock = _x, IsMaleConnectionCasing = true }.Create();
            new ConnectionBlockCasing { Casing = _b, ConnectionBlock = _y, IsMaleConnectionCasing = false }.Create();
        }

        /// <summary>The ids of entry A's and entry B's choice of a list, by the name its getters give it.</summary>
        private int[] Ids(string target)
        {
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
            Dictionary<Type, object> sources = new Dictionary<Type, object>
            {
                { typeof(CaseShapeType), _a.CaseShapeType }, { typeof(CodingType), _a.CodingType }, { typeof(MaterialType), _a.MaterialType },
                { typeof(MountType), _a.MountType }, { typeof(SizeType), _a.SizeType }, { typeof(PinAttachementType), _x.PinAttachementType },
                { typeof(ConnectionBlockPoleType), _x.PoleCountType }, { typeof(Pin), new Pin { IsMaleConnectionPin = true } }
            };
            int lists = 0;
            foreach (KeyValuePair<Type, object> source in sources)
                foreach (MethodInfo getter in source.Key.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .Where(m => m.Name.StartsWith("Get") && m.Name.Contains("By") && m.GetParameters().Length == 2
                        && m.Name != "GetTurnDirectionRightByMaterialType" && m.Name != "GetTurnDirectionRightByPinAttachementType"))
                {
                    List<Item> items = (List<Item>)getter.Invoke(null, new[] { source.Value, _plugType });
                    int[] ids = Ids(getter.Name.Substring(3, getter.Name.IndexOf("By") - 3));
                    Assert.AreEqual(new[] { ids[0] }, items.Where(i => i.IsValid).Select(i => i.ID).ToArray(), getter.Name);
                    Assert.AreEqual(new[] { ids[1] }, items.Where(i => !i.IsValid).Select(i => i.ID).ToArray(), getter.Name);
                    lists++;
                }
            Assert.AreEqual(70, lists);
            Assert.AreEqual(0, CaseShapeType.GetSizeTypeByCaseShapeType(new CaseShapeType(), _plugType).Count);
            Assert.AreEqual(0, Pin.GetSizeTypeByPin(new Pin(), new ManufacturerPlugType()).Count);
        }

        [Test]
        public void TheFullListsHoldTheChoicesOfThePlugTypesEntries()
        {
            Assert.AreEqual(new[] { "4", "8" }, PoleCountType.ItemsPoleCountTypeAll(_plugType).Select(i => i.ItemName).OrderBy(n => n).ToArray());
            Assert.AreEqual(new[] { "shape A", "shape B" }, CaseShapeType.ItemsAll(_plugType).Select(i => i.ItemName).OrderBy(n => n).ToArray());
            Assert.AreEqual(2, Pin.GetPinTypesAll(_plugType).Count(i => i.IsValid));
            Assert.AreEqual(0, CaseType.ItemsAll(Catalogue.PlugType()).Count);
        }

        [Test]
        public void CodingTypesFillAPropertysItems()
        {
            Property property = new Property("coding");
            CodingType.FindAll(property);
            Assert.AreEqual("coding A", property.Items.Single(i => i.ID == _a.CodingType.IdCodingType).ItemName);
        }
    }
}

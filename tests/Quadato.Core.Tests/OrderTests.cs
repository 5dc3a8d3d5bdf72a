using Castle.ActiveRecord;
using NUnit.Framework;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class OrderTests
    {
        private static T Created<T>(T record) where T : ActiveRecordBase
        {
            record.Create();
            return record;
        }

        /// <summary>A configuration with a cable, two wires and a left ending with its articles.</summary>
        private static PlugConfiguration StoredConfiguration()
        {
            Manufacturer maker = Catalogue.Manufacturer();
            PlugEnding ending = Created(new PlugEnding
            {
                EndingType = 5, IsMaleConnectionBlock = true,
                Casing = Created(new PlugArticleInfo { Manufacturer = maker, ArticleNumber = "C1", UnitCount = 1 }),
                ConnectionBlock = Created(new PlugArticleInfo { Manufacturer = maker, ArticleNumber = "B1" })
            });
            PinPoleWireAssignemnt pole = Created(new PinPoleWireAssignemnt { Manufacturer = maker, PlugEnding = ending, PoleNumber = 1, WireNumber = 1 });
            Created(new PoleBridge { PinPoleWireAssignemnt = pole, PoleNumber = 2 });
            Created(new PinWireAssignemnt { Manufacturer = maker, PlugEnding = ending, PinType = 1 });
            Created(new ExtensionArticleInfo { Manufacturer = maker, PlugEnding = ending, ArticleNumber = "E1" });
            PlugConfiguration configuration = Created(new PlugConfiguration
            {
                Description = Catalogue.Unique("order"), CablePrice = 12.5, LeftEnding = ending,
                CableInfo = Created(new CableInfo { Manufacturer = maker, CableLength = 2.5, IsShielded = true })
            });
            Created(new CableWireInfo { PlugConfiguration = configuration, WireNumber = 1 });
            Created(new CableWireInfo { PlugConfiguration = configuration, WireNumber = 2 });
            return configuration;
        }

        [Test]
        public void AConfigurationIsStoredWithItsCableEndingsArticlesAndWires()
        {
            PlugConfiguration stored = StoredConfiguration();
            Assert.AreEqual(stored.IdPlugConfiguration.ToString(), stored.IdForUser);
            stored.Save();
            Assert.AreEqual(stored.IdPlugConfiguration, PlugConfiguration.FindByIdForUser(stored.IdForUser).IdPlugConfiguration);
            Assert.AreEqual(1, PlugConfiguration.FindByDescription(stored.Description).Length);
            using (new TransactionScope())
            {
                PlugConfiguration found = PlugConfiguration.Find(stored.IdPlugConfiguration);
                Assert.AreEqual(12.5, found.CablePrice);
                Assert.AreEqual(2, found.CableWireInfos.Count);
                Assert.AreEqual(2.5, found.CableInfo.CableLength);
                Assert.IsTrue(found.CableInfo.IsShielded);
                Assert.AreEqual("C1", found.LeftEnding.Casing.ArticleNumber);
                Assert.AreEqual(2, ((PoleBridge)((PinPoleWireAssignemnt)found.LeftEnding.PinPoleWireAssignments[0]).PoleBridges[0]).PoleNumber);
                Assert.AreEqual(1, ((PinWireAssignemnt)found.LeftEnding.PinWireAssignments[0]).PinType);
                Assert.AreEqual("E1", ((ExtensionArticleInfo)found.LeftEnding.ExtensionArticleInfos[0]).ArticleNumber);
            }
            Assert.IsNull(PlugArticleInfo.Create(0, "A1", "M1", 1));
            Assert.IsNull(PlugArticleInfo.Create(stored.CableInfo.Manufacturer.IdManufacturer, null, "", 1));
        }

        [Test]
        public void ClearDeletesTheCableTheEndingsWithTheirArticlesAndTheWires()
        {
            PlugConfiguration stored = StoredConfiguration(), found;
            int cable, ending, casing, pin, wire;
            using (new TransactionScope())
            {
                // The records that Clear deletes are read while their session is open.
                found = PlugConfiguration.Find(stored.IdPlugConfiguration);
                cable = found.CableInfo.IdCableInfo;
                Assert.AreEqual(found.CableInfo.IdPlugArticleInfo, cable);
                ending = found.LeftEnding.IdPlugEnding;
                casing = found.LeftEnding.Casing.IdPlugArticleInfo;
                pin = ((PinWireAssignemnt)found.LeftEnding.PinWireAssignments[0]).IdPlugArticleInfo;
                wire = ((CableWireInfo)found.CableWireInfos[0]).IdCableWireInfo;
            }

            found.Clear();

            Assert.IsFalse(ActiveRecordBase.Exists(typeof(PlugArticleInfo), cable));
            Assert.IsFalse(ActiveRecordBase.Exists(typeof(PlugEnding), ending));
            Assert.IsFalse(ActiveRecordBase.Exists(typeof(PlugArticleInfo), casing));
            Assert.IsFalse(ActiveRecordBase.Exists(typeof(PinWireAssignemnt), pin));
            Assert.IsFalse(ActiveRecordBase.Exists(typeof(CableWireInfo), wire));
            Assert.IsTrue(ActiveRecordBase.Exists(typeof(PlugConfiguration), stored.IdPlugConfiguration));
        }

        [Test]
        public void AWireTakenFromAStoredConfigurationIsDeleted()
        {
            PlugConfiguration stored = StoredConfiguration();
            int wire;
            using (new TransactionScope())
            {
                PlugConfiguration found = PlugConfiguration.Find(stored.IdPlugConfiguration);
                wire = ((CableWireInfo)found.CableWireInfos[0]).IdCableWireInfo;
                found.CableWireInfos.RemoveAt(0);
            }
            Assert.IsFalse(ActiveRecordBase.Exists(typeof(CableWireInfo), wire));
            Assert.AreEqual(1, PlugConfiguration.Find(stored.IdPlugConfiguration).CableWireInfos.Count);
        }
    }
}

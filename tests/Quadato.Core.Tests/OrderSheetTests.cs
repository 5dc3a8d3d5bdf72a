/*
 * Checks the order sheet's Plug and MarkingElement built from stored records. Priced stores an
 * ArticlePrice for a number, and Article stores an article with maker, number, material number "M"
 * and unit count. PlugOf stores a configuration around an ending and builds the Plug from a fresh
 * read inside a transaction scope, optionally through an ArticlePricePropertiesCache. The asserts
 * then check which elements, quantities, descriptions, bridges, pictures and plug types the Plug
 * takes from prices and catalogue rows.
 */
using System.Linq;
using Castle.ActiveRecord;
using NUnit.Framework;
using Quadato.Core.Api.Worksheet;
using Quadato.Core.DataBase;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.Tests
{
    /// <summary>The order sheet's plug, built from a stored ending whose articles have prices.</summary>
    [TestFixture]
    public class OrderSheetTests
    {
        /// <summary>A price of the maker for the number (material number "M") with the number as its first description.</summary>
        private static string Priced(Manufacturer maker, string number)
        {
            // Description1 is set to the number itself, so each element's Desc1 shows which price
            // it came from. Description2 and ArticleCode are fixed values that the asserts can
            // recognise.
            new ArticlePrice { ArticleNumber = number, MaterialNumber = "M", Manufacturer = maker, Description1 = number, Description2 = "d2", ArticleCode = "A1" }.Create();
            return number;
        }

        private static T Article<T>(T article, Manufacturer maker, string number, int count = 1) where T : PlugArticleInfo
        {
            article.Manufacturer = maker;
            article.ArticleNumber = number;
            // A null number leaves the material number null. Any other number, even an empty one,
            // gets "M", matching the prices Priced stores.
            article.MaterialNumber = number == null ? null : "M";
            article.UnitCount = count;
            return OrderTests.Created(article);
        }

        /// <summary>The plug of the left ending of a configuration stored with the ending.</summary>
        private static Plug PlugOf(PlugEnding ending, ArticlePricePropertiesCache cache)
        {
            // The configuration is read again inside a transaction scope, so the Plug is built
            // from the ending as stored, with a session open.
            int id = OrderTests.Created(new PlugConfiguration { LeftEnding = ending }).IdPlugConfiguration;
            using (new TransactionScope())
                return new Plug(PlugConfiguration.Find(id).LeftEnding, cache);
        }

        [Test]
        public void AStoredEndingGivesThePlugItsPricedElementsPicturesAndBridges()
        {
            ManufacturerPlugType plugType = Catalogue.PlugType();
            Manufacturer maker = plugType.Manufacturer;
            Casing casing = Catalogue.Casing(plugType);
            // Material number "M" is set and saved so the catalogue casing matches the price and
            // the article. The asserts expect the Plug to take its picture and plug type from that
            // row.
            casing.MaterialNumber = "M";
            casing.PictureFileName = FileName.FindByTypeName("casing.png", true);
            casing.Save();
            ConnectionBlock block = Catalogue.Block(plugType);
            block.MaterialNumber = "M";
            block.PictureFileName = FileName.FindByTypeName("block.png", true);
            block.PoleDataFile = FileName.FindByTypeName("poles.xml", true);
            block.Save();
            string contact = Priced(maker, Catalogue.Unique("contact")), lug = Priced(maker, Catalogue.Unique("lug")), gland = Priced(maker, Catalogue.Unique("gland"));
            PlugEnding ending = OrderTests.Created(new PlugEnding
            {
                EndingType = 5, CodingType = "A", CodingVariant = 3, ConnectionBlockMountType = "left", ShieldLength = 40,
                Casing = Article(new PlugArticleInfo(), maker, Priced(maker, casing.ArticleNumber)),
                ConnectionBlock = Article(new PlugArticleInfo(), maker, Priced(maker, block.ArticleNumber))
            });
            // Pole 1 first without an article, then with one (its element), then again (no second element).
            foreach (var pole in new[] { new { Pole = 1, Number = (string)null, Bridge = 2 }, new { Pole = 1, Number = contact, Bridge = 3 },
                new { Pole = 2, Number = contact, Bridge = 1 }, new { Pole = 1, Number = contact, Bridge = 0 } })
            {
                PinPoleWireAssignemnt assignment = Article(new PinPoleWireAssignemnt { PlugEnding = ending, PoleNumber = pole.Pole }, maker, pole.Number, 4);
                // A bridge of 0 means none. Only "1-2" and "1-3" are expected, so the bridge from
                // pole 2 to pole 1 is not listed as a second one.
                if (pole.Bridge != 0)
                    OrderTests.Created(new PoleBridge { PinPoleWireAssignemnt = assignment, PoleNumber = pole.Bridge });
            }
            Article(new PinWireAssignemnt { PlugEnding = ending, PinType = 1 }, maker, lug, 2);
            // This pin has an empty article number and is expected to add no element, leaving one
            // pin element, the lug.
            Article(new PinWireAssignemnt { PlugEnding = ending, PinType = 0 }, maker, "");
            Article(new ExtensionArticleInfo { PlugEnding = ending }, maker, gland);

            Plug plug = PlugOf(ending, null);

            // Expected order: block before casing, then pole articles, pins and extension
            // articles.
            Assert.AreEqual(new[] { "ConnectionBlock", "Casing", "PinPoleWireAssignemnt", "PinPoleWireAssignemnt", "PinWireAssignemnt", "ExtensionArticleInfo" },
                plug.Elements.Select(e => e.ArticleType).ToArray());
            Assert.AreEqual(new[] { block.ArticleNumber, casing.ArticleNumber, contact, contact, lug, gland }, plug.Elements.Select(e => e.Desc1).ToArray());
            // Quantities come from UnitCount: 4 for each pole article, 2 for the lug, 1 elsewhere.
            Assert.AreEqual(new[] { 1, 1, 4, 4, 2, 1 }, plug.Elements.Select(e => e.Quantity).ToArray());
            // Material number, description 2 and group code are expected from the price; ArtNumber
            // is expected from the article.
            Assert.AreEqual(new[] { "M", "d2", "A1", lug }, new[] { plug.Elements[4].MatNumber, plug.Elements[4].Desc2, plug.Elements[4].GroupCode, plug.Elements[4].ArtNumber });
            Assert.AreEqual(new[] { "1-2", "1-3" }, plug.Bridges.Select(b => b.Pole1 + "-" + b.Pole2).ToArray());
            Assert.AreEqual(new object[] { "casing.png", "block.png", "poles.xml", plugType.PlugType.IdPlugType, plugType.PlugType.IdPlugType },
                new object[] { plug.CasingImageName, plug.ConnectionBlockImageName, plug.PoleDataFile, plug.CasingPlugType, plug.ConnectionBlockPlugType });
            Assert.AreEqual(maker.ManufacturerName, plug.CasingManufacturerName);
            Assert.AreEqual(maker.ManufacturerName, plug.ConnectionBlockManufacturerName);
            // Expected: mount type "left" becomes a fixed text, and coding type, coding variant
            // and shield length pass through. This ending is expected to be male-coded with free
            // ends and a count of 1.
            Assert.AreEqual(new object[] { "A", 3, true, "PIN 1 am Kabeleinlass", 40, true, 1 }, new object[] { plug.CodingType, plug.CodingVariant,
                plug.CodingIsMale, plug.ConnectionBlockMountType, plug.ShieldLength, plug.HasFreeEnds, plug.FreeEndPinAssignmentCount });
        }

        [Test]
        public void ACasingWithTheBlocksNumbersIsNoSecondElementAndArticlesOutsideTheCatalogueHaveNoPictures()
        {
            Manufacturer maker = Catalogue.Manufacturer();
            string number = Priced(maker, Catalogue.Unique("block"));
            PlugEnding ending = OrderTests.Created(new PlugEnding
            {
                EndingType = 3, CodingVariant = -2, ConnectionBlockMountType = "right",
                Casing = Article(new PlugArticleInfo(), maker, number), ConnectionBlock = Article(new PlugArticleInfo(), maker, number)
            });

            Plug plug;
            // The cache is disposed before the asserts run. The Plug is therefore expected to hold
            // its values already, rather than read them through the cache later.
            using (ArticlePricePropertiesCache cache = new ArticlePricePropertiesCache())
                plug = PlugOf(ending, cache);

            // Casing and block share one number, so the asserts expect a single element.
            Assert.AreEqual(number, plug.Elements.Single().ArtNumber);
            // Expected: variant -2 comes back as 2, and "right" maps to another fixed text. Ending
            // type 3 is not male-coded and has no free ends, so the count is -1.
            Assert.AreEqual(new object[] { 2, false, "PIN 1 am oder entgegen Kabeleinlass", false, -1 }, new object[] { plug.CodingVariant, plug.CodingIsMale,
                plug.ConnectionBlockMountType, plug.HasFreeEnds, plug.FreeEndPinAssignmentCount });
            // These articles have no catalogue rows, so empty strings and plug type 0 are
            // expected.
            Assert.AreEqual(new object[] { "", "", "", 0, 0 },
                new object[] { plug.CasingImageName, plug.ConnectionBlockImageName, plug.PoleDataFile, plug.CasingPlugType, plug.ConnectionBlockPlugType });
        }

        [Test]
        public void AMarkingElementTakesItsPriceWhereOneIsStoredAndAlwaysItsMarking()
        {
            Manufacturer maker = Catalogue.Manufacturer();
            MarkingElement priced = new MarkingElement(Article(new CableMarkingArticleInfo { Marking = "-W1" }, maker, Priced(maker, Catalogue.Unique("sleeve"))));
            MarkingElement unpriced = new MarkingElement(Article(new CableMarkingArticleInfo { Marking = "-W2" }, maker, Catalogue.Unique("sleeve")));

            // The priced element is expected to take its material number and description 2 from
            // the price. The unpriced one gets empty strings. Both keep their marking, group code
            // and quantity 1.
            Assert.AreEqual(new object[] { "M", "d2", "-W1", "C6", 1 }, new object[] { priced.MatNumber, priced.Desc2, priced.MarkingLine, priced.GroupCode, priced.Quantity });
            Assert.AreEqual(new object[] { "", "", "-W2", "C6", 1 }, new object[] { unpriced.MatNumber, unpriced.Desc1, unpriced.MarkingLine, unpriced.GroupCode, unpriced.Quantity });
        }
    }
}

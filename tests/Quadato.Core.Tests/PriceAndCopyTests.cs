/*
 * Tests an article price record and its cache, and copying a record through binary serialization.
 * The price test creates a price and checks the lookups by article and material number. It then
 * reads the price through the cache before saving a new unit price, so the cached object must keep
 * the old value while a fresh lookup after the cache is disposed sees the new one. The copy test
 * serializes a casing into a memory stream and checks which values come back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NUnit.Framework;
using Quadato.Core.DataBase;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class PriceAndCopyTests
    {
        [Test]
        public void PricesAreFoundByBothNumbersAndCachedAsReadOnlyCopies()
        {
            ArticlePrice price = new ArticlePrice { ArticleNumber = "A100", MaterialNumber = "M7", UnitPrice = 1250, Manufacturer = Catalogue.Manufacturer() };
            price.Create();
            Assert.IsTrue(ArticlePrice.Exists("A100", "M7"));
            Assert.IsFalse(ArticlePrice.Exists("A100", "M8"));
            // A null article number and an empty material number give false rather than an
            // exception.
            Assert.IsFalse(ArticlePrice.Exists(null, ""));
            Assert.AreEqual(price.IdArticlePrice, ArticlePrice.Find("A100", "M7").IdArticlePrice);

            using (ArticlePricePropertiesCache cache = new ArticlePricePropertiesCache())
            {
                // The cache is read before the save below, so it holds the price as it was at
                // 1250.
                IArticlePriceProperties cached = cache.FindArticle("A100", "M7");
                price.UnitPrice = 1300;
                price.Save();
                // The second lookup hands back the very same object, not one reloaded after the
                // save.
                Assert.AreSame(cached, cache.FindArticle("A100", "M7"));
                Assert.AreEqual(1250, cached.UnitPrice);
                Assert.IsNull(cache.FindArticle("A100", null));
                // The cached copy refuses writes with NotSupportedException.
                Assert.Throws<NotSupportedException>(() => cached.UnitPrice = 1);
            }
            // Outside the cache, Find reads the saved 1300 from the store.
            Assert.AreEqual(1300, ArticlePrice.Find("A100", "M7").UnitPrice);
        }

        [Test]
        public void ARecordIsCopiedThroughItsUnderscoreFieldsThatHaveAProperty()
        {
            Casing casing = new Casing(7) { ArticleNumber = "A1", SizeType = new SizeType(3), HoleSizeType = new HoleSizeType() };
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, casing);
                // The stream is rewound so deserialization reads from the first byte.
                stream.Position = 0;
                Casing copy = (Casing)formatter.Deserialize(stream);
                Assert.AreEqual(7, copy.IdCasing);
                Assert.AreEqual("A1", copy.ArticleNumber);
                Assert.AreEqual(3, copy.SizeType.IdSizeType);
                // HoleSizeType was set on the original, yet the copy is expected to hold null for
                // it.
                Assert.IsNull(copy.HoleSizeType);
            }
        }
    }
}

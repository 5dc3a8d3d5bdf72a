/*
 * Checks the PlugConfiguration finders that pick configurations for generation, plus the article
 * price lookup. Stored creates a configuration with a creation time, the two generated flags and
 * up to two endings, where an ending type of 0 means no ending. The finder test runs in a
 * transaction scope that rolls back on dispose. It first marks every stored configuration as
 * generated, so only the rows it adds can be picked.
 */
using System;
using System.Linq;
using Castle.ActiveRecord;
using NUnit.Framework;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class OrderQueryTests
    {
        private static PlugConfiguration Stored(int year, bool p8Generated, bool excelGenerated, int leftEnding = 0, int rightEnding = 0)
        {
            PlugConfiguration configuration = new PlugConfiguration { Created = new DateTime(year, 1, 1), IsP8Generated = p8Generated, IsExcelGenerated = excelGenerated };
            // Zero types are skipped. A nonzero left type fills LeftEnding first, and any other
            // type fills RightEnding, so Stored(…, 5, 3) gives left 5 and right 3, and equal types
            // give the same type on both sides.
            foreach (int endingType in new[] { leftEnding, rightEnding }.Where(t => t != 0))
            {
                PlugEnding ending = new PlugEnding { EndingType = endingType };
                ending.Create();
                if (configuration.LeftEnding == null && endingType == leftEnding) configuration.LeftEnding = ending;
                else configuration.RightEnding = ending;
            }
            configuration.Create();
            return configuration;
        }

        [Test]
        public void TheOrderFindersTakeTheOldestPendingTheRectangleAndTheNewestConfigurations()
        {
            using (new TransactionScope(TransactionMode.New, OnDispose.Rollback))
            {
                ActiveRecordBase.Execute(session => session.CreateSQLQuery(
                    "update \"ordering.ud_plug_configuration\" set is_p8_generated = true, is_excel_generated = true").ExecuteUpdate());
                PlugConfiguration older = Stored(2000, true, false), old = Stored(2001, false, true, 3), newer = Stored(2002, false, false, 5, 3);
                Stored(2003, true, true, 5);
                // Expected: the P8 finder picks the oldest row not yet P8-generated, and the
                // worksheet finder the oldest row not yet Excel-generated. The rectangle finder
                // returns the rows with ending type 3 on either side, old and newer.
                Assert.AreSame(old, PlugConfiguration.GetOldestForP8());
                Assert.AreSame(older, PlugConfiguration.GetOldestForWorksheet());
                Assert.AreEqual(new[] { old, newer }, PlugConfiguration.GetConfigurationsWithRectanglePlugs().Where(c => c.Created.Year >= 2000));

                for (int year = 2010; year < 2030; year++)
                    Stored(year, true, true);
                // Twenty more rows are added, so the newest twenty all come from the loop and are
                // expected newest first.
                PlugConfiguration[] lastTwenty = PlugConfiguration.GetLastTwentyConfigurations();
                Assert.AreEqual(20, lastTwenty.Length);
                Assert.AreEqual(2029, lastTwenty[0].Created.Year);
                Assert.AreEqual(2010, lastTwenty[19].Created.Year);
                ActiveRecordBase.Execute(session => session.CreateSQLQuery("update \"ordering.ud_plug_configuration\" set is_p8_generated = true").ExecuteUpdate());
                // With every row marked P8-generated, no candidate remains and null is expected.
                Assert.IsNull(PlugConfiguration.GetOldestForP8());
            }
        }

        [Test]
        public void APriceIsFoundByBothNumbersAndIsZeroWithoutThem()
        {
            string number = Catalogue.Unique("A");
            new ArticlePrice { ArticleNumber = number, MaterialNumber = "", UnitPrice = 990, Manufacturer = Catalogue.Manufacturer() }.Create();
            // Expected: a null material number matches the stored empty one, and another material
            // number gives 0. A null article number also gives 0 instead of throwing.
            Assert.AreEqual(990, ArticlePrice.GetArticlePrice(number, null));
            Assert.AreEqual(0, ArticlePrice.GetArticlePrice(number, "M1"));
            Assert.AreEqual(0, ArticlePrice.GetArticlePrice(null, ""));
        }
    }
}

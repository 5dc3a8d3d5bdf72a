/*
 * Checks two business rules, each through the exception a record throws when the rule is broken. A
 * connection block link whose casing and block belong to different plug types must fail to save,
 * and only the matching link remains stored. A plug configuration accepts a session only when it
 * belongs to the configuration's user.
 */
using NUnit.Framework;
using Quadato.Core.DataBase.BusinessRules;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Core.DataBase.Mappings.P8Addin;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class RuleTests
    {
        [Test]
        public void ACasingAndItsConnectionBlockMustBeOfOnePlugType()
        {
            ManufacturerPlugType plugType = Catalogue.PlugType();
            Casing casing = Catalogue.Casing(plugType);
            ConnectionBlock block = Catalogue.Block(plugType), otherBlock = Catalogue.Block(Catalogue.PlugType());
            new ConnectionBlockCasing { Casing = casing, ConnectionBlock = block, IsMaleConnectionCasing = true }.Create();
            // The second block belongs to a different plug type than the casing, so this link
            // breaks the rule.
            ConnectionBlockCasing mismatch = new ConnectionBlockCasing { Casing = casing, ConnectionBlock = otherBlock };

            BusinessRuleViolationException e = Assert.Throws<BusinessRuleViolationException>(() => mismatch.Save());
            // The exception carries the record that failed.
            Assert.AreSame(mismatch, e.Record);
            Assert.AreEqual(1, ConnectionBlockCasing.FindConnectionBlockCasing(block, casing, true).Length);
            Assert.AreEqual(0, ConnectionBlockCasing.FindConnectionBlockCasing(otherBlock, false).Length);
        }

        [Test]
        public void AConfigurationAcceptsOnlyASessionOfItsUser()
        {
            PlugConfiguration withoutUser = new PlugConfiguration();
            withoutUser.Create();
            P8AddinUser user = AddinTests.User(), otherUser = AddinTests.User();
            P8AddinPlugConfiguration macro = new P8AddinPlugConfiguration { User = user };
            macro.Create();

            // A configuration without a user accepts a null session, while a user's configuration
            // accepts that user's hashed session id.
            withoutUser.CheckP8Session(null);
            macro.CheckP8Session(AddinTests.Session(user).HashedSessionIdForWs);
            Assert.Throws<BusinessRuleViolationException>(() => withoutUser.CheckP8Session("some session"));
            Assert.Throws<BusinessRuleViolationException>(() => macro.CheckP8Session(AddinTests.Session(otherUser).HashedSessionIdForWs));
            // An empty session is rejected like another user's session.
            Assert.Throws<BusinessRuleViolationException>(() => macro.CheckP8Session(""));
        }
    }
}

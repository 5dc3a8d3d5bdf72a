using System;
using Castle.ActiveRecord;
using NHibernate.Expression;
using NUnit.Framework;
using Quadato.Core.DataBase.Mappings.P8Addin;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class AddinTests
    {
        internal static P8AddinUser User()
        {
            P8AddinUser user = new P8AddinUser { UserName = Catalogue.Unique("user") };
            user.Create();
            return user;
        }

        internal static P8AddinSession Session(P8AddinUser user)
        {
            P8AddinSession session = new P8AddinSession { User = user };
            session.Create();
            return session;
        }

        [Test]
        public void UsersSessionsAndMacroFilesAreStoredAndFound()
        {
            P8AddinUser user = User();
            P8AddinSession session = Session(user);
            P8AddinPlugConfiguration macro = new P8AddinPlugConfiguration { User = user, DownloadCount = 2, TimeFileGenerated = DateTime.Today };
            macro.Create();

            Assert.AreNotEqual(Guid.Empty, user.UserIdForWs);
            Assert.AreEqual(user.IdUser, P8AddinUser.FindByUserId(user.UserIdForWs).IdUser);
            Assert.AreEqual(user.IdUser, P8AddinUser.FindByHashedUserId(user.HashedUserIdForWs).IdUser);
            Assert.AreEqual(user.IdUser, P8AddinUser.FindByUserName(user.UserName).IdUser);
            Assert.AreEqual(session.IdSession, P8AddinSession.FindBySessionId(session.SessionIdForWs).IdSession);
            Assert.AreEqual(session.IdSession, P8AddinSession.FindByHashedSessionId(session.HashedSessionIdForWs).IdSession);
            Assert.AreEqual(user.IdUser, P8AddinSession.Find(session.IdSession).User.IdUser);
            P8AddinPlugConfiguration found = P8AddinPlugConfiguration.FindById(macro.IdPlugConfiguration);
            Assert.AreEqual(2, found.DownloadCount);
            Assert.AreEqual(DateTime.Today, found.TimeFileGenerated);
            Assert.AreEqual(1, P8AddinPlugConfiguration.FindAllByUserId(user.IdUser).Length);
            Assert.IsNull(P8AddinPlugConfiguration.FindById(-1));
        }

        [Test]
        public void ASessionExpiresAfterTwoHoursAndIsStoredSo()
        {
            P8AddinSession session = Session(User());
            Assert.IsFalse(P8AddinSession.Find(session.IdSession).IsExpired);
            session.TimeCreated = DateTime.Now.AddHours(-2).AddMinutes(-1);
            Assert.IsTrue(session.IsExpired);
            Assert.IsTrue(ActiveRecordBase.Exists(typeof(P8AddinSession),
                new EqExpression("IdSession", session.IdSession), new EqExpression("IsExpired", true)));
        }

        [Test]
        public void DeletingASessionKeepsItsUserAndTheUsersOtherSessions()
        {
            P8AddinUser user = User();
            P8AddinSession other = Session(user);
            Session(user).Delete();
            Assert.IsNotNull(P8AddinUser.FindByUserName(user.UserName));
            Assert.IsNotNull(P8AddinSession.FindBySessionId(other.SessionIdForWs));
        }
    }
}

/*
 * Tests that the mapping initializer runs once, stays not initialized after a failed run, and
 * reports its configuration. The failure test swaps the initializer's private static _instance out
 * through reflection and always restores it, so the later tests still run on the working setup.
 */
using System;
using System.Collections;
using System.Reflection;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using NUnit.Framework;
using Quadato.Core.DataBase;

namespace Quadato.Core.Tests
{
    [TestFixture]
    public class SetUpTests
    {
        [Test]
        public void InitializerSetsUpTheMappingsOnce()
        {
            Assert.IsTrue(DataMappingInitializer.IsInitialized);
            // A second Init throws InvalidOperationException, and a null source throws
            // ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => DataMappingInitializer.Init(new InPlaceConfigurationSource()));
            Assert.Throws<ArgumentNullException>(() => DataMappingInitializer.Init(null));
        }

        [Test]
        public void AFailedSetUpLeavesTheInitializerNotSetUp()
        {
            FieldInfo instance = typeof(DataMappingInitializer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            object initialized = instance.GetValue(null);
            // Clearing _instance makes Init run again; the finally block puts the saved value
            // back.
            instance.SetValue(null, null);
            try
            {
                InPlaceConfigurationSource source = new InPlaceConfigurationSource();
                // An unknown dialect makes this Init fail.
                source.Add(typeof(ActiveRecordBase), new Hashtable { { "dialect", "NoSuchDialect" } });
                Assert.Catch(() => DataMappingInitializer.Init(source));
                Assert.IsFalse(DataMappingInitializer.IsInitialized);
            }
            finally
            {
                instance.SetValue(null, initialized);
            }
        }

        [Test]
        public void GetConfigurationListsTheSectionWithoutTheUser()
        {
            // The expected text lists the dialect and connection string with no user entry, each
            // line ended by "\n".
            Assert.AreEqual("ActiveRecordConfiguration:\ndialect : NHibernate.Dialect.PostgreSQL83Dialect\n"
                + "connection.connection_string : Host=127.0.0.1;Database=quickpin;\n",
                ActiveRecordInformation.GetConfiguration());
        }
    }
}

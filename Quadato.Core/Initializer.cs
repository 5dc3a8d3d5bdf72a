using System.Collections;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using Quadato.Core.DataBase;
using NUnit.Framework;

namespace Quadato.Core
{
	[SetUpFixture]
	public class Initializer
	{
		[OneTimeSetUp]
		public void Init()
		{
			// Skips setup when mappings already exist, so configuration runs once per process.
			if (DataMappingInitializer.IsInitialized)
				return;
			
            Hashtable properties = new Hashtable();
			properties.Add("connection.driver_class", "NHibernate.Driver.NpgsqlDriver");
			properties.Add("dialect", "NHibernate.Dialect.PostgreSQL83Dialect");
			properties.Add("connection.provider", "NHibernate.Connection.DriverConnectionProvider");
			// The connection string comes from QUICKPIN_DB_CONNECTION, else the database of this machine.
			properties.Add("connection.connection_string", System.Environment.GetEnvironmentVariable("QUICKPIN_DB_CONNECTION") ?? "Host=127.0.0.1;Database=quickpin;Username=quickpin;Password=quickpin");
			// The schema is made anew from the mappings at each start.
			properties.Add("hbm2ddl.auto", "create");
			properties.Add("isWeb", "true");

			InPlaceConfigurationSource source = new InPlaceConfigurationSource();
			// Registering the properties against ActiveRecordBase applies them to every
			// ActiveRecord type.
			source.Add(typeof(ActiveRecordBase), properties);

            DataMappingInitializer.Init(source);
		}
	}
}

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
		[SetUp]
		public void Init()
		{
			// Skips setup when mappings already exist, so configuration runs once per process.
			if (DataMappingInitializer.IsInitialized)
				return;
			
            Hashtable properties = new Hashtable();
			properties.Add("hibernate.connection.driver_class", "NHibernate.Driver.SqlClientDriver");
			properties.Add("hibernate.dialect", "NHibernate.Dialect.MsSql2000Dialect");
			properties.Add("hibernate.connection.provider", "NHibernate.Connection.DriverConnectionProvider");
			// Connection settings are fixed here rather than read from configuration.
			properties.Add("hibernate.connection.connection_string", "Data Source=172.16.190.15;Initial Catalog=QuickPin;User ID=quickpin_user;Password=<password>;");
			properties.Add("isWeb", "true");

			InPlaceConfigurationSource source = new InPlaceConfigurationSource();
			// Registering the properties against ActiveRecordBase applies them to every
			// ActiveRecord type.
			source.Add(typeof(ActiveRecordBase), properties);

            DataMappingInitializer.Init(source);
		}
	}
}

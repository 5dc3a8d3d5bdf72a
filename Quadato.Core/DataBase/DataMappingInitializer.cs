/*
 * Sets up Castle ActiveRecord once for the whole process and exposes the result as a singleton.
 * Init checks its argument, refuses a second run, registers every mapped type with the given
 * configuration source, and only then stores the instance. Instance throws until that has
 * happened, and IsInitialized lets callers check first.
 */
using System;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Core.DataBase.Mappings.P8Addin;

namespace Quadato.Core.DataBase
{
	public class DataMappingInitializer
	{
		#region Constructors and initialisations ...

		/// <summary>
		/// Private, so instances come only from Init.
		/// </summary>
		private DataMappingInitializer()
		{
		}
		#endregion

		#region Static access methods ...
		private static DataMappingInitializer _instance;

		public static DataMappingInitializer Instance
		{
			get
			{
				// Callers that may run before setup can test IsInitialized instead of catching
				// this.
				if (_instance == null)
					throw new System.InvalidOperationException("DataMappingInitializer has not been initialized.");
				return _instance;
			}
		}

		public static bool IsInitialized
		{
			get { return (_instance != null); }
		}
		
		/// <summary>
		/// Initializes DataMappingInitializer.
		/// </summary>
		/// <param name="configurationSource">The source providing database mapping information.</param>
		/// <exception cref="System.InvalidOperationException">Thrown when attempting to call 
		/// a second time.</exception>
		public static void Init(IConfigurationSource configurationSource)
		{
			if (configurationSource == null)
				throw new System.ArgumentNullException("configurationSource");
			// A second call throws once a first call's database setup succeeded.
			if (_instance != null)
				throw new InvalidOperationException(
					"DataMappingInitializer already initialized.");
			DataMappingInitializer initializer = new DataMappingInitializer();
			initializer.loadDataBaseConfig(configurationSource);
			// Stored last: if loadDataBaseConfig throws, _instance stays null, so IsInitialized
			// remains false and the guard above does not block another Init call.
			_instance = initializer;
		}
		#endregion

		#region Methods to declare database mappings ..

		private void loadDataBaseConfig(IConfigurationSource configurationSource)
		{
			try
			{
				// Every mapping type must be listed in this one call; a type left out is not
				// registered with ActiveRecord.
				ActiveRecordStarter.Initialize(configurationSource,
					typeof(CaseShapeType),
					typeof(CaseType),
					typeof(Casing),
					typeof(Clamp),
					typeof(ClampAccessory),
					typeof(CodingType),
					typeof(ConnectionBlockPoleType),
					typeof(ConnectionBlock),
					typeof(ConnectionBlockCasing),
					typeof(ConnectionBlockPin),
					typeof(LanguageString),
					typeof(Manufacturer),
					typeof(ManufacturerPlugType),
					typeof(MaterialType),
					typeof(Pin),
					typeof(PinAttachementType),
					typeof(PinShapeType),
					typeof(PlugType),
					typeof(PoleCountType),
					typeof(PoleType),
					typeof(SizeType),
					typeof(WireAttachementType),
					typeof(FileName),
					typeof(UiString),
					typeof(HoleSizeType),
					typeof(MountType),
					typeof(MaterialTypePin),

					// Ordering
					
					typeof(ArticlePrice),
					typeof(CableInfo),
					typeof(CableMarkingArticleInfo),
					typeof(CableWireInfo),
					typeof(ExtensionArticleInfo),
					typeof(PoleBridge),
					typeof(PlugArticleInfo),
					typeof(PlugConfiguration),
					typeof(PlugEnding),
					typeof(PinPoleWireAssignemnt),
					typeof(PinWireAssignemnt),
					
					typeof(P8AddinPlugConfiguration),
					typeof(P8AddinSession),
					typeof(P8AddinUser)
					);
			}
			catch (Exception ex)
			{
				// Setup errors are written to the console and rethrown, so Init fails and the
				// initializer stays not set up.
				Console.WriteLine(ex);
				// A bare throw rethrows the same exception with its original stack trace.
				throw;
			}
		}

		#endregion
	}
}

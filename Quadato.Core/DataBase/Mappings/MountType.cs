/*
 * Maps the mount type table through ActiveRecord, with a language-dependent name and a one-to-many
 * list of casings, and adds static finders plus lookups for filling selection lists. Each
 * Get...ByMountType method takes a mount type and a manufacturer plug type and returns an empty
 * list when either id is 0. Otherwise it runs one HQL query filtered by both and turns the rows
 * into Item objects. For the id/name lookups, it then hands the full list of that attribute type
 * for the same plug type to Item.MergeLists together with that result. ItemsAll keeps its results
 * in a static cache keyed by plug type id.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Castle.ActiveRecord;
using NHibernate.Expression;
using Quadato.Core.Api;
using System.Collections.Generic;
using Quadato.Core.Resources;
using Quadato.Hql.Api;

namespace Quadato.Core.DataBase.Mappings
{
	[Serializable, ActiveRecord("[st_mount_type]", Lazy = true)]
	public class MountType : CopyableActiveRecord
	{	
		/// <summary>
		/// Database-generated key; it is 0 by default on a new instance, and the lookup guards
		/// below treat 0 as having no stored record.
		/// </summary>
		private int _idMountType;
		private LanguageString _mountTypeName;
		/// <summary>
		/// Starts as an empty list, so Casings is not null on a new instance unless the setter is
		/// given null.
		/// </summary>
		private IList _casings = new ArrayList();

		public MountType() {}
		/// <summary>
		/// Only sets the key; nothing is loaded, so MountTypeName stays null until it is set or
		/// fetched.
		/// </summary>
		public MountType(int id) : this()
		{
			this._idMountType = id;
		}
		
		/// <summary>
		/// Deserialisation constructor; restoring state is left entirely to the base class.
		/// </summary>
		public MountType (SerializationInfo info, StreamingContext context) : base(info, context) 
		{
		}

		[PrimaryKey(PrimaryKeyType.Native, "id_mount_type")]
		public virtual int IdMountType
		{
			get { return _idMountType;}
			set { _idMountType = value;}
		}

		[BelongsTo("id_mount_type_name", NotNull=false)]
		public virtual LanguageString MountTypeName
		{
			get  { return _mountTypeName;  }
			set  { _mountTypeName = value; }
		}

		[HasMany(typeof(Casing))]
		public virtual IList Casings
		{
		  get  { return _casings;  }
		  set  { _casings = value; }
		}

		#region ActiveRecord methods
		public static MountType[] FindAll() 
		{
			return (MountType[])FindAll(typeof(MountType));			
		}
		
		public static MountType Find(int id) 
		{
			return (MountType) FindByPrimaryKey(typeof(MountType), id);
		}

		/// <summary>
		/// Searches with a LIKE criterion on the name, converting the string to LanguageString for
		/// the comparison. When nothing matches and aCreateIfNotFound is true, it stores a new
		/// mount type with that name and returns it; a miss with aCreateIfNotFound false returns
		/// null.
		/// </summary>
		public static MountType FindMountTypeName(string aValue, bool aCreateIfNotFound)
		{					
			ICriterion[] critera = new ICriterion[] {new NHibernate.Expression.LikeExpression("MountTypeName", (LanguageString)aValue)};
			MountType mt = (MountType)MountType.FindOne(typeof(MountType), critera);
			if (mt == null && aCreateIfNotFound)
			{
				mt = new MountType();
				mt.MountTypeName = aValue;
				mt.Create();
			}
			return mt;
		}

		#region Items
		/// <summary>
		/// Per-plug-type cache for ItemsAll, keyed by IdManufacturerPlugType; entries are added
		/// here and never removed in this class.
		/// </summary>
		static IDictionary<int, List<Quadato.Core.Api.Item>> s_allItems = new Dictionary<int, List<Quadato.Core.Api.Item>>();
	
		/// <summary>
		/// Later calls for the same plug type id return the cached list itself, so every caller
		/// gets the same List instance and a change one caller makes to it is seen by all later
		/// callers. On a miss it runs MountTypeAllQuery for the plug type and stores the result
		/// before returning it. A null argument throws NullReferenceException at the first id
		/// access.
		/// </summary>
		public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = null;
			if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
				retVal = s_allItems[manufacturerPlugType.IdManufacturerPlugType];
			// Cache miss: build the list from the query and store it under the plug type id.
			if (retVal == null)
			{
				retVal = new List<Item>();
				HqlQueries.MountTypeAllQuery query = new Quadato.Core.DataBase.HqlQueries.MountTypeAllQuery();
				query.ManufacturerPlugType = manufacturerPlugType;
				retVal.AddRange(Item.CreateItemsByIdName(query.Execute(), true));
				s_allItems[manufacturerPlugType.IdManufacturerPlugType] = retVal;
			}
			return retVal;
		}

		public static List<Item> GetSizeTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = new List<Item>();
            // Id 0 means the mount type or plug type has no stored record, so there is nothing to
            // filter by and the empty list is returned without running a query.
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.SizeTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.SizeTypeForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			// Passes the full size type list for this plug type, supplied by SizeType.ItemsAll,
			// and the filtered result to Item.MergeLists; the coding, case, case shape, material
			// and pin attachment lookups repeat this pattern.
			Item.MergeLists(Mappings.SizeType.ItemsAll(manufacturerPlugType), retVal);

			return retVal;           
		}

		public static List<Item> GetCodingTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
            List<Item> retVal = new List<Item>(); 
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.CodingTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.CodingTypeForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			Item.MergeLists(Mappings.CodingType.ItemsAll(manufacturerPlugType), retVal);

			return retVal;           
		}

		public static List<Item> GetNumberOfPolesTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = new List<Item>();
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.NumberOfPolesForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.NumberOfPolesForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			// Pole counts take their full list from PoleCountType.ItemsPoleCountTypeAll rather
			// than from an ItemsAll method.
			Item.MergeLists(Mappings.PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), retVal);
			return retVal;           
		}

		public static List<Item> GetCaseTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
            List<Item> retVal = new List<Item>(); 
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.CaseTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.CaseTypeForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			Item.MergeLists(Mappings.CaseType.ItemsAll(manufacturerPlugType), retVal);
			return retVal;                       
		}

		public static List<Item> GetTurnDirectionRightByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = new List<Item>();
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal; 
            HqlQueries.TurnDirectionRightForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.TurnDirectionRightForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			// Builds items with CreateItemsFromBool and the right and left turn direction labels
			// instead of id/name pairs. No MergeLists step follows, so the list holds only the
			// items built from the query result.
			Item[] items = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_TURN_DIRECTION_RIGHT, Strings.STR_TURN_DIRECTION_LEFT);
			retVal.AddRange(items);
			return retVal;           
		}

        public static List<Item> GetPinTypesByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> retVal = new List<Item>();
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.PinTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.PinTypeForMountTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MountType = mountType;
            // Same boolean pattern as the turn direction lookup, labelled with the male and female
            // connection casing strings.
            Item[] items = Item.CreateItemsFromBool(query.Execute(), true, Quadato.Core.Resources.Strings.STR_MALE_CONNECTION_CASING, Quadato.Core.Resources.Strings.STR_FEMALE_CONNECTION_CASING);
            retVal.AddRange(items);
            return retVal;
        }

		public static List<Item> GetCaseFormByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = new List<Item>();
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.CaseShapeTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.CaseShapeTypeForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			Item.MergeLists(Mappings.CaseShapeType.ItemsAll(manufacturerPlugType), retVal);
			return retVal;           
		}

		public static List<Item> GetMaterialTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> retVal = new List<Item>();
			if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.MaterialTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.MaterialTypeForMountTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.MountType = mountType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			retVal.AddRange(items);
			Item.MergeLists(Mappings.MaterialType.ItemsAll(manufacturerPlugType), retVal);
			return retVal;           
		}

        public static List<Item> GetPinAttachementTypeByMountType(MountType mountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> retVal = new List<Item>();
            if (mountType.IdMountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return retVal;
            HqlQueries.PinAttachementTypeForMountTypeQuery query = new Quadato.Core.DataBase.HqlQueries.PinAttachementTypeForMountTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MountType = mountType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
            retVal.AddRange(items);
            Item.MergeLists(Mappings.PinAttachementType.ItemsAll(manufacturerPlugType), retVal);
            return retVal;           
        }

		#endregion
		#endregion
	}




}

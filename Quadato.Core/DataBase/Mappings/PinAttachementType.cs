/*
 * Exposes the persisted pin attachement type record, with its localized name and connection
 * blocks, plus static lookups that build selectable Item lists for a pin attachement type and
 * manufacturer plug type. Each Get...ByPinAttachementType method runs an HQL query object filtered
 * by both entities and converts the rows into Items. Most of them then hand those Items to
 * Item.MergeLists together with the matching type's ItemsAll list for the plug type. ItemsAll
 * keeps a process-wide static cache keyed by plug type id, so its first call per id hits the
 * database and later calls reuse the stored list.
 */
using System;
using NHibernate.Expression;
using System.Collections.Generic;
using Castle.ActiveRecord;
using System.Runtime.Serialization;
using Quadato.Core.Api;
namespace Quadato.Core.DataBase.Mappings
{  
    /// <summary>
    /// Lazy loading lets NHibernate hand out proxies, which is why every mapped member is declared
    /// virtual.
    /// </summary>
    [ActiveRecord("[st_pin_attachement_type]", Lazy=true)]
    [Serializable]
    public class PinAttachementType: CopyableActiveRecord
    {
        /// <summary>
        /// Native key generation leaves the id at 0 on a new instance until it is created in the
        /// database, and the Get... methods below treat 0 as "nothing to query".
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_pin_attachement_type")]
        public virtual int IdPinAttachementType 
        { 
            get{return _idPinAttachementType;} 
            set{_idPinAttachementType=value;}
        } 
        /// <summary>
        /// NotNull = false lets the row exist without a name string.
        /// </summary>
        [BelongsTo("id_pin_attachement_type_name",NotNull = false)]
        public virtual LanguageString PinAttachementTypeName 
        { 
            get{return _pinAttachementTypeName;} 
            set{_pinAttachementTypeName=value;}
        } 
        
        private LanguageString _pinAttachementTypeName;
        /// <summary>
        /// The backing list starts as an empty ArrayList, so ConnectionBlocks is never null on a
        /// freshly constructed instance before anything is loaded or assigned.
        /// </summary>
        [HasMany(typeof(ConnectionBlock))]
		public virtual System.Collections.IList ConnectionBlocks
            { get { return _connectionBlocks; } set { _connectionBlocks = value; } }
		private System.Collections.IList _connectionBlocks = new System.Collections.ArrayList();
        private int _idPinAttachementType;

        public PinAttachementType()
        {
        }
        
        /// <summary>
        /// Only sets the key in memory and does not load or save anything, so the other properties
        /// stay at their defaults.
        /// </summary>
        public PinAttachementType(int id):this()
        {
            _idPinAttachementType = id;
        }
        
        /// <summary>
        /// Serialization constructor; all restoring of state is left to the base class.
        /// </summary>
        public PinAttachementType(SerializationInfo info, StreamingContext context) : base(info, context){}
        
        
        public static PinAttachementType[] FindAll()
        {
            // The cast works because ActiveRecordBase.FindAll(Type) returns an array whose element
            // type is the requested type.
            return (PinAttachementType[])ActiveRecordBase.FindAll(typeof(PinAttachementType));
        }
        
        public static PinAttachementType Find(int id)
        {
            return (PinAttachementType)ActiveRecordBase.FindByPrimaryKey(typeof(PinAttachementType), id);
        }
        
        /// <summary>
        /// Looks a type up by its name, and optionally inserts a new row when no match exists; with
        /// aCreateIfNotFound false, a miss returns null.
        /// </summary>
        public static PinAttachementType FindByTypeName(string aValue, bool aCreateIfNotFound)
        {      
            // The string is converted to LanguageString so the like criterion compares against the
            // mapped name property.
            ICriterion[] criteria = {new LikeExpression("PinAttachementTypeName", (LanguageString)aValue)};
            PinAttachementType result = ActiveRecordBase.FindOne(typeof(PinAttachementType), criteria) as PinAttachementType;
            
            // A new instance is created only when the lookup returned nothing; Create() inserts it
            // right away, so the returned object already has its generated id.
            if (result == null && aCreateIfNotFound)
            {
                result = new PinAttachementType();
                result.PinAttachementTypeName = aValue;
                
                result.Create();
            }
            return result;
        }
		
		/// <summary>
		/// Cache of ItemsAll results keyed by IdManufacturerPlugType; entries are added but never
		/// removed in this class.
		/// </summary>
		static IDictionary< int, List<Item> > s_allItems = new Dictionary< int, List<Item> >();
		
		public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = null;
			// Only ids already stored are read, so an unknown id leaves result null and falls
			// through to the query below.
			if(s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
				result = s_allItems[manufacturerPlugType.IdManufacturerPlugType];
			if(result == null)
			{
				result = new List<Item>();
				HqlQueries.PinAttachementTypeAllQuery query = new HqlQueries.PinAttachementTypeAllQuery();
				query.ManufacturerPlugType = manufacturerPlugType;
				// The query results are turned into id/name Items; the true argument is passed
				// through unchanged to CreateItemsByIdName.
				result.AddRange(Item.CreateItemsByIdName(query.Execute(), true));
				
				// The stored list is the same instance returned to the caller, so any change a
				// caller makes to it is seen by later ItemsAll calls for the same plug type id.
				s_allItems[manufacturerPlugType.IdManufacturerPlugType] = result;
			}
			return result;
		}

        public static List<Quadato.Core.Api.Item> GetSizeTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			// If either entity is unsaved (id 0), the method returns an empty list without running
			// a query. For example, new PinAttachementType() with any plug type yields zero items.
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.SizeTypeForPinAttachementTypeQuery query = new HqlQueries.SizeTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			// Both filters are set on the query before Execute, so the rows are limited to this
			// pin attachement type and plug type combination.
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			// The filtered items already in result are passed to MergeLists together with the
			// cached full SizeType list for the same plug type.
			Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), result);
			
    		return result;
        }
		
		public static List<Quadato.Core.Api.Item> GetCodingTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.CodingTypeForPinAttachementTypeQuery query = new HqlQueries.CodingTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), result);
			
    		return result;
        }
		
		public static List<Quadato.Core.Api.Item> GetNumberOfPolesTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.NumberOfPolesForPinAttachementTypeQuery query = new HqlQueries.NumberOfPolesForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			// Pole counts use PoleCountType.ItemsPoleCountTypeAll as the full list, unlike the
			// ItemsAll calls in the sibling methods.
			Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), result);
			
    		return result;
        }
			
		public static List<Quadato.Core.Api.Item> GetCaseTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.CaseTypeForPinAttachementTypeQuery query = new HqlQueries.CaseTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), result);
			
    		return result;
        }

        public static List<Quadato.Core.Api.Item> GetPinTypesByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.PinTypeForPinAttachementTypeQuery query = new HqlQueries.PinTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			// The query rows are mapped through CreateItemsFromBool using the male and female
			// casing resource strings as labels, and unlike the sibling methods nothing is merged
			// afterwards.
			Item[] items = Item.CreateItemsFromBool(query.Execute(), true, Quadato.Core.Resources.Strings.STR_MALE_CONNECTION_CASING, Quadato.Core.Resources.Strings.STR_FEMALE_CONNECTION_CASING);
			result.AddRange(items);
			
    		return result;
        }
		
		public static List<Quadato.Core.Api.Item> GetCaseFormByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.CaseShapeTypeForPinAttachementTypeQuery query = new HqlQueries.CaseShapeTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			// The full list for the merge comes from CaseShapeType, even though this method is
			// named for case form.
			Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), result);
			
			return result;
		}
		
		public static List<Quadato.Core.Api.Item> GetMaterialTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{			
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.MaterialTypeForPinAttachementTypeQuery query = new HqlQueries.MaterialTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), result);
			
    		return result;
        }
		
		public static List<Quadato.Core.Api.Item> GetMountTypeByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
		{
			List<Item> result = new List<Item>();
			
			if(pinAttachementType.IdPinAttachementType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
				return result;
			
			HqlQueries.MountTypeForPinAttachementTypeQuery query = new HqlQueries.MountTypeForPinAttachementTypeQuery();
			query.ManufacturerPlugType = manufacturerPlugType;
			query.PinAttachementType = pinAttachementType;
			Item[] items = Item.CreateItemsByIdName(query.Execute(), true);
			result.AddRange(items);
			
			Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), result);
			
    		return result;
        }
		
        public static List<Quadato.Core.Api.Item> GetTurnDirectionRightByPinAttachementType(PinAttachementType pinAttachementType, ManufacturerPlugType manufacturerPlugType)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}

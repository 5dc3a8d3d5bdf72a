/*
 * ActiveRecord mapping for the st_case_shape_type table, with a database-generated key, an
 * optional language-string name and a one-to-many list of Casing rows. Static finders wrap
 * ActiveRecordBase lookups, and the name lookup can insert a missing row. The remaining static
 * methods build Item choice lists for one case shape type and one manufacturer plug type. Each
 * runs its own HQL query object and, for id/name attributes, hands the result to Item.MergeLists
 * together with that attribute's full list for the plug type. ItemsAll keeps its results in a
 * static cache shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Runtime.Serialization;

using NHibernate.Expression;

using Castle.ActiveRecord;

using Quadato.Core.Resources;


namespace Quadato.Core.DataBase.Mappings
{
    using Api;
    /// <summary>
    /// With lazy loading NHibernate hands out proxy subclasses, which is why every mapped property
    /// below is virtual.
    /// </summary>
    [Serializable,
    ActiveRecord("[st_case_shape_type]", Lazy = true)]
    public class CaseShapeType : CopyableActiveRecord
    {
        private int _idCaseShapeType;
        private LanguageString _caseShapeTypeName;
        /// <summary>
        /// Starts as an empty ArrayList, so Casings is non-null on a new, unsaved instance until
        /// persistence replaces it through the setter.
        /// </summary>
        private IList _casings = new ArrayList();


        public CaseShapeType() { }

        /// <summary>
        /// Sets only the key. The name and casings stay at their defaults, and nothing is loaded
        /// from the database.
        /// </summary>
        public CaseShapeType(int id)
        {
            _idCaseShapeType = id;
        }

        /// <summary>
        /// Serialization constructor that forwards to the base class, as [Serializable] needs.
        /// </summary>
        public CaseShapeType(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

        /// <summary>
        /// With a native key the database assigns the id on insert, so an unsaved object carries 0.
        /// The Get…ByCaseShapeType methods below rely on that value.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_case_shape_type")]
        public virtual int IdCaseShapeType
        {
            get { return _idCaseShapeType; }
            set { _idCaseShapeType = value; }
        }

        /// <summary>
        /// NotNull = false lets a row exist without a name.
        /// </summary>
        [BelongsTo("id_case_shape_type_name", NotNull = false)]
        public virtual LanguageString CaseShapeTypeName
        {
            get { return _caseShapeTypeName; }
            set { _caseShapeTypeName = value; }
        }

        [HasMany(typeof(Casing))]
        public virtual IList Casings
        {
            get { return _casings; }
            set { _casings = value; }
        }

        public static CaseShapeType[] FindAll()
        {
            return (CaseShapeType[])ActiveRecordBase.FindAll(typeof(CaseShapeType));
        }

        public static CaseShapeType Find(int id)
        {
            return (CaseShapeType)ActiveRecordBase.FindByPrimaryKey(typeof(CaseShapeType), id);
        }

        public static CaseShapeType FindCaseShapeTypeName(string aValue, bool aCreateIfNotFound)
        {
            // The plain string is converted to LanguageString so it can be compared against the
            // mapped name property.
            ICriterion[] myCriterion = new ICriterion[] { Expression.Like("CaseShapeTypeName", (LanguageString)aValue) };
            CaseShapeType type = (CaseShapeType)ActiveRecordBase.FindOne(typeof(CaseShapeType), myCriterion);
            // A row is inserted only when none was found and the caller asked for it. With
            // aCreateIfNotFound false and no match, the result is null.
            if (type == null && aCreateIfNotFound)
            {
                type = new CaseShapeType();
                type.CaseShapeTypeName = aValue;
                type.Create();
            }
            return type;
        }

        /// <summary>
        /// The cache is keyed by IdManufacturerPlugType. Nothing here removes entries, so once a
        /// list is built for a plug type it is returned unchanged, even after new rows are created
        /// through FindCaseShapeTypeName.
        /// </summary>
        static IDictionary<int, List<Item>> s_allItems = new Dictionary<int, List<Item>>();

        public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = null;
            // Only a missing key triggers a query, so a cached empty list is returned as is and
            // never re-queried.
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                items = s_allItems[manufacturerPlugType.IdManufacturerPlugType];

            if (items == null)
            {
                items = new List<Item>();
                Quadato.Core.DataBase.HqlQueries.CaseShapeTypeAllQuery query = new HqlQueries.CaseShapeTypeAllQuery();
                query.ManufacturerPlugType = manufacturerPlugType;
                items.AddRange(Item.CreateItemsByIdName(query.Execute(), true));
                // The cache stores the same list instance that is returned, so a caller that
                // modifies it changes what every later caller receives.
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = items;
            }
            return items;
        }

        public static List<Item> GetSizeTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            // An id of 0, for example an unsaved type, returns an empty list without running the
            // query. A null argument throws here.
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;

            Quadato.Core.DataBase.HqlQueries.SizeTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.SizeTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // Query rows become id/name items. filteredItems is then passed to MergeLists and
            // returned, so whatever MergeLists changes in it reaches the caller.
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetCodingTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;

            // Same pattern as the size types, with coding types as the full list handed to
            // MergeLists.
            Quadato.Core.DataBase.HqlQueries.CodingTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.CodingTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetNumberOfPolesTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            // Same pattern, but the full list comes from PoleCountType.ItemsPoleCountTypeAll
            // instead of an ItemsAll method.
            Quadato.Core.DataBase.HqlQueries.NumberOfPolesForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.NumberOfPolesForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetCaseTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            // Same pattern, with CaseType.ItemsAll as the full list.
            Quadato.Core.DataBase.HqlQueries.CaseTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.CaseTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetTurnDirectionRightByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            Quadato.Core.DataBase.HqlQueries.TurnDirectionRightForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.TurnDirectionRightForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // The query's boolean results become items labelled with the right- and left-turn
            // strings, and no MergeLists step follows.
            Item[] items = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_TURN_DIRECTION_RIGHT, Strings.STR_TURN_DIRECTION_LEFT);

            filteredItems.AddRange(items);
            return filteredItems;
        }

        public static List<Item> GetPinTypesByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            Quadato.Core.DataBase.HqlQueries.PinTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.PinTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // Like the turn direction, boolean results become male/female casing items, and no
            // full list is merged in.
            Item[] items = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_MALE_CONNECTION_CASING, Strings.STR_FEMALE_CONNECTION_CASING);

            filteredItems.AddRange(items);
            return filteredItems;
        }

        public static List<Item> GetMaterialTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            // Same id/name pattern, with MaterialType.ItemsAll as the full list.
            Quadato.Core.DataBase.HqlQueries.MaterialTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.MaterialTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetPinAttachementTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            // Same id/name pattern, with PinAttachementType.ItemsAll as the full list.
            Quadato.Core.DataBase.HqlQueries.PinAttachementTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.PinAttachementTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }

        public static List<Item> GetMountTypeByCaseShapeType(CaseShapeType caseShapeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> filteredItems = new List<Item>();
            if (caseShapeType.IdCaseShapeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return filteredItems;
            // Same id/name pattern, with MountType.ItemsAll as the full list.
            Quadato.Core.DataBase.HqlQueries.MountTypeForCaseShapeTypeQuery query = new Quadato.Core.DataBase.HqlQueries.MountTypeForCaseShapeTypeQuery();
            query.CaseShapeType = caseShapeType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] items = Item.CreateItemsByIdName(query.Execute(), true);

            filteredItems.AddRange(items);
            Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), filteredItems);
            return filteredItems;
        }
    }
}

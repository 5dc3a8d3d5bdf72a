/*
 * Maps the coding-type lookup table to an ActiveRecord entity and builds the option lists drawn
 * from it. An instance holds the row's key, its language-string name and the casings that refer to
 * it. Static methods load rows, find or create one by name, and turn query results into Item
 * lists. ItemsAll keeps one list per manufacturer plug type id in a static dictionary, filled on
 * the first request for that id. The Get...ByCodingType lookups set a query's CodingType and
 * ManufacturerPlugType and run it, and most of them merge the result with the target attribute's
 * cached full list through Item.MergeLists.
 */
namespace Quadato.Core.DataBase.Mappings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Castle.ActiveRecord;
    using Hql.Api;
    using Api;
    using NHibernate.Expression;
    using Resources;

    /// <summary>
    /// Lazy = true lets NHibernate hand out proxies for this entity, which is why every mapped
    /// property is virtual.
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_coding_type]", Lazy = true)]
    public class CodingType : CopyableActiveRecord
    {
        /// <summary>
        /// All items store in memory. This dictionary's key is a MntPlgMfrPlgType.ID_MAN_PLG_TYP
        /// </summary>
        static IDictionary<int, List<Item>> s_allItems = new Dictionary<int, List<Item>>();


        #region Fields
        private int _idCodingType;
        private LanguageString _codingTypeName;
        /// <summary>
        /// Starts as an empty ArrayList so Casings is not null on a freshly constructed entity.
        /// </summary>
        private IList _casings = new ArrayList();
        #endregion

        /// <summary>
        /// Parameterless constructor, used by FindCodingTypeName when it creates a new row.
        /// </summary>
        public CodingType() {}
        public CodingType(int id)
        {
            _idCodingType = id;
        }
        /// <summary>
        /// Assigning the string to the LanguageString field relies on a conversion from string
        /// defined on LanguageString; FindCodingTypeName relies on the same conversion.
        /// </summary>
        public CodingType(int idCodingType, string codingTypeName)
        {
            _idCodingType = idCodingType;
            _codingTypeName = codingTypeName;
        }
        #region Serializable stuff
        /// <summary>
        /// Deserialization constructor for ISerializable; its body is empty, so restoring state is
        /// left entirely to the base constructor.
        /// </summary>
        public CodingType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// With a native key the database picks the generator and assigns the value on insert. A
        /// new object therefore keeps the int default 0 until Create runs, and the lookups below
        /// return early on 0.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_coding_type")]
        public virtual int IdCodingType
        {
            set { _idCodingType = value; }
            get { return _idCodingType; }
        }
        /// <summary>
        /// NotNull = false permits a coding type with no name row, in which case the string conversion
        /// in FindAll(Property) receives null.
        /// </summary>
        [BelongsTo("id_coding_type_name", NotNull = false)]
        public virtual LanguageString CodingTypeName
        {
            set { _codingTypeName = value; }
            get { return _codingTypeName; }
        }
        /// <summary>
        /// One-to-many from this coding type to the Casing rows that reference it; the non-generic
        /// list holds Casing objects.
        /// </summary>
        [HasMany(typeof(Casing))]
        public virtual IList Casings
        {
            set { _casings = value; }
            get { return _casings; }
        }
        #endregion

        #region Static Methodes

        #region Generated code : AllMethode,FindMethode,FindMethodeSpecific(N),FindMethodeSpecificIn(N)

        /// <summary>
        /// Get all CodingType in database
        /// </summary>
        /// <returns>CodingType array with all datas</returns>
        public static CodingType[] FindAll()
        {
            return (CodingType[])ActiveRecordBase.FindAll(typeof(CodingType));
        }

        /// <summary>
        /// Get CodingType in the database with a primaryKey value
        /// </summary>
        /// <param name="id">Value id to search</param>
        /// <returns>CodingType</returns>
        public static CodingType Find(int id)
        {
            return (CodingType)ActiveRecordBase.FindByPrimaryKey(typeof(CodingType), id);
        }
        /// <summary>
        /// Converts aValue to LanguageString and applies a LIKE criterion on CodingTypeName, using
        /// FindOne for a single match. A miss returns null unless aCreateIfNotFound is true.
        /// </summary>
        public static CodingType FindCodingTypeName(string aValue, bool aCreateIfNotFound)
        {
            ICriterion[] cArgs = new ICriterion[] { new LikeExpression("CodingTypeName", (LanguageString)aValue) };
            CodingType oRet = FindOne(typeof(CodingType), cArgs) as CodingType;
            // When creating, the new row gets aValue as its name, and Create inserts it so the
            // database assigns IdCodingType. The returned object is that freshly saved entity.
            if (oRet == null && aCreateIfNotFound)
            {
                oRet = new CodingType();
                oRet.CodingTypeName = aValue;
                oRet.Create();
            }
            return oRet;
        }

        #endregion
        /// <summary>
        /// Find all CodingType and set it as Items.
        /// </summary>
        /// <param name="property">the Property where to add found items</param>
        public static void FindAll(Property property)
        {
            // Each coding type becomes one Item carrying its id and name. Items are appended to
            // whatever property.Items already holds, so calling this twice on the same property
            // lists every coding type twice.
            if (property == null) throw new ArgumentNullException("property");
            CodingType[] codingTypes = CodingType.FindAll();
            foreach (CodingType codingType in codingTypes)
            {
                Item item = new Item();
                item.ID = codingType.IdCodingType;
                item.ItemName = codingType.CodingTypeName;
                property.Items.Add(item);
            }
        }
        /// <summary>
        /// Find all CodingType for the param ManufacturerPlugType
        /// </summary>
        /// <param name="manufacturerPlugType">the ManufacturerPlugType</param>
        public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
        {
            // Example: the first call for a plug type with id 7 finds no key, runs
            // CodingTypeAllQuery and stores the new list under 7. Later calls for id 7 return that
            // same List instance without querying, so a caller that modifies it changes the cached
            // list for everyone.
            List<Item> list = null;
            // Unlike the Get...By lookups, an id of 0 is not special here; it is queried and
            // cached like any other key. A null manufacturerPlugType throws NullReferenceException
            // at this line.
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                list = s_allItems[manufacturerPlugType.IdManufacturerPlugType];

            if (list == null)
            {
                list = new List<Item>();
                HqlQueries.CodingTypeAllQuery query = new HqlQueries.CodingTypeAllQuery();
                query.ManufacturerPlugType = manufacturerPlugType;
                list.AddRange(Item.CreateItemsByIdName(query.Execute(),true));
                // Stored only after the list is fully built.
                // MaterialType.GetCodingTypeByMaterialType reads this cache as its full list.
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = list;
            }
            return list;
        }
        /// <summary>
        /// Find all SizeType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetSizeTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // An id of 0 on either argument returns an empty list without running a query. A null
            // codingType or manufacturerPlugType throws NullReferenceException here instead.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.SizeTypeForCodingTypeQuery query = new HqlQueries.SizeTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // CreateItemsByIdName turns the query rows into Items, which are copied into the list
            // that will be returned.
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // MergeLists receives SizeType's cached full list for the same plug type first and the
            // result list second. Whatever it changes in the second argument is what the caller
            // gets back.
            Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all PoleCountType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetNumberOfPolesTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same guard and steps as the size lookup, with pole counts queried and
            // PoleCountType.ItemsPoleCountTypeAll as the full list.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.NumberOfPolesForCodingTypeQuery query = new HqlQueries.NumberOfPolesForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all CaseType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetCaseTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same steps, with case types and CaseType's cached full list.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.CaseTypeForCodingTypeQuery query = new HqlQueries.CaseTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all TurnDirectionRight for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetTurnDirectionRightByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.TurnDirectionRightForCodingTypeQuery query = new HqlQueries.TurnDirectionRightForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // The query results go through CreateItemsFromBool with the right and left
            // turn-direction resource strings as its two labels. No full list is merged, so only
            // what the query returned is listed.
            Item[] foundItems = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_TURN_DIRECTION_RIGHT, Strings.STR_TURN_DIRECTION_LEFT);
            list.AddRange(foundItems);
            return list;
        }

        /// <summary>
        /// Find all Pin Types for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetPinTypesByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.PinTypeForCodingTypeQuery query = new HqlQueries.PinTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // Same bool-based conversion as the turn-direction lookup, labelled with the male and
            // female connection strings and likewise not merged.
            Item[] foundItems = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_MALE_CONNECTION_CASING, Strings.STR_FEMALE_CONNECTION_CASING);
            list.AddRange(foundItems);
            return list;

        }
        /// <summary>
        /// Find all CaseShapeType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetCaseFormByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same steps, with case shapes and CaseShapeType's cached full list.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.CaseShapeTypeForCodingTypeQuery query = new HqlQueries.CaseShapeTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all MaterialType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetMaterialTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same steps, with materials. MaterialType.ItemsAll fills MaterialType's own cache for
            // this plug type if it is still empty.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.MaterialTypeForCodingTypeQuery query = new HqlQueries.MaterialTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all PinAttachementType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetPinAttachementTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same steps, with pin attachment types and PinAttachementType's cached full list.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.PinAttachementTypeForCodingTypeQuery query = new HqlQueries.PinAttachementTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all MountType for the param CodingType
        /// </summary>
        /// <param name="codingType">the Casing.CodingType</param>
        public static List<Item> GetMountTypeByCodingType(CodingType codingType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Same steps, with mount types and MountType's cached full list.
            if (codingType.IdCodingType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;
            HqlQueries.MountTypeForCodingTypeQuery query = new HqlQueries.MountTypeForCodingTypeQuery();
            query.CodingType = codingType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        #endregion

    }
}

/*
 * Maps the material-type lookup table to an ActiveRecord entity and builds Item option lists that
 * relate materials to other casing attributes. It follows the same shape as the coding-type
 * mapping: a name lookup that can create missing rows and a per-manufacturer-plug-type cache of
 * all material items, filled by ItemsAll. Its lookups set a query's MaterialType and
 * ManufacturerPlugType and run it. Most of them pass the query result and the target attribute's
 * cached full list to Item.MergeLists; the pin-type lookup instead labels boolean results with
 * male and female strings. GetCodingTypeByMaterialType reads CodingType.ItemsAll, so it fills that
 * class's cache as a side effect.
 */
namespace Quadato.Core.DataBase.Mappings
{
    using System;
    using System.Collections;
    using Castle.ActiveRecord;
    using System.Collections.Generic;
    using NHibernate.Expression;
    using Hql.Api;
    using Api;

    /// <summary>
    /// Lazy = true makes NHibernate proxy this entity, so each mapped property is declared virtual.
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_material_type]", Lazy = true)]
    public class MaterialType : CopyableActiveRecord
    {
        /// <summary>
        /// All items store in memory. This dictionary's key is a MntPlgMfrPlgType.ID_MAN_PLG_TYP
        /// </summary>
        static IDictionary<int, List<Item>> s_allItems = new Dictionary<int, List<Item>>();
        #region Fields
        private int _idMaterialType;
        private LanguageString _materialTypeName;
        /// <summary>
        /// Initialised to an empty ArrayList so Casings is usable before the entity is loaded or
        /// saved.
        /// </summary>
        private IList _casings = new ArrayList();
        #endregion

        public MaterialType() {}
        /// <summary>
        /// Sets only the key, leaving the name null. NotNull = false on MaterialTypeName allows
        /// that state.
        /// </summary>
        public MaterialType(int id)
        {
            _idMaterialType = id;
        }
        #region Serializable stuff
        /// <summary>
        /// Deserialization constructor; its empty body leaves restoring state to the base
        /// constructor.
        /// </summary>
        public MaterialType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// The database assigns this native key on insert. Until then it is 0, which every lookup
        /// below treats as "return an empty list".
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_material_type")]
        public virtual int IdMaterialType
        {
            set { _idMaterialType = value; }
            get { return _idMaterialType; }
        }
        /// <summary>
        /// NotNull = false lets a material type exist without a linked name row.
        /// </summary>
        [BelongsTo("id_material_type_name", NotNull = false)]
        public virtual LanguageString MaterialTypeName
        {
            set { _materialTypeName = value; }
            get { return _materialTypeName; }
        }
        /// <summary>
        /// One-to-many from this material type to the Casing rows that reference it.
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
        /// Get all MaterialType in database
        /// </summary>
        /// <returns>MaterialType array with all datas</returns>
        public static MaterialType[] FindAll()
        {
            return (MaterialType[])ActiveRecordBase.FindAll(typeof(MaterialType));
        }

        /// <summary>
        /// Get MaterialType in the database with a primaryKey value
        /// </summary>
        /// <param name="id">Value id to search</param>
        /// <returns>MaterialType</returns>
        public static MaterialType Find(int id)
        {
            return (MaterialType)ActiveRecordBase.FindByPrimaryKey(typeof(MaterialType), id);
        }
        /// <summary>
        /// aValue is converted to LanguageString for a LIKE match on MaterialTypeName through
        /// FindOne. A miss returns null unless aCreateIfNotFound is set.
        /// </summary>
        public static MaterialType FindMaterialTypeName(string aValue, bool aCreateIfNotFound)
        {
            ICriterion[] cArgs = new ICriterion[] { new LikeExpression("MaterialTypeName", (LanguageString)aValue) };
            MaterialType oRet = FindOne(typeof(MaterialType), cArgs) as MaterialType;
            // When creating, the new row gets aValue as its name, and Create inserts it so the
            // database fills IdMaterialType before the object is returned.
            if (oRet == null && aCreateIfNotFound)
            {
                oRet = new MaterialType();
                oRet.MaterialTypeName = aValue;
                oRet.Create();
            }
            return oRet;
        }

        #endregion
        /// <summary>
        /// Find all MaterialType for the param ManufacturerPlugType
        /// </summary>
        /// <param name="manufacturerPlugType">the ManufacturerPlugType</param>
        public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
        {
            // Example: the first call for plug type id 3 runs MaterialTypeAllQuery and stores the
            // list under 3. Later calls return that same List instance, so changes made by any
            // caller persist in the cache. An id of 0 is cached like any other.
            List<Item> list = null;
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                list = s_allItems[manufacturerPlugType.IdManufacturerPlugType];

            if (list == null)
            {
                list = new List<Item>();
                HqlQueries.MaterialTypeAllQuery query = new HqlQueries.MaterialTypeAllQuery();
                query.ManufacturerPlugType = manufacturerPlugType;
                list.AddRange(Item.CreateItemsByIdName(query.Execute(), true));
                // Written only after AddRange completes. CodingType.GetMaterialTypeByCodingType
                // uses this list as its full set.
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = list;
            }

            return list;
        }
        /// <summary>
        /// Find all SizeType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetSizeTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            // Early exit on an unsaved or unselected id on either side. A null argument throws
            // NullReferenceException at this check.
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.SizeTypeForMaterialTypeQuery query = new HqlQueries.SizeTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            // Query rows become Items through CreateItemsByIdName and are copied into the list to
            // be returned.
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // MergeLists gets SizeType's cached full list first and the result list second, so the
            // returned list reflects whatever MergeLists does to its second argument.
            Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), list);
            return list;

        }
        /// <summary>
        /// Find all CodingType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetCodingTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.CodingTypeForMaterialTypeQuery query = new HqlQueries.CodingTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // The full list comes from CodingType.ItemsAll, which runs CodingTypeAllQuery and
            // caches it under this plug type id if that class has not cached it yet.
            Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all NumberOfPolesType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetNumberOfPolesTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.NumberOfPolesForMaterialTypeQuery query = new HqlQueries.NumberOfPolesForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // Same steps, with pole counts and PoleCountType.ItemsPoleCountTypeAll as the full
            // list.
            Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all CaseType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetCaseTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.CaseTypeForMaterialTypeQuery query = new HqlQueries.CaseTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // Same steps, with case types and CaseType's cached full list.
            Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all PinType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetPinTypesByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.PinTypeForMaterialTypeQuery query = new HqlQueries.PinTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            // Boolean query results become Items labelled with the male and female connection
            // strings. No full list is merged, so only values found for this material appear.
            Item[] foundItems = Item.CreateItemsFromBool(query.Execute(), true, Resources.Strings.STR_MALE_CONNECTION_CASING, Resources.Strings.STR_FEMALE_CONNECTION_CASING);
            list.AddRange(foundItems);
            return list;
        }
        /// <summary>
        /// Find all CaseShapeType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetCaseFormByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.CaseShapeTypeForMaterialTypeQuery query = new HqlQueries.CaseShapeTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // Same steps, with case shapes and CaseShapeType's cached full list.
            Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all PinAttachementType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetPinAttachementTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.PinAttachementTypeForMaterialTypeQuery query = new HqlQueries.PinAttachementTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // Same steps, with pin attachment types and PinAttachementType's cached full list.
            Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all MountType for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetMountTypeByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> list = new List<Item>();
            if (materialType.IdMaterialType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0) return list;

            HqlQueries.MountTypeForMaterialTypeQuery query = new HqlQueries.MountTypeForMaterialTypeQuery();
            query.ManufacturerPlugType = manufacturerPlugType;
            query.MaterialType = materialType;
            Item[] foundItems = Item.CreateItemsByIdName(query.Execute(), true);
            list.AddRange(foundItems);
            // Same steps, with mount types and MountType's cached full list.
            Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), list);
            return list;
        }
        /// <summary>
        /// Find all TurnDirectionRight for the param MaterialType
        /// </summary>
        /// <param name="materialType">the MaterialType</param>
        public static List<Item> GetTurnDirectionRightByMaterialType(MaterialType materialType, ManufacturerPlugType manufacturerPlugType)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

    }
}

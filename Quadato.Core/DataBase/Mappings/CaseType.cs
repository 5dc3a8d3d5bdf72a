/*
 * Maps the housing types of casings to st_case_type and offers two lookups. One searches a type by
 * its name and can insert a missing one. The other lists a plug family's case types as items,
 * queried once per family and then served from a static dictionary keyed by the family's id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using NHibernate.Expression;
using Quadato.Core.Api;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Housing type of a casing, mapped to st_case_type; the name is a LanguageString reference.
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_case_type]", Lazy = true)]
    public class CaseType : CopyableActiveRecord
    {
        private int _idCaseType;
        private LanguageString _caseTypeName;

        public CaseType() { }

        public CaseType(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [PrimaryKey(PrimaryKeyType.Native, "id_case_type")]
        public virtual int IdCaseType
        {
            get { return _idCaseType; }
            set { _idCaseType = value; }
        }

        [BelongsTo("id_case_type_name", NotNull = false)]
        public virtual LanguageString CaseTypeName
        {
            get { return _caseTypeName; }
            set { _caseTypeName = value; }
        }

        /// <summary>
        /// Looks a case type up by its name and, when asked, creates one if none matches.
        /// </summary>
        public static CaseType FindCaseTypeName(string aValue, bool aCreateIfNotFound)
        {
            // The string is turned into a LanguageString for the match, and FindOne gives null
            // when no row matches, which leads into the create branch below.
            ICriterion[] criterion = new ICriterion[] { new LikeExpression("CaseTypeName", (LanguageString)aValue) };
            CaseType result = ActiveRecordBase.FindOne(typeof(CaseType), criterion) as CaseType;
            // Without the create flag a missing name returns null; with it, a new row named aValue
            // is inserted through Create and returned.
            if (result == null && aCreateIfNotFound)
            {
                result = new CaseType();
                result.CaseTypeName = aValue;
                result.Create();
            }
            return result;
        }

        /// <summary>
        /// Per plug-family cache keyed by IdManufacturerPlugType, filled once like the other types'.
        /// </summary>
        static IDictionary<int, List<Item>> s_allItems = new Dictionary<int, List<Item>>();

        public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = null;
            // The query runs only when the family's id has no entry yet. Later calls return the
            // same cached list object, so a caller that changes the list changes what later calls
            // get.
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                items = s_allItems[manufacturerPlugType.IdManufacturerPlugType];
            if (items == null)
            {
                items = new List<Item>();
                HqlQueries.CaseTypeAllQuery query = new HqlQueries.CaseTypeAllQuery();
                // Only the family's key is bound, so a ManufacturerPlugType built with just its id
                // reaches the same query and the same cache entry.
                query.ManufacturerPlugType = manufacturerPlugType;
                items.AddRange(Item.CreateItemsByIdName(query.Execute(), true));
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = items;
            }
            return items;
        }
    }
}

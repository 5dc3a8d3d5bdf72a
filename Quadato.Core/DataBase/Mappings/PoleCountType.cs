/*
 * Maps a pole count type row of [st_pole_count_type], a named entry linked to its connection
 * blocks. Besides the usual finders, it can look a name up and create the row when it is missing.
 * It also builds item lists per manufacturer plug type from an HQL query and caches each list in a
 * static dictionary keyed by plug type id.
 */
using System;
using Castle.ActiveRecord;
using Quadato.Core;
using Quadato.Core.Api;
using System.Collections;
using NHibernate.Expression;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Ilość biegunów w upcan'ie (B,C,...)
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_pole_count_type]", Lazy = true)]
    public class PoleCountType : CopyableActiveRecord<PoleCountType>
    {
        private int _idPoleCountType;

        private string _poleCounts;

        private IList _connectionBlocks = new ArrayList();

        public PoleCountType() { }

        public PoleCountType(int id)
        {
            _idPoleCountType = id;
        }

        public PoleCountType(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        [PrimaryKey(PrimaryKeyType.Native, Column = "id_pole_count_type")]
		public virtual int IdPoleCountType
		{
			get { return _idPoleCountType; }
			set { _idPoleCountType = value; }
		}

        [Property("pole_count_type_name", NotNull = false, Length = 50)]
        public virtual string PoleCountTypeName
        {
            get { return _poleCounts; }
            set { _poleCounts = value; }
        }

        [HasMany(typeof(ConnectionBlock))]
        public virtual IList ConnectionBlocks
        {
            get { return _connectionBlocks; }
            set { _connectionBlocks = value; }
        }

        public static PoleCountType[] FindAll()
        {
            return (PoleCountType[])ActiveRecordBase.FindAll(typeof(PoleCountType));
        }

        public static PoleCountType Find(int id)
        {
            return (PoleCountType)ActiveRecordBase
                .FindByPrimaryKey(typeof(PoleCountType), id);
        }

        public static PoleCountType FindPoleCountTypeName(string aValue, bool aCreateIfNotFound)
        {
            // The value is used as given, so without wildcard characters this matches the name
            // exactly.
            ICriterion[] sc = new ICriterion[] { 
                new LikeExpression("PoleCountTypeName", aValue)
            };
            // FindOne gives null when nothing matches; the new row is saved at once, so the caller
            // gets a stored record with its generated key.
            PoleCountType result = ActiveRecordBase.FindOne(typeof(PoleCountType), sc) as PoleCountType;
            if (result == null && aCreateIfNotFound)
            {
                result = new PoleCountType();
                result.PoleCountTypeName = aValue;
                result.Save();
            }
            return result;
        }

        /// <summary>
        /// Shared by all callers and never cleared here, so pole count types added after a plug
        /// type's first lookup do not show up in its cached list.
        /// </summary>
        static IDictionary<int, List<Item>> s_allPoleCountTypeItems = new Dictionary<int, List<Item>>();

        public static List<Item> ItemsPoleCountTypeAll(ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> result = null;
            // A null plug type throws here, at the first property access.
            if (s_allPoleCountTypeItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                result = s_allPoleCountTypeItems[manufacturerPlugType.IdManufacturerPlugType];
            // An empty query result still gives a non-null list, so it is cached too and the query
            // is not run again for that id.
            if (result == null)
            {
                result = new List<Item>();
                HqlQueries.PoleCountTypeAllQuery query
                    = new HqlQueries.PoleCountTypeAllQuery();
                query.ManufacturerPlugType = manufacturerPlugType;
                result.AddRange(Item.CreateItemsFromInt(query.Execute(), true));
                s_allPoleCountTypeItems[manufacturerPlugType.IdManufacturerPlugType] = result;
            }
            // Returns the cached list itself, so a caller that changes it changes what every later
            // call gets for that id.
            return result;
        }
    }
}

/*
 * Maps a hole size type row through Castle ActiveRecord: an integer min/max range plus the casings
 * that reference it. The static finders wrap the ActiveRecord base lookups. FindSizeTypeValue
 * looks up a row by exact min and max and can insert one when none exists. The table is mapped
 * lazily, so its properties are virtual to let NHibernate proxy them.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Quadato.Core.DataBase.Mappings;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Expression;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Mapping class for table <see type="HoleSizeType" />.
    /// </summary>
    [Serializable]
    [Castle.ActiveRecord.ActiveRecord("[st_whole_size_type]", Lazy = true)]
    public class HoleSizeType : CopyableActiveRecord
    {
        public HoleSizeType()
        {
        }

        /// <summary>
        /// Deserialization constructor that hands the data to the CopyableActiveRecord base.
        /// </summary>
        public HoleSizeType(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        
        /// <summary>
        /// Native key generation lets the database assign the id when a row is created.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native,"id_whole_size_type")]
        public virtual int IdHoleSizeType
        {
            get
            {
                return _idHoleSizeType;
            }
            set
            {
                _idHoleSizeType = value;
            }
        }

        [Property("whole_size_type_value_min", NotNull = true)]
        public virtual int HoleSizeTypeValueMin
        {
            get
            {
                return _holeSizeTypeValueMin;
            }
            set
            {
                _holeSizeTypeValueMin = value;
            }
        }

        [Property("whole_size_type_value_max", NotNull = true)]
        public virtual int HoleSizeTypeValueMax
        {
            get
            {
                return _holeSizeTypeValueMax;
            }
            set
            {
                _holeSizeTypeValueMax = value;
            }
        }


        /// <summary>
        /// The casings that point to this size type; this starts as an empty ArrayList until it is
        /// loaded or set.
        /// </summary>
        [HasMany(typeof(Casing))]
        public virtual IList Casings
        {
            get
            {
                return _casings;
            }
            set
            {
                _casings = value;
            }
        }


        /// <summary>
        /// Finds all HoleSizeType(s)
        /// </summary>
        public static HoleSizeType[] FindAll()
        {
            // The base FindAll returns a general Array, which is cast here to the typed array.
            return (HoleSizeType[])HoleSizeType.FindAll(typeof(HoleSizeType));
        }

        /// <summary>
        /// Retrieves a HoleSizeType by its primary key.
        /// </summary>
        /// <param name="id">The primary key.</param>
        /// <returns>The matching HoleSizeType if it exists.</returns>
        public static HoleSizeType Find(int id)
        {
            return (HoleSizeType)FindByPrimaryKey(typeof(HoleSizeType), id);
        }

        /// <summary>
        /// Find a specific HoleSize Type by the value.
        /// </summary>
        /// <param name="aValue">the value which has to found.</param>
        public static HoleSizeType FindSizeTypeValue__(int aValue)
        {
            return FindOne(typeof(HoleSizeType),
                new LikeExpression("HoleSizeTypeValue", aValue)) as HoleSizeType;
        }

        public static HoleSizeType FindSizeTypeValue(int min, int max, bool aCreateIfNotFound)
        {
            // Both bounds must match exactly; a range that only overlaps is not found. For
            // example, asking for 10..20 when only 10..25 exists finds nothing, so this returns
            // null, or creates a new 10..20 row if aCreateIfNotFound is true.
            object obj = FindOne(typeof(HoleSizeType),
                Expression.Eq("HoleSizeTypeValueMin", min),
                Expression.Eq("HoleSizeTypeValueMax", max));

            HoleSizeType holeSize = obj as HoleSizeType;

            if (holeSize == null && aCreateIfNotFound)
            {
                holeSize = new HoleSizeType();
                // The fields are set directly, bypassing the virtual setters, before Create
                // inserts the row and the database assigns its native id.
                holeSize._holeSizeTypeValueMin = min;
                holeSize._holeSizeTypeValueMax = max;
                holeSize.Create();
            }
            // Returns null only when nothing matched and creation was not requested.
            return holeSize;
        }

        #region
        private int _idHoleSizeType;
        private int _holeSizeTypeValueMin;
        private int _holeSizeTypeValueMax;
        private IList _casings = new ArrayList();
        #endregion
    }
}

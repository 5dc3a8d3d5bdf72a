/*
 * Maps a pole type row of [st_pole_type], a pair of minimum and maximum pin thickness values tied
 * to connection blocks through [sx_connection_block_pole_type]. The finders load all rows, one row
 * by key, the first row with an exact thickness pair, or the pole types that a connection block's
 * query returns.
 */
using System;
using Castle.ActiveRecord;
using Quadato.Core;
using Castle.ActiveRecord.Framework;
using System.Collections;
using NHibernate.Expression;
using Quadato.Core.DataBase.Mappings;
using System.Runtime.Serialization;
using Quadato.Hql.Api;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Bieguny
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_pole_type]", Lazy = true)]
    public class PoleType: CopyableActiveRecord<PoleType>
    {
        private int _idPoleType;
        private double _minPinThickness;
        private double _maxPinThickness;
        private IList _connectionBlocks = new ArrayList();

        public PoleType() { }

        public PoleType(SerializationInfo info, StreamingContext context)
            :base(info, context)
        { }

        [PrimaryKey(PrimaryKeyType.Native, Column = "id_pole_type")]
		public virtual int IdPoleType
		{
			get { return _idPoleType; }
			set { _idPoleType = value; }
		}

        [Property("min_pin_thickness", NotNull = true)]
        public virtual double MinPinThickness
        {
            get { return _minPinThickness; }
            set { _minPinThickness = value; }
        }

        [Property("max_pin_thickness", NotNull = true)]
        public virtual double MaxPinThickness
        {
            get { return _maxPinThickness; }
            set { _maxPinThickness = value; }
        }

        /// <summary>
        /// Inverse is false, so this side writes the link table, and changes to this list are saved
        /// with the pole type.
        /// </summary>
        [HasAndBelongsToMany(typeof(ConnectionBlock),
            Table = "[sx_connection_block_pole_type]", ColumnKey = "id_pole_type",
            ColumnRef = "id_connection_block", Inverse = false)]
        public virtual IList ConnectionBlocks
        {
            get { return _connectionBlocks; }
            set { _connectionBlocks = value; }
        }

        public static PoleType[] FindAll()
        {
            return (PoleType[])ActiveRecordBase.FindAll(typeof(PoleType));
        }

        public static PoleType Find(int id)
        {
            return (PoleType)ActiveRecordBase
                .FindByPrimaryKey(typeof(PoleType), id);
        }

        public static PoleType FindMaxMininThickness(double aValueMin, double aValueMax)
        {
            // Loads every pole type and compares in memory, and the doubles must be exactly equal:
            // 0.5 does not match a stored 0.5000001. The first match in FindAll order is returned,
            // and null means no match.
            var types = FindAll();
            foreach (var type in types)
            {
                if (type.MaxPinThickness == aValueMax && type.MinPinThickness == aValueMin)
                {
                    return type;
                }
            }
            return null;
        }

        public static PoleType[] FindMaxThickness(int idConnectionBlock)
        {
            HqlQueries.GetMaxConnectionBlockThickness query = new HqlQueries.GetMaxConnectionBlockThickness();
            query.IdConnectionBlock = idConnectionBlock;
            PoleType[] types = query.Execute();
            
            // A null result and an empty result both become null, so callers check for null rather
            // than for length.
            if (types == null || types.Length == 0)
                return null;
            return types;
        }
    }
}

using System;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    /// <summary>
    /// Joined subclass of PlugArticleInfo keyed by id_cable_info.
    /// </summary>
    [Serializable]
    [ActiveRecord("[ordering.ud_cable_info]", Lazy = true)]
    public class CableInfo : PlugArticleInfo
    {
        private int _idCableInfo;
        private CableMarkingArticleInfo _cableMarking1;
        private CableMarkingArticleInfo _cableMarking2;
        private bool _isShielded;

        #region constructors

        public CableInfo()
        {
        }

        /// <summary>
        /// Sets only the joined key field; the base part is built by its parameterless constructor.
        /// </summary>
        public CableInfo(int id)
            : this()
        {
            _idCableInfo = id;
        }

        public CableInfo(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
  
        #region properties

        [JoinedKey("id_cable_info")]
        public virtual int IdCableInfo
        {
            get { return _idCableInfo; }
            set { _idCableInfo = value; }
        }


        [BelongsTo("id_cable_marking_article_info_1", NotNull = false)]
        public virtual CableMarkingArticleInfo CableMarking1
        {
            get { return _cableMarking1; }
            set { _cableMarking1 = value; }
        }


        [BelongsTo("id_cable_marking_article_info_2", NotNull = false)]
        public virtual CableMarkingArticleInfo CableMarking2
        {
            get { return _cableMarking2; }
            set { _cableMarking2 = value; }
        }


        /// <summary>
        /// Is the cable shielded
        /// </summary>
        [Property("is_shielded", NotNull = false)]
        public virtual bool IsShielded
        {
            get { return _isShielded; }
            set { _isShielded = value; }
        }


        /// <summary>
        /// Obsolete property. Use CableLength. Cable length ususaly calculates in size units
        /// 2.5 m 
        /// </summary>
        [Obsolete("For CableInfo use CableLength instead of UnitCount")]
        public virtual new int UnitCount
        {
            get { return base.UnitCount; }
            set { base.UnitCount = value; }
        }


        /// <summary>
        /// Cable length in units (usualy m)
        /// </summary>
        public virtual double CableLength
        {
            // Both UnitCount and CableLength read and write the same base.UnitCount value. If
            // CABLE_LENGTH were 10, 25 units would read as 2.5.
            get { return (double)base.UnitCount / RatioConstants.CABLE_LENGTH; }
            // The int cast truncates toward zero. With a ratio of 10, setting 2.57 stores 25,
            // which reads back as 2.5. The product is rounded to six places first, so 1.005
            // stores 1005 rather than the 1004 of a binary product just below it.
            set { base.UnitCount = (int)Math.Round(value * RatioConstants.CABLE_LENGTH, 6); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Find all cable infos
        /// </summary>
        /// <returns>array of cable infos</returns>
        public static CableInfo[] FindAll()
        {
            return (CableInfo[])ActiveRecordBase.FindAll(
                typeof(CableInfo));
        }

        /// <summary>
        /// find by primary key
        /// </summary>
        /// <param name="id"></param>
        public static CableInfo Find(int id)
        {
            // ActiveRecord throws when no row has this key.
            return (CableInfo)ActiveRecordBase.FindByPrimaryKey(
                typeof(CableInfo), id);
        }

        #endregion
    }
}

using System;
using Castle.ActiveRecord;
using NHibernate.Expression;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Type of wire attachement
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_wire_attachement_type]", Lazy = true)]
    public class WireAttachementType : CopyableActiveRecord
    {
        #region constructors

        /// <summary>
        /// NHibernate needs a parameterless constructor to build instances from rows.
        /// </summary>
        public WireAttachementType()
        {
        }

        /// <summary>
        /// Forwards serialization data to the base constructor, matching the [Serializable]
        /// attribute.
        /// </summary>
        public WireAttachementType(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// Primary key
        /// </summary>
        private int _idWireAttachementType;

        #region properties

        /// <summary>
        /// Primary key
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_wire_attachement_type")]
        public virtual int IdWireAttachementType
        {
            get { return _idWireAttachementType; }
            set { _idWireAttachementType = value; }
        }

        private LanguageString _wireAttachementTypeName;

        /// <summary>
        /// Name of Wire attachement
        /// </summary>
        [BelongsTo("id_wire_attachement_type_name", NotNull = false)]
        public virtual LanguageString WireAttachementTypeName
        {
            get { return _wireAttachementTypeName; }
            set { _wireAttachementTypeName = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Find all wire attachement types
        /// </summary>
        public static WireAttachementType[] FindAll()
        {
            // The cast relies on ActiveRecord returning an array typed by the given type.
            return (WireAttachementType[])ActiveRecordBase.FindAll(
                typeof(WireAttachementType));
        }

        /// <summary>
        /// Find wire attachement type by Id
        /// </summary>
        public static WireAttachementType Find(int id)
        {
            // ActiveRecord throws when no row has this key, unlike FindByTypeName, which returns
            // null.
            return (WireAttachementType)ActiveRecordBase.FindByPrimaryKey(
                typeof(WireAttachementType), id);
        }


        /// <summary>
        /// Find by Type Name
        /// </summary>
        /// <param name="aValue">Type Name</param>
        /// <returns>WireAttachementType instance; null if not found</returns>
        public static WireAttachementType FindByTypeName(string aValue)
        {
            // The match is SQL LIKE, so wildcards in aValue take effect. Nothing is added around
            // the value, so without wildcards the whole name must match.
            ICriterion[] criterions = new ICriterion[]
                {
                    new LikeExpression("WireAttachementTypeName", (LanguageString)aValue)
                };
            // FindOne returns null on no match and throws if more than one row matches.
            return ActiveRecordBase.FindOne(typeof(WireAttachementType), criterions) as WireAttachementType;
        }

        #endregion
    }
}

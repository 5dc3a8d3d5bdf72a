/*
 * Maps rows of the st_pin_shape_type table to objects with a native primary key and an optional
 * LanguageString name, and offers static lookups for all rows, by key, or by name.
 */
namespace Quadato.Core.DataBase.Mappings
{
    using System;
    using System.Runtime.Serialization;
    using Castle.ActiveRecord;
    using NHibernate.Expression;
    using Quadato.Core;

    /// <summary>
    /// Lazy loading lets NHibernate hand out proxies, so every mapped property is virtual.
    /// </summary>
    [ActiveRecord("[st_pin_shape_type]", Lazy = true)]
    [Serializable]
    public class PinShapeType : CopyableActiveRecord
    {
        private int _idPinShapeType;
        private LanguageString _pinShapeTypeName;
        public PinShapeType() { }

        public PinShapeType(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [PrimaryKey(PrimaryKeyType.Native, "id_pin_shape_type")]
        public virtual int IdPinShapeType
        {
            get { return this._idPinShapeType; }
            set { this._idPinShapeType = value; }
        }

        /// <summary>
        /// NotNull = false allows a row with no name reference, so this can return null.
        /// </summary>
        [BelongsTo("id_pin_shape_type_name", NotNull = false)]
        public virtual LanguageString PinShapeTypeName
        {
            get { return this._pinShapeTypeName; }
            set { this._pinShapeTypeName = value; }
        }

        public static PinShapeType[] FindAll()
        {
            return (PinShapeType[])PinShapeType.FindAll(typeof(PinShapeType));
        }

        public static PinShapeType Find(int id)
        {
            return (PinShapeType)PinShapeType.FindByPrimaryKey(typeof(PinShapeType), id);
        }

        public static PinShapeType FindByShapeName(string aValue)
        {
            // The string is cast to LanguageString and matched with LIKE against the mapped name
            // property, not a column name.
            ICriterion[] criterion = new ICriterion[] { new LikeExpression("PinShapeTypeName", (LanguageString)aValue) };
            return PinShapeType.FindOne(typeof(PinShapeType), criterion) as PinShapeType;
        }
    }
}

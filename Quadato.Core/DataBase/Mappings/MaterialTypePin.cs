/*
 * Maps the st_material_type_pin table as a lazily loaded ActiveRecord entity keyed by
 * id_pin_shape_type, with an optional LanguageString name reference. Static finders return every
 * row, one row by native primary key, or the row whose name matches a given string.
 */
using Castle.ActiveRecord;
using NHibernate.Expression;
using QPin.Diagnostics;

namespace Quadato.Core.DataBase.Mappings
{
	/// <summary>
	/// Тип устройства: контакты
	/// </summary>
	[ActiveRecord("[st_material_type_pin]", Lazy=true)]
	[System.Serializable]
	public class MaterialTypePin : CopyableActiveRecord
	{
        /// <summary>
        /// The second constructor lets serialized instances be rebuilt through the base class.
        /// </summary>
        public MaterialTypePin() : base() { }
        public MaterialTypePin(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Backing fields for the virtual mapped properties that lazy proxies override.
        /// </summary>
        private int _idPinShapeType;
        private LanguageString _pinShapeTypeName;

        [PrimaryKey(PrimaryKeyType.Native, "id_pin_shape_type")]
        public virtual int IdPinShapeType
		{
			get { return _idPinShapeType; }
			set { _idPinShapeType = value; }
        }

        /// <summary>
        /// Gets or sets the PinShapeTypeName
        /// </summary>
        [BelongsTo("id_pin_shape_type_name", NotNull=false)]
        public virtual LanguageString PinShapeTypeName
        {
            get { return _pinShapeTypeName; }
            set { _pinShapeTypeName = value; }
        }

        public static MaterialTypePin[] FindAll()
        {
            return (MaterialTypePin[])MaterialTypePin.FindAll(typeof(MaterialTypePin));
        }

        public static MaterialTypePin Find(int id)
        {
            return (MaterialTypePin)MaterialTypePin.FindByPrimaryKey(typeof(MaterialTypePin), id);
        }

        public static MaterialTypePin FindByShapeName(string aValue)
        {
            // The string is cast to LanguageString so it can be compared against the association
            // property.
            ICriterion[] cond = {
		                     Expression.Like("PinShapeTypeName", (LanguageString)aValue)
		};
            // Returns null rather than throwing when nothing matches.
            return MaterialTypePin.FindOne(typeof(MaterialTypePin), cond) as MaterialTypePin;
        }
    }
}

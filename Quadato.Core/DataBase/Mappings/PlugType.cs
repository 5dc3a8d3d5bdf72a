/*
 * Maps a plug type row of [st_plug_type]. The name is held through a LanguageString, and the row
 * links to the manufacturers that offer this plug type and to the manufacturer-specific plug type
 * rows. Static finders load all rows, one row by key, or the rows matching a name, and Empty
 * supplies a shared blank instance.
 */
using System;
using Castle.ActiveRecord;
using System.Collections;
using NHibernate.Expression;
using System.Runtime.Serialization;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Typ wtyku (Sub-D, Centronics 36ze, ...)
    /// </summary>
    [Serializable]
    [ActiveRecord("[st_plug_type]", Lazy = true)]
    public class PlugType: CopyableActiveRecord<PlugType>
    {
        private int _idPlugType;

        private LanguageString _plugTypeName;

        private IList _manufacturers = new ArrayList();

        private IList _manufacturerPlugTypes = new ArrayList();

        public PlugType() { }

        /// <summary>
        /// Creates an unsaved instance that carries only the key; the name and lists keep their
        /// defaults.
        /// </summary>
        public PlugType(int id)
        {
            _idPlugType = id;
        }

        public PlugType(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }


        [PrimaryKey(PrimaryKeyType.Native, Column = "id_plug_type")]
		public virtual int IdPlugType
		{
			get { return _idPlugType; }
			set { _idPlugType = value; }
		}

        [BelongsTo("id_plug_type_name", NotNull = false)]
        public virtual LanguageString PlugTypeName
        {
            get { return _plugTypeName; }
            set { _plugTypeName = value; }
        }

        /// <summary>
        /// Inverse = true, so NHibernate does not write [sx_manufacturer_plug_type] from this side;
        /// links added only to this list are not saved.
        /// </summary>
        [HasAndBelongsToMany(typeof(Manufacturer),
            Table = "[sx_manufacturer_plug_type]", ColumnKey = "id_plug_type",
            ColumnRef = "id_manufacturer", Inverse = true)]
        public virtual IList Manufacturers
        {
            get { return _manufacturers; }
            set { _manufacturers = value; }
        }

        /// <summary>
        /// Has no Lazy setting, so this collection is filled when the plug type is loaded, unlike
        /// the lazy collections on Casing.
        /// </summary>
        [HasMany(typeof(ManufacturerPlugType))]
        public virtual IList ManufacturerPlugTypes
        {
            get { return _manufacturerPlugTypes; }
            set { _manufacturerPlugTypes = value; }
        }

        public static PlugType[] FindAll()
        {
            return (PlugType[])ActiveRecordBase.FindAll(typeof(PlugType));
        }

        public static PlugType Find(int id)
        {
            // There is no zero check here, unlike Casing.Find; the id goes straight to
            // FindByPrimaryKey.
            return (PlugType)ActiveRecordBase
                .FindByPrimaryKey(typeof(PlugType), id);
        }

        /// <summary>
        /// The name is matched through its LanguageString (found or stored by its exact default
        /// text), as the other types' name lookups do.
        /// </summary>
        public static PlugType[] FindElementsName(string aPlugTypeName)
        {
            ICriterion[] cs = new ICriterion[] {
                new LikeExpression("PlugTypeName", (LanguageString)aPlugTypeName)
            };
            return (PlugType[])ActiveRecordBase.FindAll(typeof(PlugType), cs);
        }


        /// <summary>
        /// One shared instance with no key, for every user alike; its properties stay unset.
        /// </summary>
        internal static readonly PlugType Empty = new PlugType();

    }
}

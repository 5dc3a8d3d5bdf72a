/*
 * Maps a manufacturer row to an ActiveRecord entity with a native key, a name, a many-to-many link
 * to plug types and a one-to-many list of manufacturer plug types. Static finders load by key,
 * load all rows, or match by name, and the Talsania property reuses the name lookup. Copies go
 * through CopyableActiveRecord, which pairs each underscore field with its property, so all four
 * fields here are copied.
 */
using System;
using Castle.ActiveRecord;
using System.Collections;
using NHibernate.Expression;
using System.Runtime.Serialization;
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Producent typu złącza
    /// </summary>
    [Serializable]
    [ActiveRecord("[sd_manufacturer]", Lazy = true)]
    public class Manufacturer : CopyableActiveRecord<Manufacturer>
    {
        private int _idManufacturer;

        private string _manufacturerName;

        /// <summary>
        /// Starts as an empty list so links can be added before the first save. After a copy, this
        /// field holds an ArrayList rebuilt element by element, and a stored null comes back as an
        /// empty list.
        /// </summary>
        private IList _plugTypes = new ArrayList();

        private IList _manufacturerPlugTypes = new ArrayList();

        public Manufacturer() { }

        /// <summary>
        /// Sets only the key, which gives a reference object for queries or links, not a loaded
        /// record.
        /// </summary>
        public Manufacturer(int id)
        {
            _idManufacturer = id;
        }

        /// <summary>
        /// The base constructor writes the stored values straight into the fields, so none of the
        /// setters below run during a copy.
        /// </summary>
        public Manufacturer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// This is the owning side of sx_manufacturer_plug_type. PlugType.Manufacturers is the
        /// inverse side of the same table.
        /// </summary>
        [HasAndBelongsToMany(typeof(PlugType),
            Table = "[sx_manufacturer_plug_type]", ColumnKey = "id_manufacturer",
            ColumnRef = "id_plug_type", Inverse = false)]
        public virtual IList PlugTypes
        {
            get { return _plugTypes; }
            set { _plugTypes = value; }
        }

        [HasMany(typeof(ManufacturerPlugType))]
        public virtual IList ManufacturerPlugTypes
        {
            get { return _manufacturerPlugTypes; }
            set { _manufacturerPlugTypes = value; }
        }

        [PrimaryKey(PrimaryKeyType.Native, Column = "id_manufacturer")]
        public virtual int IdManufacturer
        {
            get { return _idManufacturer; }
            set { _idManufacturer = value; }
        }

        [Property("manufacturer_name", NotNull = true, Length = 50)]
        public virtual string ManufacturerName
        {
            get { return _manufacturerName; }
            set { _manufacturerName = value; }
        }

        public static Manufacturer[] FindAll()
        {
            return (Manufacturer[])ActiveRecordBase.FindAll(typeof(Manufacturer));
        }

        public static Manufacturer Find(int id)
        {
            // Unlike Casing.Find, an id of 0 is not short-cut and still goes to the database.
            return (Manufacturer)ActiveRecordBase
                .FindByPrimaryKey(typeof(Manufacturer), id);
        }

        /// <summary>
        /// FindOne throws when more than one row matches. The name is used as a LIKE pattern, so
        /// any wildcards in it are applied.
        /// </summary>
        public static Manufacturer FindManufacturerName(string aValue)
        {
            ICriterion[] sc = new ICriterion[] { 
                new LikeExpression("ManufacturerName", aValue)
            };
            return ActiveRecordBase.FindOne(typeof(Manufacturer), sc) as Manufacturer;
        }

        public static Manufacturer TalsaniaManufacturer
        {
            get
            {
                // No result is cached, so each read of this property runs the name query again.
                return FindManufacturerName(PlugName.ManufacturerTalsania);
            }
        }
    }
}

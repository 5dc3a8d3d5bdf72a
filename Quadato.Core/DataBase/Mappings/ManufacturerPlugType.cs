using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// A plug type as one manufacturer makes it: the row of sx_manufacturer_plug_type that links
    /// both. Casings, connection blocks and pins belong to one.
    /// </summary>
    [Serializable]
    [ActiveRecord("[sx_manufacturer_plug_type]", Lazy = true)]
    public class ManufacturerPlugType : CopyableActiveRecord<ManufacturerPlugType>
    {
        private int _idManufacturerPlugType;
        private Manufacturer _manufacturer;
        private PlugType _plugType;

        public ManufacturerPlugType() { }

        /// <summary>
        /// Sets only the key, for a reference passed to a query.
        /// </summary>
        public ManufacturerPlugType(int id)
        {
            _idManufacturerPlugType = id;
        }

        public ManufacturerPlugType(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [PrimaryKey(PrimaryKeyType.Native, Column = "id_manufacturer_plug_type")]
        public virtual int IdManufacturerPlugType
        {
            get { return _idManufacturerPlugType; }
            set { _idManufacturerPlugType = value; }
        }

        [BelongsTo("id_manufacturer", NotNull = true)]
        public virtual Manufacturer Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        [BelongsTo("id_plug_type", NotNull = true)]
        public virtual PlugType PlugType
        {
            get { return _plugType; }
            set { _plugType = value; }
        }
    }
}

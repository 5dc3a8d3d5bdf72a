/*
 * Maps one row of the ordering cable wire info table through Castle ActiveRecord, holding a wire
 * number and a shield wire number tied to a required plug configuration. Lazy loading is enabled,
 * so the properties are virtual and can be overridden by NHibernate proxies.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Criterion;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace Quadato.Core.DataBase.Mappings.Ordering
{
    [ActiveRecord("[ordering.ud_cable_wire_info]", Lazy = true)]
    [Serializable]
    public class CableWireInfo : CopyableActiveRecord
    {
        private int _idCableWireInfo;
        private PlugConfiguration _plugConfiguration;
        private int _wireNumber;
        private int _shieldWireNumber;

        public CableWireInfo()
        {

        }
        /// <summary>
        /// Passes the serialized data to the base class constructor, where any restoring takes
        /// place.
        /// </summary>
        public CableWireInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <summary>
        /// With Native, the database generates the key when the row is inserted.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_cable_wire_info")]
        public virtual int IdCableWireInfo
        {
            get { return _idCableWireInfo; }
            set 
            { 
                _idCableWireInfo = value; 
            }
        }

        /// <summary>
        /// The foreign key column is not-null, so a plug configuration must be set before saving.
        /// </summary>
        [BelongsTo("id_plug_configuration", NotNull = true)]
        public virtual PlugConfiguration PlugConfiguration
        {
            get { return _plugConfiguration; }
            set { _plugConfiguration = value; }
        }

        [Property("shield_wire_number", NotNull = true)]
        public virtual int ShieldWireNumber
        {
            get { return _shieldWireNumber; }
            set { _shieldWireNumber = value; }
        }

        [Property("wire_number", NotNull = true)]
        public virtual int WireNumber
        {
            get { return _wireNumber; }
            set { _wireNumber = value; }
        }


    }
}

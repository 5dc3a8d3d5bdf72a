/*
 * Maps a pin, pole and wire assignment in the ordering schema as a joined subclass of
 * PlugArticleInfo, sharing its key through id_pin_pole_wire_assignment. Each row stores wire and
 * pole numbers, must belong to a PlugEnding, and has pole bridges; two static finders load rows by
 * type or by key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using NHibernate;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    [Serializable]
    [ActiveRecord("[ordering.ud_pin_pole_wire_assignment]", Lazy = true)]    
    public class PinPoleWireAssignemnt : PlugArticleInfo
    {
        private int _idPinPoleWireAssignemnt;
        private int _wireNumber;
        private int _poleNumber;
        private PlugEnding _plugEnding = null;
        private System.Collections.IList _poleBridges = new System.Collections.ArrayList();

        public PinPoleWireAssignemnt() { }

        /// <summary>
        /// Sets only the key, for example when referring to an existing row by id.
        /// </summary>
        public PinPoleWireAssignemnt(int id)
            : this()
        {
            _idPinPoleWireAssignemnt = id;
        }

        public PinPoleWireAssignemnt(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [JoinedKey("id_pin_pole_wire_assignment")]
        public virtual int IdPinPoleWireAssignemnt
        {
            get { return _idPinPoleWireAssignemnt; }
            set { _idPinPoleWireAssignemnt = value; }
        }

        [Property("wire_number", NotNull = false)]
        public virtual int WireNumber
        {
            get { return _wireNumber; }
            set { _wireNumber = value; }
        }
        [Property("pole_number", NotNull = false)]
        public virtual int PoleNumber
        {
            get { return _poleNumber; }
            set { _poleNumber = value; }
        }

        /// <summary>
        /// refer to plug ending (kind of ConnectionBlock => Female/male)
        /// </summary>
        [BelongsTo("id_plug_ending", NotNull = true, Cascade = CascadeEnum.SaveUpdate)]
        public virtual PlugEnding PlugEnding
        {
            get { return _plugEnding; }
            set { _plugEnding = value; }
        }

        /// <summary>
        /// Inverse = true makes the PoleBridge side own the link, so adding a bridge only to this
        /// list does not store the relation; the bridge itself must refer back to this row.
        /// </summary>
        [HasMany(typeof(PoleBridge), Cascade = ManyRelationCascadeEnum.SaveUpdate, Inverse = true)]
        public virtual System.Collections.IList PoleBridges
        {
            get { return _poleBridges; }
            set { _poleBridges = value; }
        }
                
        public static PinPoleWireAssignemnt[] FindAll()
        {
            return (PinPoleWireAssignemnt[])ActiveRecordBase.FindAll(typeof(PinPoleWireAssignemnt));
        }

        public static PinPoleWireAssignemnt Find(int id)
        {
            return (PinPoleWireAssignemnt)ActiveRecordBase.FindByPrimaryKey(typeof(PinPoleWireAssignemnt), id);
        }
    }
}

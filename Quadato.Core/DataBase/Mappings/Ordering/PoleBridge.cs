using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    /// <summary>
    /// A bridge from the pole of a pin pole wire assignment to another pole of the same ending.
    /// </summary>
    [Serializable]
    [ActiveRecord("[ordering.ud_pole_bridge]", Lazy = true)]
    public class PoleBridge : CopyableActiveRecord
    {
        private int _idPoleBridge;
        private int _poleNumber;
        private PinPoleWireAssignemnt _pinPoleWireAssignemnt;

        public PoleBridge() { }

        public PoleBridge(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [PrimaryKey(PrimaryKeyType.Native, "id_pole_bridge")]
        public virtual int IdPoleBridge
        {
            get { return _idPoleBridge; }
            set { _idPoleBridge = value; }
        }

        /// <summary>
        /// The pole the bridge leads to.
        /// </summary>
        [Property("pole_number", NotNull = true)]
        public virtual int PoleNumber
        {
            get { return _poleNumber; }
            set { _poleNumber = value; }
        }

        [BelongsTo("id_pin_pole_wire_assignment", NotNull = true)]
        public virtual PinPoleWireAssignemnt PinPoleWireAssignemnt
        {
            get { return _pinPoleWireAssignemnt; }
            set { _pinPoleWireAssignemnt = value; }
        }
    }
}

using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    /// <summary>
    /// Joined subclass of PlugArticleInfo: a pin of a plug ending with its article, keyed by
    /// id_pin_wire_assignment.
    /// </summary>
    [Serializable]
    [ActiveRecord("[ordering.ud_pin_wire_assignment]", Lazy = true)]
    public class PinWireAssignemnt : PlugArticleInfo
    {
        private int _idPinWireAssignemnt;
        private int _pinType;
        private PlugEnding _plugEnding;

        public PinWireAssignemnt() { }

        public PinWireAssignemnt(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [JoinedKey("id_pin_wire_assignment")]
        public virtual int IdPinWireAssignemnt
        {
            get { return _idPinWireAssignemnt; }
            set { _idPinWireAssignemnt = value; }
        }

        /// <summary>
        /// 0 is a normal pin; a free end counts the pins of other types.
        /// </summary>
        [Property("pin_type", NotNull = false)]
        public virtual int PinType
        {
            get { return _pinType; }
            set { _pinType = value; }
        }

        [BelongsTo("id_plug_ending", NotNull = true)]
        public virtual PlugEnding PlugEnding
        {
            get { return _plugEnding; }
            set { _plugEnding = value; }
        }
    }
}

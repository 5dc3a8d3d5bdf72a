/*
 * Maps the sx_connection_block_pin table as a lazily loaded ActiveRecord entity that links one Pin
 * to one ConnectionBlock, each through a required foreign key column. Static finders wrap the
 * generic ActiveRecord base queries and cast their untyped results back to this type. They load
 * every row, one row by its native primary key, or the single link row for a given pin and block
 * pair.
 */
using Castle.ActiveRecord;
using NHibernate.Expression;
using QPin.Diagnostics;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Represents ConnectionBlockPin class
    /// </summary>
    [ActiveRecord("[sx_connection_block_pin]", Lazy=true)]
    [System.Serializable]
    public class ConnectionBlockPin : CopyableActiveRecord
    {
        public ConnectionBlockPin() : base() { }
        /// <summary>
        /// Serialization constructor; it passes the state to the base class so instances marked
        /// Serializable can be rebuilt.
        /// </summary>
        public ConnectionBlockPin(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Backing fields for the mapped properties, which stay virtual so the lazy proxies can
        /// override them.
        /// </summary>
        private int _idConnectionBlockPin;
        private Pin _pin;
        private ConnectionBlock _connectionBlock;

        /// <summary>
        /// Gets or sets the IdConnectionBlockPin
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_connection_block_pin")]
        public virtual int IdConnectionBlockPin
        {
            get { return _idConnectionBlockPin; }
            set { _idConnectionBlockPin = value; }
        }

        /// <summary>
        /// NotNull means id_pin must be set before the row is saved; the same rule holds for
        /// id_connection_block below.
        /// </summary>
        [BelongsTo("id_pin", NotNull = true)]
        public virtual Pin Pin
        {
            get { return _pin; }
            set { _pin = value; }
        }

        [BelongsTo("id_connection_block", NotNull = true)]
        public virtual ConnectionBlock ConnectionBlock
        {
            get { return _connectionBlock; }
            set { _connectionBlock = value; }
        }

        public static ConnectionBlockPin[] FindAll()
        {
            // The base call returns an untyped Array, so the cast gives callers a typed array.
            return (ConnectionBlockPin[])ConnectionBlockPin.FindAll(typeof(ConnectionBlockPin));
        }

        public static ConnectionBlockPin Find(int id)
        {
            return (ConnectionBlockPin)ConnectionBlockPin.FindByPrimaryKey(typeof(ConnectionBlockPin), id);
        }

        public static ConnectionBlockPin FindPinConnectionBlock(Pin aPin, ConnectionBlock aBlock)
        {
            // Both criteria must hold (AND), and they name mapped properties, not columns.
            ICriterion[] cond = 
            {
                Expression.Eq("Pin", aPin),
                Expression.Eq("ConnectionBlock", aBlock)
            };

            // The as cast yields null instead of throwing when no link row matches.
            return ConnectionBlockPin.FindOne(typeof(ConnectionBlockPin), cond) as ConnectionBlockPin;
        }
    }
}

// Part of the Castle ActiveRecord stand-in: the NHibernate type of the records' text properties.
// SQL Server's nvarchar holds any UTF-16 text; PostgreSQL's text holds no NUL, which the add-in's
// hashed ids (bytes read as UTF-7 text) may contain: NUL is stored as U+FFFF and read back as NUL.
using System;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;

namespace Castle.ActiveRecord
{
    [Serializable]
    public class NulEscapingString : AbstractStringType
    {
        public NulEscapingString() : base(new StringSqlType())
        {
        }

        public override string Name
        {
            get { return "NulEscapingString"; }
        }

        public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            base.Set(cmd, ((string)value).Replace('\0', '\uFFFF'), index, session);
        }

        public override object Get(DbDataReader rs, int index, ISessionImplementor session)
        {
            return ((string)base.Get(rs, index, session)).Replace('\uFFFF', '\0');
        }
    }
}

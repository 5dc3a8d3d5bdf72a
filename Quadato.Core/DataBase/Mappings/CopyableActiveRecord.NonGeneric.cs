using System.Runtime.Serialization;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Non-generic form of CopyableActiveRecord&lt;T&gt; for the records that derive from it without
    /// naming their own type; copying works the same.
    /// </summary>
    public class CopyableActiveRecord : CopyableActiveRecord<CopyableActiveRecord>
    {
        public CopyableActiveRecord(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected CopyableActiveRecord()
        {
        }
    }
}

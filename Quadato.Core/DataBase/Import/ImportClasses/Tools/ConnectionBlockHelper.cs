using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    /// <summary>
    /// A stored connection block with the male flag that its casing links take.
    /// </summary>
    public class ConnectionBlockHelper
    {
        public ConnectionBlock _connectionBlock;
        public bool _isMale;

        public ConnectionBlockHelper(ConnectionBlock aConnectionBlock, bool aIsMale)
        {
            _connectionBlock = aConnectionBlock;
            _isMale = aIsMale;
        }
    }
}

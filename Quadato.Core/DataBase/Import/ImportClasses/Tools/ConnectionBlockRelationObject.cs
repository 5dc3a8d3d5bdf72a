/*
 * Plain data holder that groups a connection block, casing id, KontaktId and manufacturer plug
 * type, with no behavior.
 */
namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    using Quadato.Core.DataBase.Mappings;

    public class ConnectionBlockRelationObject
    {
        public ConnectionBlock ConnectionBlock;
        public int CasingId;
        public int KontaktId;
        public ManufacturerPlugType ManufacturerPlugType;
    }
}

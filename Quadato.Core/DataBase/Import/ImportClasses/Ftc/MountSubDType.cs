/*
 * Ways a sub-D connector can be mounted: screw, lock or one of the long screw variants.
 */
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ftc
{
    public enum MountSubDType
    {
        Screw,
        Lock,
        ScrewLongUS,
        ScrewLongM
    }
}

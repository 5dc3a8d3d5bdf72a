/*
 * Binds the Ftc manufacturer name to the Sub-D plug type name for ManufacturerBaseTypes.
 */
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ftc
{
    /// <summary>
    /// FCT's Sub-D plugs.
    /// </summary>
    public class FtcBaseTypes : ManufacturerBaseTypes
    {
        public FtcBaseTypes() : base(PlugName.ManufacturerFtc, PlugName.PlugNameDSub)
        {
        }
    }
}

/*
 * Binds Harting's manufacturer name to the rectangular plug type name for ManufacturerBaseTypes.
 */
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Harting
{
    /// <summary>
    /// Harting's rectangular plugs.
    /// </summary>
    public class HartingBaseTypes : ManufacturerBaseTypes
    {
        public HartingBaseTypes() : base(PlugName.ManufacturerHarting, PlugName.PlugNameRectangle)
        {
        }
    }
}

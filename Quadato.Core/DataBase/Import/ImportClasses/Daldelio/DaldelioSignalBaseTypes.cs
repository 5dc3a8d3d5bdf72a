/*
 * Names the base types of Daldelio's signal plug family by passing the maker and plug type names
 * to ManufacturerBaseTypes.
 */
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
    /// <summary>
    /// Daldelio's signal plugs.
    /// </summary>
    public class DaldelioSignalBaseTypes : ManufacturerBaseTypes
    {
        public DaldelioSignalBaseTypes() : base(PlugName.ManufacturerDaldelio, PlugName.PlugNameSignal)
        {
        }
    }
}

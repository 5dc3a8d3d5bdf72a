/*
 * Names the base types of Daldelio's power plug family; ImportPowerSecond resolves them in its
 * constructor.
 */
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
    /// <summary>
    /// Daldelio's power plugs.
    /// </summary>
    public class DaldelioPowerBaseTypes : ManufacturerBaseTypes
    {
        public DaldelioPowerBaseTypes() : base(PlugName.ManufacturerDaldelio, PlugName.PlugNamePower)
        {
        }
    }
}

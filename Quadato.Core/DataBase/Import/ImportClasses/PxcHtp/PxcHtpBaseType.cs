using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.PxcHtp
{
    /// <summary>
    /// The PxC.Htp plugs of Phoenix Contact, or of HTP when isHtp is true.
    /// </summary>
    public class PxcHtpBaseType : ManufacturerBaseTypes
    {
        public PxcHtpBaseType(bool isHtp)
            : base(isHtp ? PlugName.ManufacturerHtp : PlugName.ManufacturerPxc, PlugName.PlugNamePxcHtp)
        {
        }
    }
}

/*
 * Offers one shared instance of Ilme's rectangular base types, created on demand; the constructor
 * stays public, so other instances can still be made.
 */
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ilme
{
    /// <summary>
    /// Ilme's rectangular plugs.
    /// </summary>
    public class IlmeBaseType : ManufacturerBaseTypes
    {
        private static IlmeBaseType _instance;

        /// <summary>
        /// Creates the instance on first read and returns that same one afterwards. It does not
        /// call CreateBaseTypes, so the entity properties stay null until a caller does.
        /// </summary>
        public static IlmeBaseType Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new IlmeBaseType();
                return _instance;
            }
        }

        public IlmeBaseType() : base(PlugName.ManufacturerIlme, PlugName.PlugNameRectangle)
        {
        }
    }
}

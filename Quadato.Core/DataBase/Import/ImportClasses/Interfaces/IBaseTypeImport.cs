using System;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Interfaces
{
    /// <summary>
    /// BaseType for Imports an Testdata
    /// </summary>
    public interface IBaseTypeImport
    {
        /// <summary>
        /// Plug from quadato(Manufacturer)
        /// </summary>
         ManufacturerPlugType ManufacturerPlugType { get; }
        /// <summary>
        ///  Manufacturer from plug
        /// </summary>
         Manufacturer Manufacturer { get; }
        /// <summary>
        /// Name of the manufacturer
        /// </summary>
         string ManufacturerName { get; }
        /// <summary>
        /// Plug Type
        /// </summary>
         PlugType PlugType { get; }
        /// <summary>
        /// Create the basetypes for manufacturer
        /// </summary>
         void CreateBaseTypes();
    }
}

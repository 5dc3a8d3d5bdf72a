namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    using Quadato.Core.DataBase.Mappings;

    /// <summary>
    /// Carrier that ties a casing to a relation id and a plug family during import.
    /// </summary>
    public class CasingRelationObject
    {
        public Casing CasingElement;
        public int Relation;
        public ManufacturerPlugType ManufacturerPlugType;
    }
}

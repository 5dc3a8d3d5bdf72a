using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Tests
{
    /// <summary>Stores the catalogue rows that the tests' records refer to, under names of their own.</summary>
    internal static class Catalogue
    {
        private static int _count;

        public static string Unique(string name)
        {
            return name + " " + ++_count;
        }

        public static Manufacturer Manufacturer()
        {
            Manufacturer manufacturer = new Manufacturer { ManufacturerName = Unique("maker") };
            manufacturer.Create();
            return manufacturer;
        }

        public static ManufacturerPlugType PlugType()
        {
            PlugType plugType = new PlugType { PlugTypeName = Unique("plug") };
            plugType.Create();
            ManufacturerPlugType result = new ManufacturerPlugType { Manufacturer = Manufacturer(), PlugType = plugType };
            result.Create();
            return result;
        }

        public static Casing Casing(ManufacturerPlugType plugType)
        {
            Casing casing = new Casing
            {
                ArticleNumber = Unique("casing"), ManufacturerPlugType = plugType,
                SizeType = SizeType.FindSizeTypeName("16", true), MaterialType = MaterialType.FindMaterialTypeName("steel", true),
                CaseShapeType = CaseShapeType.FindCaseShapeTypeName("round", true)
            };
            casing.Create();
            return casing;
        }

        public static ConnectionBlock Block(ManufacturerPlugType plugType)
        {
            ConnectionBlock block = new ConnectionBlock { ArticleNumber = Unique("block"), ManufacturerPlugType = plugType };
            block.Create();
            return block;
        }
    }
}

using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.Price
{
    /// <summary>
    /// Where the prices sit on one sheet of a price workbook: the zero-based columns (see Column)
    /// of the article number, the material number, the descriptions and the price, the rows above
    /// the data, the sheet's label and the manufacturer of its articles.
    /// </summary>
    public class SheetColumnPriceInfo
    {
        /// <summary>
        /// The entry of a sheet without prices, which keeps the later entries at their sheets'
        /// positions.
        /// </summary>
        public static readonly SheetColumnPriceInfo SkeepSheet = new SheetColumnPriceInfo();

        public int ArtColumn { get; set; }
        public int MatColumn { get; set; }
        public int Desc1Column { get; set; }
        public int Desc2Column { get; set; }
        /// <summary>-1 when the sheet has no third description.</summary>
        public int Desc3Column { get; set; } = -1;
        public int PriceColumn { get; set; }
        public int RowOffset { get; set; }
        public string CDescryption { get; set; }
        public Manufacturer Manufacturer { get; set; }
        /// <summary>True when the prices are taken as they stand, unconverted.</summary>
        public bool DoNoConvert { get; set; }
    }
}

/*
 * Describes how prices are read from an Ilme workbook. The constructor first makes sure a
 * manufacturer named Ilme exists. It then builds one column layout per sheet: the first is the
 * shared SkeepSheet value, and each of the other four names the article, material, two description
 * and price columns plus a starting row offset. CanHandle picks workbooks by file name, and Tab
 * hands the layouts out.
 */
using System;
using System.Collections.Generic;
using QPin.Import.Normalize;
using Quadato.Core.DataBase.Mappings;
using QPin.Import.Plug;
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.Price
{
    public class IlmePriceImport : IPriceDataStructureProvider
    {
        private List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();

        public IlmePriceImport()
        {
            // Creating an importer can write to the database: when no manufacturer with this name
            // is found, one is created and saved, so the layouts below point at a stored record.
            Manufacturer manufacturer = Manufacturer.FindManufacturerName("Ilme");
            if (manufacturer == null)
            {
                manufacturer = new Manufacturer();
                manufacturer.ManufacturerName = "Ilme";
                manufacturer.Save();
            }

            // The first sheet gets no column layout of its own; the shared SkeepSheet value takes
            // its place in the list.
            var c1 = SheetColumnPriceInfo.SkeepSheet;
            var c2 = new SheetColumnPriceInfo
            {
                ArtColumn = Column.N,
                MatColumn = Column.O,
                Desc1Column = Column.P,
                Desc2Column = Column.Q,
                PriceColumn = Column.R,
                RowOffset = 4,
                CDescryption = "C2",
                Manufacturer = manufacturer,
                DoNoConvert = false,
            };

            var c3 = new SheetColumnPriceInfo
            {
                ArtColumn = Column.J,
                MatColumn = Column.K,
                Desc1Column = Column.L,
                Desc2Column = Column.M,
                PriceColumn = Column.N,
                RowOffset = 4,
                CDescryption = "C3",
                Manufacturer = manufacturer,
                DoNoConvert = false,
            };
            var c4 = new SheetColumnPriceInfo
            {
                ArtColumn = Column.K,
                MatColumn = Column.L,
                Desc1Column = Column.M,
                Desc2Column = Column.N,
                PriceColumn = Column.O,
                RowOffset = 4,
                CDescryption = "C4",
                Manufacturer = manufacturer,
                DoNoConvert = false,
            };
            // C2 to C4 start at row offset 4, but this layout starts at offset 3 and reads columns
            // C to G.
            var c5 = new SheetColumnPriceInfo
            {
                ArtColumn = Column.C,
                MatColumn = Column.D,
                Desc1Column = Column.E,
                Desc2Column = Column.F,
                PriceColumn = Column.G,
                RowOffset = 3,
                CDescryption = "C5",
                Manufacturer = manufacturer,
                DoNoConvert = false,
            };
            // The order in which layouts are added here is the order callers see through Tab.
            _tabs.Add(c1);
            _tabs.Add(c2);
            _tabs.Add(c3);
            _tabs.Add(c4);
            _tabs.Add(c5);
        }

        /// <summary>
        /// A null file name makes ToLower throw instead of returning false.
        /// </summary>
        public bool CanHandle(string aFileName)
        {
            // The file name is compared case-insensitively against its start, so "ILME an Quadato
            // 2.xls" is accepted. Passing a full path would not match.
            aFileName = aFileName.ToLower();
            if (aFileName.StartsWith("ilme an quadato"))
                return true;
            return false;
        }

        /// <summary>
        /// Hands out the internal list itself, so changes made by a caller change this importer's
        /// layouts.
        /// </summary>
        public List<SheetColumnPriceInfo> Tab
        {
            get { return _tabs; }
        }
    }
}

/*
 * Supplies the sheet layouts used to read Harting price workbooks. The constructor first makes
 * sure a Harting manufacturer record exists, creating and saving one if the name lookup finds
 * none. It then builds a skip entry and four column layouts that all point at that manufacturer,
 * and adds them to one list in a fixed order. Tab exposes that list, and CanHandle selects files
 * by a case-insensitive name prefix.
 */
using System;
using System.Collections.Generic;

namespace Quadato.Core.DataBase.Import.Price
{

    using Microsoft.Office.Interop.Excel;
    using Quadato.Core.DataBase.Mappings;

    class HartingPriceImport : IPriceDataStructureProvider
    {
        private List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();

        public HartingPriceImport()
        {
            // Creating the row when it is missing means every layout below gets a saved
            // manufacturer and never a null one.
            Manufacturer manufacturerHarting = Manufacturer.FindManufacturerName("Harting");
            if (manufacturerHarting == null)
            {
                manufacturerHarting = new Manufacturer();
                manufacturerHarting.ManufacturerName = "Harting";
                manufacturerHarting.Save();
            }

            // The shared skip entry is added first, so it always sits at index 0, ahead of the
            // four real layouts.
            SheetColumnPriceInfo skeepSheet = SheetColumnPriceInfo.SkeepSheet;

            SheetColumnPriceInfo firstTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.N,
                MatColumn = Column.O,
                Desc1Column = Column.P,
                Desc2Column = Column.Q,
                PriceColumn = Column.R,
                RowOffset = 4,
                CDescryption = "C2",
                Manufacturer = manufacturerHarting,
                DoNoConvert = false
            };

            SheetColumnPriceInfo secondTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.J,
                MatColumn = Column.K,
                Desc1Column = Column.L,
                Desc2Column = Column.M,
                PriceColumn = Column.N,
                RowOffset = 4,
                CDescryption = "C3",
                Manufacturer = manufacturerHarting,
                DoNoConvert = false
            };

            SheetColumnPriceInfo thirdTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.I,
                MatColumn = Column.J,
                Desc1Column = Column.K,
                Desc2Column = Column.L,
                PriceColumn = Column.M,
                RowOffset = 4,
                CDescryption = "C4",
                Manufacturer = manufacturerHarting,
                DoNoConvert = false
            };

            // This layout differs from the other three: price is in E, between material in D and
            // description in F, and data starts one row earlier (offset 3 instead of 4). It also
            // reuses "C3", the same CDescryption as the second layout.
            SheetColumnPriceInfo fourthTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.C,
                MatColumn = Column.D,
                Desc1Column = Column.F,
                Desc2Column = Column.G,
                PriceColumn = Column.E,
                RowOffset = 3,
                CDescryption = "C3",
                Manufacturer = manufacturerHarting,
                DoNoConvert = false
            };

            _tabs.Add(skeepSheet);
            _tabs.Add(firstTabInfo);
            _tabs.Add(secondTabInfo);
            _tabs.Add(thirdTabInfo);
            _tabs.Add(fourthTabInfo);
        }

        public bool CanHandle(string aFileName)
        {
            // Lower-casing makes the prefix test case-insensitive, so "Harting Standard.xlsx"
            // becomes "harting standard.xlsx" and matches. A null name throws here.
            aFileName = aFileName.ToLower();
            if (aFileName.StartsWith("harting stand"))
                return true;
            return false;
        }

        /// <summary>
        /// Returns the instance's own list rather than a copy, so a caller that edits it changes
        /// the layouts this object reports.
        /// </summary>
        public List<SheetColumnPriceInfo> Tab
        {
            get { return _tabs; }
        }
    }
}

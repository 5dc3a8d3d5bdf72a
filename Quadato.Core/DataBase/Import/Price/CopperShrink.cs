/*
 * Describes how to read one copper shrink price sheet layout. It claims files whose lower-cased
 * name starts with a fixed prefix and supplies a single column mapping tied to the WKK
 * manufacturer.
 */
using System;
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.Price
{
    class CopperShrink : IPriceDataStructureProvider
    {
        List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();

        public CopperShrink()
        {
            // Finds the manufacturer by name and saves a new one if it is absent, so constructing
            // this provider can write to the database.
            Manufacturer w = Manufacturer.FindManufacturerName("WKK");
            if (w == null)
            {
                w = new Manufacturer();
                w.ManufacturerName = "WKK";
                w.Save();
            }
            SheetColumnPriceInfo s ;
            s = new SheetColumnPriceInfo();
            s.ArtColumn = Column.E;
            s.MatColumn = Column.A;
            s.Desc1Column = Column.B;
            s.Desc2Column = Column.C;
            // Desc2 and Desc3 both read column C.
            s.Desc3Column = Column.C;
            s.PriceColumn = Column.F;
            s.RowOffset = 2;
            s.CDescryption = "C6";
            s.Manufacturer = w;
            s.DoNoConvert = false;
            _tabs.Add(s);
        }

        public bool CanHandle(string aFileName)
        {
            // Lower-casing makes the prefix check case-insensitive; a null file name throws here.
            aFileName = aFileName.ToLower();
            if (aFileName.StartsWith("schrumpfschlauch-kupferband")) return true;
            else return false;
        }

        public List<SheetColumnPriceInfo> Tab
        {
            get { return _tabs; }
        }
    }
}

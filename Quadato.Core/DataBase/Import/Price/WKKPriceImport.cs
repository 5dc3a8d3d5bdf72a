/*
 * Supplies the column layouts used to read WKK price sheets. The constructor finds or saves the
 * "WKK" manufacturer, then builds three SheetColumnPriceInfo layouts, which Tab returns in that
 * order. CanHandle accepts a file only by the lowercase start of its name.
 */
using System;
using System.Collections.Generic;
using QPin.Import.Plug.Signal;
using QPin.Import.Excel;
using QPin.Common;
using Quadato.Core.DataBase.Mappings;
using Castle.ActiveRecord;
using Quadato.Core.DataBase.Import.ImportClasses;

namespace Quadato.Core.DataBase.Import.Price
{
    class WKKPriceImport : IPriceDataStructureProvider
    {
        

        #region Private Fields
        List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();
        #endregion

        #region Constructors
        public WKKPriceImport()
        {
            // Constructing an instance reads the manufacturer record and saves it when missing;
            // all three layouts then point at this same Manufacturer.
            Manufacturer manu = Manufacturer.FindManufacturerName("WKK");
            if (manu == null)
            {
                manu = new Manufacturer();
                manu.ManufacturerName = "WKK";
                manu.Save();
            }
            SheetColumnPriceInfo TabInfo;

            // The braces after each new are plain blocks, not object initializers, so the
            // assignments run as ordinary statements.
            TabInfo = new SheetColumnPriceInfo();
            {
                TabInfo.ArtColumn = Column.J;
                TabInfo.MatColumn = Column.L;
                TabInfo.Desc1Column = Column.B;
                TabInfo.Desc2Column = Column.C;
                TabInfo.Desc3Column = Column.I;
                TabInfo.PriceColumn = Column.M;
                TabInfo.RowOffset = 4;
                TabInfo.CDescryption = "C1";
                TabInfo.Manufacturer = manu;
                TabInfo.DoNoConvert = false;
            };
            SheetColumnPriceInfo TabInfo2;

            // The three layouts share description columns B and C, row offset 4 and "C1". They
            // differ only in the article, material, third description and price columns.
            TabInfo2 = new SheetColumnPriceInfo();
            {
                TabInfo2.ArtColumn = Column.I;
                TabInfo2.MatColumn = Column.J;
                TabInfo2.Desc1Column = Column.B;
                TabInfo2.Desc2Column = Column.C;
                TabInfo2.Desc3Column = Column.H;
                TabInfo2.PriceColumn = Column.K;
                TabInfo2.RowOffset = 4;
                TabInfo2.CDescryption = "C1";
                TabInfo2.Manufacturer = manu;
                TabInfo2.DoNoConvert = false;
            };
            SheetColumnPriceInfo TabInfo3;

            TabInfo3 = new SheetColumnPriceInfo();
            {
                TabInfo3.ArtColumn = Column.J;
                TabInfo3.MatColumn = Column.K;
                TabInfo3.Desc1Column = Column.B;
                TabInfo3.Desc2Column = Column.C;
                TabInfo3.Desc3Column = Column.I;
                TabInfo3.PriceColumn = Column.L;
                TabInfo3.RowOffset = 4;
                TabInfo3.CDescryption = "C1";
                TabInfo3.Manufacturer = manu;
                TabInfo3.DoNoConvert = false;
            };


            _tabs.Add(TabInfo);
            _tabs.Add(TabInfo2);
            _tabs.Add(TabInfo3);
        }
        #endregion

        #region Public Methods
        public bool CanHandle(string aFileName)
        {
            
            // The prefix must start the lowercased string, so "WKK mit Foto-Nr.komplett.xls"
            // matches but "Preise WKK mit Foto-Nr.komplett.xls" does not.
            aFileName = aFileName.ToLower();
            if (aFileName.StartsWith("wkk mit foto-nr.kompl"))
                return true;
            return false;
        }
        #endregion

        public List<SheetColumnPriceInfo> Tab
        {
            get { return _tabs; }
        }
    }
}

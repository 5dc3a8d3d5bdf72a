/*
 * Supplies the sheet layouts used to read price workbooks in one of two modes, chosen by the isHtp
 * flag. The constructor passes the flag to PxcHtpBaseType, runs its CreateBaseTypes, and then
 * takes its Manufacturer for two column layouts. CanHandle uses the same flag to pick which
 * file-name prefix it accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Quadato.Core.DataBase.Import.Price
{
    using Quadato.Core.DataBase.Mappings;
    using Quadato.Core.DataBase.Import.ImportClasses.PxcHtp;

    using Microsoft.Office.Interop.Excel;

    class PxcHtpPriceImport : IPriceDataStructureProvider
    {
        private readonly PxcHtpBaseType _baseType;
        private readonly bool _isHtp;
        private readonly List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();

        public PxcHtpPriceImport(bool isHtp)
        {
            _isHtp = isHtp;
            _baseType = new PxcHtpBaseType(isHtp);
            // Runs before Manufacturer is read, so the manufacturer used below is taken only after
            // the base types have been set up.
            _baseType.CreateBaseTypes();

            Manufacturer manufacturer = _baseType.Manufacturer;
            SheetColumnPriceInfo firstTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.AA,
                MatColumn = Column.AB,
                PriceColumn = Column.AE,
                Desc1Column = Column.AC,
                Desc2Column = Column.AD,
                RowOffset = 2,
                CDescryption = "C2",
                Manufacturer = manufacturer,
                DoNoConvert = false
            };

            // Has exactly the same values as the first layout, so both list positions map their
            // columns identically.
            SheetColumnPriceInfo secondTabInfo = new SheetColumnPriceInfo()
            {
                ArtColumn = Column.AA,
                MatColumn = Column.AB,
                PriceColumn = Column.AE,
                Desc1Column = Column.AC,
                Desc2Column = Column.AD,
                RowOffset = 2,
                CDescryption = "C2",
                Manufacturer = manufacturer,
                DoNoConvert = false
            };

            _tabs.Add(firstTabInfo);
            _tabs.Add(secondTabInfo);
        }

        public bool CanHandle(string aFileName)
        {
            if (_isHtp)
            {
                // Matches case-insensitively with the invariant culture. The trailing space is
                // part of the prefix, so "htp list.xlsx" matches but "HTPlist.xlsx" does not.
                return aFileName.StartsWith("HTP ", true, CultureInfo.InvariantCulture);
            }
            return aFileName.StartsWith("Phoenix Contact", true, CultureInfo.InvariantCulture);
        }

        public List<SheetColumnPriceInfo> Tab
        {
            get { return _tabs; }
        }
    }
}

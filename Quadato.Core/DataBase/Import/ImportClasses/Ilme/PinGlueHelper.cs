using QPin.Import.Plug.Rectangle.Model;
using QPin.Import.Plug.Rectangle;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ilme
{
    /// <summary>
    /// Pairs a pin read from the spreadsheet with its database pin.
    /// </summary>
    class PinGlueHelper
    {
        public ExcelPin _excel = null;
        public Quadato.Core.DataBase.Mappings.Pin _db = null;

        public PinGlueHelper(ExcelPin aExcelPin, DataBase.Mappings.Pin aDBPin)
        {
            this._excel = aExcelPin;
            this._db = aDBPin;
        }
    }
}

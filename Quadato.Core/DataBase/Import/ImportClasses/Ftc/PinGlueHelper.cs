using QPin.Import.Plug.SubD.Model;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ftc
{
    /// <summary>
    /// Pairs a Sub-D pin read from the workbook with its database pin.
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

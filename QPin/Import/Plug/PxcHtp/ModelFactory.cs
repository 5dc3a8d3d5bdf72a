using QPin.Import.Excel;
using QPin.Import.Plug.PxcHtp.Model;

namespace QPin.Import.Plug.PxcHtp
{
    /// <summary>
    /// Reads a Phoenix Contact or HTP plug workbook: sheets "Gehause" and "Einsatze".
    /// </summary>
    public static class ModelFactory
    {
        public static ExcelPlug CreateModel(string aFileName)
        {
            XLSReader reader = new XLSReader(aFileName);
            ExcelPlug plug = new ExcelPlug();
            plug._casing = reader.Read<ExcelCasing>("Gehause");
            plug._connectionBlocks = reader.Read<ExcelConnectionBlock>("Einsatze");
            return plug;
        }
    }
}

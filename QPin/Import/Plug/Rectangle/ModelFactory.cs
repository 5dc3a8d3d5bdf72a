using QPin.Import.Excel;
using QPin.Import.Plug.Rectangle.Model;

namespace QPin.Import.Plug.Rectangle
{
    /// <summary>
    /// Reads a rectangular plug workbook. Ilme's sheets are "Gehause", "Einsatze" and "Kontakte";
    /// Harting's are "Hauben", "Kontakteinsatz" and "Kontakt", with the same columns.
    /// </summary>
    public static class ModelFactory
    {
        public static readonly string[] MountTypeNames = { "Einbügel", "Doppelbügel" };
        public static readonly string[] MaterialTypeNames = { "Aluminium", "Kunststoff" };

        public static ExcelPlug CreateModel(string aFileName, bool aIsIlme)
        {
            XLSReader reader = new XLSReader(aFileName);
            ExcelPlug plug = new ExcelPlug();
            plug._casing = reader.Read<ExcelCasing>(aIsIlme ? "Gehause" : "Hauben");
            plug._connectionBlocks = reader.Read<ExcelConnectionBlock>(aIsIlme ? "Einsatze" : "Kontakteinsatz");
            plug._pins = reader.Read<ExcelPin>(aIsIlme ? "Kontakte" : "Kontakt");
            foreach (ExcelConnectionBlock block in plug._connectionBlocks)
                block._excelPinCollection = plug._pins.FindAll(pin => pin._refId == block._pinId0);
            return plug;
        }
    }
}

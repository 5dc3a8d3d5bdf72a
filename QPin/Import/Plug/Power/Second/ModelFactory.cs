using System.Collections.Generic;
using QPin.Import.Excel;
using QPin.Import.Plug.Power.Second.Model;

namespace QPin.Import.Plug.Power.Second
{
    /// <summary>
    /// Reads a power plug workbook of the second kind: sheets "Gehause", "Einsatze", "Pole" (by the
    /// insert's article number in "Block") and "Kontakte".
    /// </summary>
    public static class ModelFactory
    {
        public static ExcelPlug CreateModel(string aFileName)
        {
            XLSReader reader = new XLSReader(aFileName);
            ExcelPlug plug = new ExcelPlug();
            plug._casing = reader.Read<ExcelCasing>("Gehause");
            plug._connectionBlocks = reader.Read<ExcelConnectionBlock>("Einsatze");
            plug._pins = reader.Read<ExcelPin>("Kontakte");
            Dictionary<string, List<ExcelPoleType>> poles = reader.ReadGrouped<ExcelPoleType>("Pole", "Block");
            foreach (ExcelConnectionBlock block in plug._connectionBlocks)
                if (poles.ContainsKey(block._artNumber))
                    block._poleTypes = poles[block._artNumber];
            return plug;
        }
    }
}

using System.Collections.Generic;
using QPin.Import.Excel;
using QPin.Import.Plug.Signal.Model;

namespace QPin.Import.Plug.Signal
{
    /// <summary>
    /// Reads a signal plug workbook: sheets "Gehause", "Einsatze", "Pole" (by the insert's article
    /// number in "Block") and "Kontakte".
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

using System.Collections.Generic;
using QPin.Import.Excel;
using QPin.Import.Plug.Power.Separate.Casing.Model;

namespace QPin.Import.Plug.Power.Separate.Casing
{
    /// <summary>
    /// Reads a power plug workbook with separate casings: sheets "Gehause", "Einsatze", "Pole" (by
    /// the insert's article number in "Block"), "Kontakte", "Klemmen" and "Zubehor".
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
            plug._clamps = reader.Read<ExcelClamp>("Klemmen");
            plug._clamsAcc = reader.Read<ExcelClampAccessory>("Zubehor");
            Dictionary<string, List<ExcelPoleType>> poles = reader.ReadGrouped<ExcelPoleType>("Pole", "Block");
            foreach (ExcelConnectionBlock block in plug._connectionBlocks)
                if (poles.ContainsKey(block._artNumber))
                    block._poleTypes = poles[block._artNumber];
            return plug;
        }
    }
}

using System.Collections.Generic;
using QPin.Import.Excel;
using QPin.Import.Plug.SubD.Model;

namespace QPin.Import.Plug.SubD
{
    /// <summary>
    /// Reads a Sub-D plug workbook: sheets "Gehause", "Einsatze", "Pole" (the pole types of the
    /// insert named in its "Block" column by article number) and "Kontakte".
    /// </summary>
    public static class ModelFactory
    {
        public static readonly string[] MountTypeNames = { "Schraube", "Verriegelung", "Schraube lang UNC", "Schraube lang M3" };
        public static readonly string[] MaterialTypeNames = { "Metall", "Kunststoff", "Kunststoff metallisiert" };
        public static readonly string[] PinAttachmentTypeNames = { "Crimp", "Löt" };

        public static ExcelPlug CreateModel(string aFileName)
        {
            XLSReader reader = new XLSReader(aFileName);
            ExcelPlug plug = new ExcelPlug();
            plug._casing = reader.Read<ExcelCasing>("Gehause");
            plug._connectionBlocks = reader.Read<ExcelConnectionBlock>("Einsatze");
            plug._pins = reader.Read<ExcelPin>("Kontakte");
            Dictionary<string, List<PoleType>> poles = reader.ReadGrouped<PoleType>("Pole", "Block");
            foreach (ExcelConnectionBlock block in plug._connectionBlocks)
                if (poles.ContainsKey(block._artNumber))
                    block._poleTypes = poles[block._artNumber];
            return plug;
        }
    }
}

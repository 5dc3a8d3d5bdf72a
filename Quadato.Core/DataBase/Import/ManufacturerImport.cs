using System.IO;

namespace Quadato.Core.DataBase.Import
{
    /// <summary>
    /// Names the manufacturer of a catalogue workbook.
    /// </summary>
    public static class ManufacturerImport
    {
        /// <summary>
        /// The workbook's file name without folder and extension: "C:\data\Harting.xls" gives
        /// "Harting".
        /// </summary>
        public static string GetManufacturerFromFilePath(string aFilePath)
        {
            return Path.GetFileNameWithoutExtension(aFilePath);
        }
    }
}

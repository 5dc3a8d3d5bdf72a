using System;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Quadato.Core.Tests
{
    /// <summary>Writes the tests' workbooks (.xls or .xlsx by the file name) into a folder of their own.</summary>
    internal static class Workbooks
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "quickpin-import-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Each text without "|" starts a sheet of that name; the texts after it are its rows, cells
        /// split at "|". Cells that are numbers are written as numbers.
        /// </summary>
        public static string Write(string fileName, params string[] sheetsAndRows)
        {
            IWorkbook book = fileName.EndsWith(".xls") ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            ISheet sheet = null;
            foreach (string text in sheetsAndRows)
            {
                if (!text.Contains("|"))
                {
                    sheet = book.CreateSheet(text);
                    continue;
                }
                IRow row = sheet.CreateRow(sheet.PhysicalNumberOfRows);
                string[] cells = text.Split('|');
                for (int i = 0; i < cells.Length; i++)
                {
                    double number;
                    if (double.TryParse(cells[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        row.CreateCell(i).SetCellValue(number);
                    else
                        row.CreateCell(i).SetCellValue(cells[i]);
                }
            }
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, fileName);
            using (FileStream stream = File.Create(path))
                book.Write(stream);
            return path;
        }
    }
}

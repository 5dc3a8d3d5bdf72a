using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using NPOI.SS.UserModel;

namespace QPin.Import.Excel
{
    /// <summary>
    /// Reads the sheets of an .xls or .xlsx workbook. A sheet's first row names its columns; every
    /// later row with any text in it is a data row. All cells are read as text.
    /// </summary>
    public class XLSReader
    {
        private readonly IWorkbook _workbook;

        public XLSReader(string aFileName)
        {
            using (FileStream stream = new FileStream(aFileName, FileMode.Open, FileAccess.Read))
            {
                _workbook = WorkbookFactory.Create(stream);
            }
        }

        /// <summary>
        /// The sheet as a table of text columns named by its first row; a workbook without the
        /// sheet gives an empty table.
        /// </summary>
        public DataTable ReadSheet(string aSheetName)
        {
            DataTable table = new DataTable(aSheetName);
            ISheet sheet = _workbook.GetSheet(aSheetName);
            IRow header = sheet == null ? null : sheet.GetRow(sheet.FirstRowNum);
            if (header == null)
                return table;
            List<int> cells = new List<int>();
            for (int i = 0; i < header.LastCellNum; i++)
            {
                string name = CellText(header.GetCell(i));
                if (name.Length == 0 || table.Columns.Contains(name))
                    continue;
                table.Columns.Add(name, typeof(string));
                cells.Add(i);
            }
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                    continue;
                object[] values = new object[cells.Count];
                bool any = false;
                for (int c = 0; c < cells.Count; c++)
                {
                    values[c] = CellText(row.GetCell(cells[c]));
                    any |= ((string)values[c]).Length > 0;
                }
                if (any)
                    table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>
        /// One model per data row of the sheet: a column fills the field "_name" or the property
        /// "Name" of its header's name (case and spaces ignored); columns without one are left out.
        /// </summary>
        public List<T> Read<T>(string aSheetName) where T : new()
        {
            List<T> result = new List<T>();
            foreach (DataRow row in ReadSheet(aSheetName).Rows)
                result.Add(ToModel<T>(row));
            return result;
        }

        /// <summary>
        /// The models of the sheet's rows (as Read makes them) grouped by the text of the key column.
        /// </summary>
        public Dictionary<string, List<T>> ReadGrouped<T>(string aSheetName, string aKeyColumn) where T : new()
        {
            Dictionary<string, List<T>> result = new Dictionary<string, List<T>>();
            foreach (DataRow row in ReadSheet(aSheetName).Rows)
            {
                string key = (string)row[aKeyColumn];
                if (!result.ContainsKey(key))
                    result.Add(key, new List<T>());
                result[key].Add(ToModel<T>(row));
            }
            return result;
        }

        private static T ToModel<T>(DataRow aRow) where T : new()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
            T model = new T();
            foreach (DataColumn column in aRow.Table.Columns)
            {
                string name = column.ColumnName.Replace(" ", "");
                FieldInfo field = typeof(T).GetField("_" + name, flags);
                PropertyInfo property = field == null ? typeof(T).GetProperty(name, flags) : null;
                if (field != null)
                    field.SetValue(model, Convert((string)aRow[column], field.FieldType));
                else if (property != null)
                    property.SetValue(model, Convert((string)aRow[column], property.PropertyType), null);
            }
            return model;
        }

        private static object Convert(string aText, Type aType)
        {
            if (aType == typeof(int))
                return XLSTools.ParseToInt(aText, 0);
            if (aType == typeof(float))
                return XLSTools.ParseToFloat(aText, 0f);
            if (aType == typeof(double))
                return XLSTools.ParseToDouble(aText, 0.0);
            if (aType == typeof(bool))
                return aText == "1" || aText.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (aType.IsAssignableFrom(typeof(List<int>)))
            {
                List<int> list = new List<int>();
                foreach (string part in aText.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    list.Add(XLSTools.ParseToInt(part, 0));
                return list;
            }
            return aText;
        }

        private static string CellText(ICell aCell)
        {
            if (aCell == null)
                return "";
            CellType type = aCell.CellType == CellType.Formula ? aCell.CachedFormulaResultType : aCell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    return aCell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.Boolean:
                    return aCell.BooleanCellValue ? "true" : "false";
                case CellType.String:
                    return aCell.StringCellValue.Trim();
                default:
                    return "";
            }
        }
    }
}

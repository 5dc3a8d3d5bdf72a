using Microsoft.Office.Interop.Excel;

namespace Quadato.Core.Tools
{
    public struct NamedCell
    {
        /// <summary>
        /// Default value with a null Cell and row and column 0, usable as a "no cell" marker.
        /// </summary>
        public static readonly NamedCell Empty = new NamedCell();

        public Range Cell;
        public int Column;
        public int Row;
    }
}

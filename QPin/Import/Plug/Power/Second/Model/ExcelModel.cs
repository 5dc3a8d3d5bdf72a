/*
 * Holds the rows of a second-kind power plug workbook as Power.Second.ModelFactory reads them.
 * XLSReader fills each underscored field from the column of the same name, ignoring case and
 * spaces. The factory then sets each insert's _poleTypes from the "Pole" rows whose "Block" equals
 * its _artNumber.
 */
using System.Collections.Generic;

namespace QPin.Import.Plug.Power.Second.Model
{
    /// <summary>
    /// A power plug workbook of the second kind: each casing names the inserts it takes by their
    /// reference ids; inserts with their pole types and pins.
    /// </summary>
    public class ExcelPlug
    {
        public List<ExcelCasing> _casing = new List<ExcelCasing>();
        public List<ExcelConnectionBlock> _connectionBlocks = new List<ExcelConnectionBlock>();
        public List<ExcelPin> _pins = new List<ExcelPin>();
    }

    public class ExcelCasing
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _shapeType;
        public string _minHole;
        public string _maxHole;
        public string _picture;
        public int _mountTypeParam0;
        public int _mountTypeParam1;
        /// <summary>
        /// Read from text such as "3;5" or "3,5" as [3, 5]; a part that is no whole number becomes
        /// 0, and an empty cell leaves the list empty.
        /// </summary>
        public List<int> _connectionBlockIds = new List<int>();
    }

    public class ExcelConnectionBlock
    {
        public int _refId;
        public string _artNumber;
        public string _matNumber;
        public string _poleCount;
        public string _poleFileName;
        public string _picture;
        public bool _isMale;
        public List<int> _pinIds = new List<int>();
        /// <summary>
        /// Stays empty when no "Pole" row names this insert's article number.
        /// </summary>
        public List<ExcelPoleType> _poleTypes = new List<ExcelPoleType>();
    }

    public class ExcelPoleType
    {
        public int _poleCount;
        public double _minWireSize;
        public double _maxWireSize;
    }

    public class ExcelPin
    {
        public int _refId;
        public string _artNumber;
        public string _matNumber;
        public double _minWireSize;
        public double _maxWireSize;
    }
}

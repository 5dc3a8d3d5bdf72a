/*
 * Holds the rows of a signal plug workbook in fields named as XLSReader.Read expects: a column
 * such as "Min Hole" fills _minHole, with case and spaces ignored, and fields without a matching
 * column keep their defaults.
 */
using System.Collections.Generic;

namespace QPin.Import.Plug.Signal.Model
{
    /// <summary>
    /// A signal plug workbook: casings, the inserts for the casings of their size with their pole
    /// types, and pins.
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
        public string _caseShape;
        public string _material;
        public string _coding;
        public string _picture;
        public string _minHole;
        public string _maxHole;
        /// <summary>
        /// When read by XLSReader, only whole numbers count: text such as "2.5" or a blank cell
        /// gives 0, while "2,0" gives 2 because a decimal comma counts as a point.
        /// </summary>
        public int _mountTypeParam0;
        public int _mountTypeParam1;
    }

    public class ExcelConnectionBlock
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _poleCount;
        public string _poleFileName;
        public string _picture;
        public string _pinAttachment;
        /// <summary>
        /// True only for the text "1" or "true" in any case; anything else, such as "yes", gives
        /// false.
        /// </summary>
        public bool _isMale;
        /// <summary>
        /// Parsed from comma- or semicolon-separated text; parts that are no whole number give 0.
        /// </summary>
        public List<int> _pinIds = new List<int>();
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
        public bool _isMale;
    }
}

using System.Collections.Generic;

namespace QPin.Import.Plug.Power.Separate.Casing.Model
{
    /// <summary>
    /// A power plug workbook whose casings take separate inserts: casings, inserts with their pole
    /// types, pins, clamps and clamp accessories.
    /// </summary>
    public class ExcelPlug
    {
        public List<ExcelCasing> _casing = new List<ExcelCasing>();
        public List<ExcelConnectionBlock> _connectionBlocks = new List<ExcelConnectionBlock>();
        public List<ExcelPin> _pins = new List<ExcelPin>();
        public List<ExcelClamp> _clamps = new List<ExcelClamp>();
        public List<ExcelClampAccessory> _clamsAcc = new List<ExcelClampAccessory>();
    }

    /// <summary>
    /// A casing takes the inserts of reference id _connectionBlockId whose pole count is one of
    /// _pinCountVariants; its mount type comes from the two mount parameters.
    /// </summary>
    public class ExcelCasing
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _shapeType;
        public string _minHole;
        public string _maxHole;
        public string _picture;
        public int _connectionBlockId;
        public int _mountTypeParam0;
        public int _mountTypeParam1;
        public List<int> _pinCountVariants = new List<int>();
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
        public int RefId { get; set; }
        public string ArtNumber { get; set; }
        public string MatNumber { get; set; }
        public double MinWireSize { get; set; }
        public double MaxWireSize { get; set; }
    }

    public class ExcelClamp
    {
        public int _refId;
        public string _artNumber;
        public string _matNumber;
        public float _size;
        public double _minWireSize;
        public double _maxWireSize;
        public int _coding;
    }

    /// <summary>An accessory of the clamps with the reference ids _refIds.</summary>
    public class ExcelClampAccessory
    {
        public string _artNumber;
        public string _matNumber;
        public List<int> _refIds = new List<int>();
    }
}

using System.Collections.Generic;

namespace QPin.Import.Plug.Rectangle.Model
{
    /// <summary>
    /// A rectangular plug workbook: casings, inserts and pins.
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
        public string _case;
        public string _coding;
        public string _material;
        public string _mount;
        public string _picture;
        public string _holeSize;
    }

    /// <summary>
    /// An insert for the casings of its size. Attachment code 0 takes crimp pins (the pins whose
    /// reference id is _pinId0), 1 screw, 2 spring cage, 3 HARAX terminals.
    /// </summary>
    public class ExcelConnectionBlock
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _poleCount;
        public string _poleFileName;
        public string _picture;
        public int _pinAttachmentCode;
        public int _pinId0;
        public bool _isMale;
        /// <summary>The pin rows of the insert's reference id _pinId0.</summary>
        public List<ExcelPin> _excelPinCollection = new List<ExcelPin>();
    }

    public class ExcelPin
    {
        public int _refId;
        public string _artNumber;
        public string _matNumber;
        public double _minWireSize;
        public double _maxWireSize;
        public bool _isMale;
        public bool _isGold;
    }
}

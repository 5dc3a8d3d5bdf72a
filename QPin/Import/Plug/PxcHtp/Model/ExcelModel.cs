using System.Collections.Generic;

namespace QPin.Import.Plug.PxcHtp.Model
{
    /// <summary>
    /// A workbook of Phoenix Contact or HTP plugs: casings that name the inserts they take by their
    /// reference ids, and inserts with their contacts built in (one pole type each).
    /// </summary>
    public class ExcelPlug
    {
        public List<ExcelCasing> _casing = new List<ExcelCasing>();
        public List<ExcelConnectionBlock> _connectionBlocks = new List<ExcelConnectionBlock>();
    }

    public class ExcelCasing
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _caseShape;
        public string _material;
        public string _mount;
        public string _coding;
        public string _picture;
        public List<int> _connectionBlockIds = new List<int>();
    }

    public class ExcelConnectionBlock
    {
        public int _refId;
        public string _artNumber;
        public string _matNumber;
        public string _poleCount;
        public string _pinAttachment;
        public string _poleFileName;
        public string _picture;
        public bool _isMale;
        public double _minWireSize;
        public double _maxWireSize;
    }
}

/*
 * Plain data holders for a Sub-D plug workbook, filled by the Sub-D ModelFactory: ExcelPlug keeps
 * one list per sheet, and each ExcelConnectionBlock carries the PoleType rows grouped under its
 * article number.
 */
using System.Collections.Generic;

namespace QPin.Import.Plug.SubD.Model
{
    /// <summary>
    /// A Sub-D plug workbook: casings, inserts with their pole types, and pins.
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
        public string _mount;
        public string _picture;
        public string _minHoleSize;
        public string _maxHoleSize;
    }

    public class ExcelConnectionBlock
    {
        public string _artNumber;
        public string _matNumber;
        public string _size;
        public string _poleCount;
        public string _poleFileName;
        public string _picture;
        public string _pinAttachmentCode;
        public int _pinId0;
        public bool _isMale;
        /// <summary>
        /// Starts empty. ModelFactory replaces it with the "Pole" rows whose "Block" matches this
        /// block's _artNumber, and leaves it empty when no row matches.
        /// </summary>
        public List<PoleType> _poleTypes = new List<PoleType>();
    }

    public class PoleType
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

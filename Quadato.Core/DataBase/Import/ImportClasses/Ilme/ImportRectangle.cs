/*
 * Imports rectangular plug data from an Ilme or Harting Excel file into database records: casings,
 * connection blocks, pins, pole types and the link rows between them. CanHandle picks the
 * manufacturer from a marker in the file name and must run before ProcessFile, which builds the
 * base types, loads the Excel model through ModelFactory and walks its casings. Each casing whose
 * size matches at least one connection block is saved and linked to every connection block of that
 * size. Connection blocks are built once per size and pins once per reference id in each
 * ProcessFile call, held in caches that later casings reuse.
 */
using System;
using System.Collections.Generic;
using QPin.Import.Plug.Rectangle;
using QPin.Import.Plug.Rectangle.Model;
using QPin.Import.Plug;
using System.Collections.Specialized;
using Quadato.Core.DataBase.Mappings;
using QPin.Import.Normalize.Types;
using Castle.ActiveRecord;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using System.IO;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ilme
{
    class ImportRectangle : IExcelDataModelProcessor
    {
        #region fields
        /// <summary>
        /// Cache of pin lists keyed by Excel pin reference id, filled by CreatePins and cleared at
        /// the start of each ProcessFile call, so each pin is saved once per file.
        /// </summary>
        HybridDictionary _createdPin = new HybridDictionary();
        float _holeSize = 0;

        /// <summary>
        /// Base type set used for the manufacturer plug type through BaseType; ProcessFile replaces
        /// it according to _isIlme.
        /// </summary>
        IBaseTypeImport _type = new IlmeBaseType();
        /// <summary>
        /// Set by CanHandle; it stays false if CanHandle never matched, which makes ProcessFile use
        /// the Harting base types.
        /// </summary>
        bool _isIlme = false;
     #endregion

        public ImportRectangle()
        {
            _type.CreateBaseTypes();
        }
        #region IExcelDataModelProcessor Members

        /// <summary>
        /// Matches the lower-cased file name against the markers in order and records which one
        /// hit: the first means Ilme, the second Harting. Example: a name containing "Harting Stand
        /// 2" matches the second marker, so _isIlme becomes false and true is returned.
        /// </summary>
        public bool CanHandle(string aExcelFileName)
        {
            aExcelFileName = aExcelFileName.ToLower();
            List<string> markers = new List<string> { "ilme an quadato".ToLower(), "Harting Stand ".ToLower() };
            // Each flag lines up with the marker at the same index.
            bool[] isIlme = new bool[] { true, false };
            int i = 0;
            foreach (string item in markers)
            {
                if (aExcelFileName.Contains(item))
                {
                    _isIlme = isIlme[i];
                    return true;
                }
                ++i;
            }
            return false;
        }

        public void ProcessFile(string aExcelFileName)
        {

            #region baseTypes
            // Looks up every mount and material type name known to ModelFactory with the flag
            // true, as every lookup in this method does, before any casing row is read.
            foreach (string name in ModelFactory.MountTypeNames)
            {
                Quadato.Core.DataBase.Mappings.MountType.FindMountTypeName(name, true);
            }

            foreach (string name in ModelFactory.MaterialTypeNames)
            {
                Quadato.Core.DataBase.Mappings.MaterialType.FindMaterialTypeName(name, true);
            }
            #endregion
            // The base types follow the manufacturer chosen in CanHandle; both branches call
            // CreateBaseTypes before BaseType.ManufacturerPlugType is read for the records below.
            if (!_isIlme)
            {
                _type = new Quadato.Core.DataBase.Import.ImportClasses.Harting.HartingBaseTypes();
                _type.CreateBaseTypes();
            }
            else
            {
                _type = new IlmeBaseType();
                _type.CreateBaseTypes();
            }
            ExcelPlug plug = ModelFactory.CreateModel(aExcelFileName, _isIlme);

            Quadato.Core.DataBase.Mappings.MaterialType aBaseMaterialType = Quadato.Core.DataBase.Mappings.MaterialType.FindMaterialTypeName("VirtualMaterial", true);
            // Per-call cache from casing size to the connection block helpers built for it, so
            // casings that share a size reuse one set of connection blocks.
            HybridDictionary _connectionBlockHelperList = new HybridDictionary();
            // Pins cached by an earlier call are dropped, so each call builds its own pin records.
            _createdPin.Clear();
            foreach (ExcelCasing excelCasing in plug._casing)
            {
                Casing _casing = new Casing();
                _casing.ArticleNumber = excelCasing._artNumber;
                _casing.MaterialNumber = excelCasing._matNumber;
                // Casings whose size has no connection block are skipped before Create, so they
                // are never saved.
                if (!isConnectionBlock(excelCasing._size, plug)) continue;
                SizeType sizeType = SizeType.FindSizeTypeName(excelCasing._size, true);
                _casing.SizeType = sizeType;
                CaseShapeType caseShapeType = CaseShapeType.FindCaseShapeTypeName(excelCasing._caseShape, true);
                _casing.CaseShapeType = caseShapeType;
                _casing.CaseType = CaseType.FindCaseTypeName(excelCasing._case, true);
                _casing.CodingType = CodingType.FindCodingTypeName(excelCasing._coding, true);
                _casing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                _casing.MaterialType = Quadato.Core.DataBase.Mappings.MaterialType.FindMaterialTypeName(excelCasing._material, true);
                _casing.MountType = Quadato.Core.DataBase.Mappings.MountType.FindMountTypeName(excelCasing._mount, true);
                _casing.PictureFileName = FileName.FindByTypeName(excelCasing._picture, true);
                _casing.HoleSizeType = ImportTools.NormalizeCasingHole(excelCasing._holeSize,excelCasing._holeSize);
                // The casing is saved before the link rows below refer to it.
                _casing.Create();

                #region CB
                if (!_connectionBlockHelperList.Contains(excelCasing._size))
                {
                    List<ExcelConnectionBlock> connectionBlocks = findConnectionBlock(excelCasing._size, plug);
                    List<ConnectionBlockHelper> cbList = new List<ConnectionBlockHelper>();
                    foreach (ExcelConnectionBlock item in connectionBlocks)
                    {
                        // Rows with neither an attachment code nor a pin id are skipped, as are
                        // rows whose pin id names no pin in the model.
                        if (item._pinAttachmentCode == 0 && item._pinId0 < 1) continue;
                        if (item._pinId0 > 0 && !isPin(item._pinId0, plug)) continue;

                        List<PinGlueHelper> _pins;
                        // For a pin id that is not positive this returns the pins carrying that
                        // id, and CreateConnectionBlock then maps none of them.
                        _pins = CreatePins(item._pinId0, plug);
                        string attachmentType = QPin.Import.Normalize.Types.NormalizePiaAttachmentType.CrimpGold;
                        // Code 0 means crimp contacts: one block is built for gold pins and
                        // another for the other pins, so a row whose pins include both makes two
                        // connection blocks. Example: pin id 5 with one gold and one silver pin
                        // yields a CrimpGold block mapped to the gold pin and a CrimpSilver block
                        // mapped to the silver one; with only silver pins just the second is
                        // built.
                        if (item._pinAttachmentCode == 0)
                        {

                            if (IsPinMaterialType(_pins, true))
                            {
                                cbList.Add(CreateConnectionBlock(item, attachmentType, true, _pins));
                            }

                            if (IsPinMaterialType(_pins, false))
                            {
                                attachmentType = QPin.Import.Normalize.Types.NormalizePiaAttachmentType.CrimpSilver;
                                cbList.Add(CreateConnectionBlock(item, attachmentType, false, _pins));
                            }
                        }
                        else
                        {
                            // Codes 1 to 3 select Schraubanschluss, Kafigzugfeder or
                            // HARAX_Schnellanschluss; forGold is false here, so only the non-gold
                            // pins of the row's pin id are mapped.
                            switch (item._pinAttachmentCode)
                            {
                                case 1: attachmentType = QPin.Import.Normalize.Types.NormalizePiaAttachmentType.Schraubanschluss; break;
                                case 2: attachmentType = QPin.Import.Normalize.Types.NormalizePiaAttachmentType.Kafigzugfeder; break;
                                case 3: attachmentType = QPin.Import.Normalize.Types.NormalizePiaAttachmentType.HARAX_Schnellanschluss; break;
                                default: break;
                            }

                            cbList.Add(CreateConnectionBlock(item, attachmentType, false, _pins));
                        }


                    }
                    // Stored even when empty, so the size is not searched again for later casings.
                    _connectionBlockHelperList.Add(excelCasing._size, cbList);
                }

                List<ConnectionBlockHelper> helperList = (List<ConnectionBlockHelper>)_connectionBlockHelperList[excelCasing._size];

                // Each casing of this size is linked to every block built for it, carrying over
                // the block's male flag.
                foreach (ConnectionBlockHelper cbHelper in helperList)
                {
                    new ConnectionBlockCasing { Casing = _casing, ConnectionBlock = cbHelper._connectionBlock, IsMaleConnectionCasing = cbHelper._isMale }.Create();
                }


                #endregion


            }


        }

        /// <summary>
        /// Returns the base type set current at the time of the call, which ProcessFile may
        /// replace.
        /// </summary>
        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Linear scan with exact, case-sensitive string equality on the size.
        /// </summary>
        private bool isConnectionBlock(string aSize, ExcelPlug aModel)
        {
            foreach (ExcelConnectionBlock item in aModel._connectionBlocks)
            {
                if (item._size == aSize) return true;
            }

            return false;
        }

        /// <summary>
        /// Collects every connection block row of the size in model order; the list may be empty.
        /// </summary>
        private List<ExcelConnectionBlock> findConnectionBlock(string aSize, ExcelPlug aModel)
        {
            List<ExcelConnectionBlock> result = new List<ExcelConnectionBlock>();
            foreach (ExcelConnectionBlock item in aModel._connectionBlocks)
            {
                if (item._size == aSize) result.Add(item);
            }


            return result;
        }

        /// <summary>
        /// True when any Excel pin carries the reference id.
        /// </summary>
        private bool isPin(int aPinId, ExcelPlug aModel)
        {

            foreach (ExcelPin item in aModel._pins)
            {
                if (item._refId == aPinId) return true;
            }

            return false;
        }

        /// <summary>
        /// Creates one Pin record per Excel pin with the reference id, pairing each with its row in
        /// a PinGlueHelper, and caches the list even when empty. Later calls with the same id
        /// return that same cached list without creating records.
        /// </summary>
        private List<PinGlueHelper> CreatePins(int aPinId, ExcelPlug aModel)
        {
            List<PinGlueHelper> _pins = new List<PinGlueHelper>();
            if (!_createdPin.Contains(aPinId))
            {


                foreach (ExcelPin item in aModel._pins)
                {
                    if (item._refId != aPinId) continue;

                    Pin _pin = new Pin();
                    _pin.ArticleNumber = item._artNumber;
                    _pin.MaterialNumber = item._matNumber;
                    _pin.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                    _pin.MaxWireThickness = item._maxWireSize;
                    _pin.MinWireThickness = item._minWireSize;
                    _pin.IsMaleConnectionPin = item._isMale;
                    _pin.Create();

                    _pins.Add(new PinGlueHelper(item, _pin));
                }

                _createdPin.Add(aPinId, _pins);
            }

            _pins = (List<PinGlueHelper>)_createdPin[aPinId];
            
            return _pins;
        }

        /// <summary>
        /// Links the block to each pin whose reference id matches and whose gold flag equals
        /// forGold; the list was already filtered by id in CreatePins.
        /// </summary>
        private void CreateMapConnectionBlockPin(ConnectionBlock aCB, List<PinGlueHelper> aPins, int aPinId, bool forGold)
        {
            foreach (PinGlueHelper item in aPins)
            {
                if ((aPinId == item._excel._refId) && (item._excel._isGold == forGold))
                {
                    new ConnectionBlockPin { ConnectionBlock = aCB, Pin = item._db }.Create();
                }
            }
        }

        /// <summary>
        /// True when at least one pin has the given gold flag; an empty list gives false.
        /// </summary>
        private bool IsPinMaterialType(List<PinGlueHelper> aPins, bool aMaterialGold)
        {
            foreach (PinGlueHelper item in aPins)
            {
                if (item._excel._isGold == aMaterialGold) return true;
            }

            return false;
        }

        /// <summary>
        /// Saves a ConnectionBlock with its lookup types, then one new PoleType and link row per
        /// Excel pin of the block, so pole types are never shared between blocks. The pole data
        /// file is looked up by its name without extension, so poles12.xml is stored as poles12.
        /// </summary>
        private ConnectionBlockHelper CreateConnectionBlock(ExcelConnectionBlock aExcelConnectionB, string aPinAttachmentType, bool forGold, List<PinGlueHelper> aPins)
        {
            ConnectionBlock _connectionB = new ConnectionBlock();
            _connectionB.ArticleNumber = aExcelConnectionB._artNumber;
            _connectionB.MaterialNumber = aExcelConnectionB._matNumber;

            _connectionB.ManufacturerPlugType = BaseType.ManufacturerPlugType;
            _connectionB.PoleCountType = PoleCountType.FindPoleCountTypeName(aExcelConnectionB._poleCount, true);
            _connectionB.PoleDataFile = FileName.FindByTypeName(Path.GetFileNameWithoutExtension(aExcelConnectionB._poleFileName), true);
            _connectionB.PictureFileName = FileName.FindByTypeName(aExcelConnectionB._picture, true);
            _connectionB.PinAttachementType = PinAttachementType.FindByTypeName(aPinAttachmentType, true);
            // The block is saved before the pole type and pin link rows refer to it.
            _connectionB.Create();

            foreach (ExcelPin item in aExcelConnectionB._excelPinCollection)
            {
                PoleType _poleType = new PoleType();
                _poleType.MaxPinThickness = item._maxWireSize;
                _poleType.MinPinThickness = item._minWireSize;
                _poleType.Create();

                new ConnectionBlockPoleType { PoleType = _poleType, ConnectionBlock = _connectionB }.Create();
            }


            ConnectionBlockHelper _helper = new ConnectionBlockHelper(_connectionB, aExcelConnectionB._isMale);

            // Pins are mapped only for a positive pin id; the helper is returned either way.
            if (aExcelConnectionB._pinId0 > 0)
            {
                CreateMapConnectionBlockPin(_connectionB, aPins, aExcelConnectionB._pinId0, forGold);
            }

            return _helper;

        }


        #endregion



    }
}

/*
 * Imports sub-D plug spreadsheets, recognised by "fct stand" anywhere in the path in any letter
 * case, into casing, connection block, pole type and pin records. ProcessFile first registers the
 * mount, material and pin-attachment names, then builds an in-memory model with ModelFactory and
 * creates one Casing per model casing. Each casing is linked to the connection blocks that share
 * its size. Within one call, blocks are built once per size and pins once per pin id, both cached
 * in dictionaries, so casings and blocks that share them reuse the same rows. Every record gets
 * the manufacturer plug type of the FtcBaseTypes instance created in the constructor.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Web;
using Microsoft.Office.Interop.Excel;
using Quadato.Core.DataBase.Mappings;
using QPin.Diagnostics;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;

namespace Quadato.Core.DataBase.Import.ImportClasses.Ftc
{
    class ImportSubD : IExcelDataModelProcessor
    {
        /// <summary>
        /// Maps a pin reference id to the List of PinGlueHelper built for it. It is cleared at the
        /// start of each ProcessFile, so pins are shared only within one file.
        /// </summary>
        private HybridDictionary _createdPin = new HybridDictionary();
        private float _holeSize = 0.0f;
        private IBaseTypeImport _type = new FtcBaseTypes();

        public ImportSubD()
        {
            // Creating the base types here makes BaseType.ManufacturerPlugType available before
            // any record in ProcessFile is stamped with it.
            _type.CreateBaseTypes();
        }

        #region IExcelDataModelProcessor Members

        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }

        public bool CanHandle(string aExcelFileName)
        {
            // Lower-casing the path makes the match case-insensitive; for example "C:\Data\FCT
            // Stand 9.xls" contains "fct stand" and is accepted. A null path throws here.
            aExcelFileName = aExcelFileName.ToLower();
            List<string> names = new List<string>();
            // The list holds a single name; any name added here is matched the same way.
            names.Add("FCT Stand".ToLower());

            foreach (string name in names)
            {
                if (aExcelFileName.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }

        public void ProcessFile(string aExcelFileName)
        {            
            QPin.Import.Plug.SubD.Model.ExcelPlug importSubD;
            HybridDictionary createdConnectionBlock = new HybridDictionary();

            // Create Base Type SubD specific
            foreach (string mountType in QPin.Import.Plug.SubD.ModelFactory.MountTypeNames)
            {
                Quadato.Core.DataBase.Mappings.MountType.FindMountTypeName(mountType, true);
            }
            foreach (string materialType in QPin.Import.Plug.SubD.ModelFactory.MaterialTypeNames)
            {
                Quadato.Core.DataBase.Mappings.MaterialType.FindMaterialTypeName(materialType, true);
            }
            foreach (string pinattachmentType in QPin.Import.Plug.SubD.ModelFactory.PinAttachmentTypeNames)
            {
                PinAttachementType.FindByTypeName(pinattachmentType, true);
            }           
            
            importSubD = QPin.Import.Plug.SubD.ModelFactory.CreateModel(aExcelFileName);
            // Pin ids are only meaningful within one model, so pins cached from an earlier file
            // must not be reused.
            _createdPin.Clear();
            foreach (QPin.Import.Plug.SubD.Model.ExcelCasing importCasing in importSubD._casing)
            {
                Casing dbCasing = new Casing();
                dbCasing.ArticleNumber = importCasing._artNumber;
                dbCasing.MaterialNumber = importCasing._matNumber;
                dbCasing.SizeType = Quadato.Core.DataBase.Mappings.SizeType.FindSizeTypeName(importCasing._size, true);
                Quadato.Core.DataBase.Mappings.CaseShapeType caseShapeType = 
                    Quadato.Core.DataBase.Mappings.CaseShapeType.FindCaseShapeTypeName(importCasing._caseShape, true);
                dbCasing.CaseShapeType = caseShapeType;
                dbCasing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                dbCasing.MaterialType = Quadato.Core.DataBase.Mappings.MaterialType.FindMaterialTypeName(importCasing._material, true);
                dbCasing.MountType = MountType.FindMountTypeName(importCasing._mount, true);
                dbCasing.PictureFileName = Quadato.Core.DataBase.Mappings.FileName.FindByTypeName(importCasing._picture, true);
                dbCasing.HoleSizeType = ImportTools.NormalizeCasingHole(importCasing._minHoleSize, importCasing._maxHoleSize);
                // The casing is saved before it is linked, so the ConnectionBlockCasing rows below
                // refer to a persisted Casing.
                dbCasing.Create();
                // The cache is keyed by the size string. For example, with two casings of size
                // "A", the first builds and stores the blocks for "A", and the second reuses those
                // same ConnectionBlock rows, so each block ends up linked to both casings.
                if (!createdConnectionBlock.Contains(importCasing._size))
                {
                    List<QPin.Import.Plug.SubD.Model.ExcelConnectionBlock> connectionBlocks = findConnectionBlock(importCasing._size, importSubD);
                    List<ConnectionBlockHelper> connectionBlockHelperList = new List<ConnectionBlockHelper>();
                    foreach (QPin.Import.Plug.SubD.Model.ExcelConnectionBlock excelConnBlock in connectionBlocks)
                    {
                        // A block whose positive pin id matches no pin in the model is skipped
                        // entirely. A block with id 0 or below is still created.
                        if (excelConnBlock._pinId0 > 0)
                        {
                            if (!isPin(excelConnBlock._pinId0, importSubD))
                            {
                                continue;
                            }
                        }
                        // Pins are created, or taken from the cache, before the block so that the
                        // block can be linked to them.
                        List<PinGlueHelper> pinList = CreatePins(excelConnBlock._pinId0, importSubD);
                        connectionBlockHelperList.Add(CreateConnectionBlock(excelConnBlock, pinList));
                    }
                    // The list is stored even when it is empty, so later casings of this size skip
                    // the lookup and get no block links.
                    createdConnectionBlock.Add(importCasing._size, connectionBlockHelperList);
                }
                List<ConnectionBlockHelper> cbHelperList = (List<ConnectionBlockHelper>)createdConnectionBlock[importCasing._size];
                // One ConnectionBlockCasing is written per cached block, carrying that block's
                // male flag.
                foreach (ConnectionBlockHelper cbHelper in cbHelperList)
                {
                    ConnectionBlockCasing cbCase = new ConnectionBlockCasing();
                    cbCase.Casing = dbCasing;
                    cbCase.ConnectionBlock = cbHelper._connectionBlock;
                    cbCase.IsMaleConnectionCasing = cbHelper._isMale;
                    cbCase.Create();
                }
            }
        }

        /// <summary>
        /// Linear scan of the model's pins by reference id.
        /// </summary>
        private bool isPin(int aPinId, QPin.Import.Plug.SubD.Model.ExcelPlug aModel)
        {
            foreach (QPin.Import.Plug.SubD.Model.ExcelPin excelPin in aModel._pins)
            {
                if (excelPin._refId == aPinId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every model pin whose reference id equals aPinId becomes a Pin, so one id can yield
        /// several pins or none. The result is cached, so a second block with the same id gets the
        /// same Pin rows instead of duplicates.
        /// </summary>
        private List<PinGlueHelper> CreatePins(int aPinId, QPin.Import.Plug.SubD.Model.ExcelPlug aModel)
        {
            List<PinGlueHelper> pinList = new List<PinGlueHelper>();
            if (!_createdPin.Contains(aPinId))
            {
                Pin pin;
                foreach (QPin.Import.Plug.SubD.Model.ExcelPin excelPin in aModel._pins)
                {
                    if (excelPin._refId != aPinId)
                    {
                        continue;
                    }
                    pin = new Pin();
                    pin.ArticleNumber = excelPin._artNumber;
                    pin.MaterialNumber = excelPin._matNumber;
                    pin.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                    pin.MaxWireThickness = excelPin._maxWireSize;
                    pin.MinWireThickness = excelPin._minWireSize;
                    pin.Create();                    
                    pinList.Add(new PinGlueHelper(excelPin, pin));
                }
                // An empty list is cached too, so an id with no pins is scanned only once.
                _createdPin.Add(aPinId, pinList);
            }
            pinList = (List<PinGlueHelper>)_createdPin[aPinId];
            return pinList;
        }

        /// <summary>
        /// Writes one ConnectionBlockPoleType per pole type in the model block, giving the pole
        /// count.
        /// </summary>
        private void attachPoleTypeToConnectionBlock(ConnectionBlock aConnectionBlock, QPin.Import.Plug.SubD.Model.ExcelConnectionBlock aExcelConnBlock)
        {
            PoleType poleType;
            foreach (QPin.Import.Plug.SubD.Model.PoleType aExcelPoleType in aExcelConnBlock._poleTypes)
            {
                // An existing PoleType with the same min and max size is reused; a new one is
                // created only when the lookup returns null.
                poleType = PoleType.FindMaxMininThickness(aExcelPoleType._minWireSize,
                    aExcelPoleType._maxWireSize);
                if (poleType == null)
                {
                    poleType = new PoleType();
                    poleType.MaxPinThickness = aExcelPoleType._maxWireSize;
                    poleType.MinPinThickness = aExcelPoleType._minWireSize;
                    poleType.Create();
                }
                ConnectionBlockPoleType cbPole = new ConnectionBlockPoleType();
                cbPole.PoleCount = aExcelPoleType._poleCount;
                cbPole.PoleType = poleType;
                cbPole.ConnectionBlock = aConnectionBlock;
                cbPole.Create();
            }
        }

        private ConnectionBlockHelper CreateConnectionBlock(QPin.Import.Plug.SubD.Model.ExcelConnectionBlock aExcelConnectionB,
            List<PinGlueHelper> aPins)
        {
            ConnectionBlock cb = new ConnectionBlock();
            cb.ArticleNumber = aExcelConnectionB._artNumber;
            cb.MaterialNumber = aExcelConnectionB._matNumber;
            cb.ManufacturerPlugType = BaseType.ManufacturerPlugType;
            cb.PoleCountType = PoleCountType.FindPoleCountTypeName(aExcelConnectionB._poleCount, true);
            cb.PoleDataFile = FileName.FindByTypeName(aExcelConnectionB._poleFileName, true);
            cb.PictureFileName = FileName.FindByTypeName(aExcelConnectionB._picture, true);
            cb.PinAttachementType = PinAttachementType.FindByTypeName(aExcelConnectionB._pinAttachmentCode, true);
            cb.Create();
            // Called after cb.Create because the pole type links refer to the saved block.
            attachPoleTypeToConnectionBlock(cb, aExcelConnectionB);
            // Done create CB
            ConnectionBlockHelper cbHelper = new ConnectionBlockHelper(cb, aExcelConnectionB._isMale);
            // Pins are linked for ids 0 and above; a block with a negative id is kept without pin
            // links.
            if (aExcelConnectionB._pinId0 >= 0)
            {
                CreateMapConnectionBlockPin(cb, aPins, aExcelConnectionB._pinId0);
            }
            return cbHelper;
        }

        /// <summary>
        /// Links the block to every pin in aPins whose reference id equals aPinId. Because
        /// CreatePins built aPins for that same id, normally all of them match.
        /// </summary>
        private void CreateMapConnectionBlockPin(ConnectionBlock aCB, List<PinGlueHelper> aPins, int aPinId)
        {
            foreach (PinGlueHelper aPin in aPins)
            {
                if (aPin._excel._refId == aPinId)
                {
                    ConnectionBlockPin cp = new ConnectionBlockPin();
                    cp.ConnectionBlock = aCB;
                    cp.Pin = aPin._db;
                    cp.Create();
                }
            }
        }

        /// <summary>
        /// Collects blocks whose size equals aSize by exact, case-sensitive comparison, in model
        /// order; an unknown size gives an empty list.
        /// </summary>
        private List<QPin.Import.Plug.SubD.Model.ExcelConnectionBlock> findConnectionBlock(string aSize, 
            QPin.Import.Plug.SubD.Model.ExcelPlug aModel)
        {            
            List<QPin.Import.Plug.SubD.Model.ExcelConnectionBlock> cbList = new List<QPin.Import.Plug.SubD.Model.ExcelConnectionBlock>();
            foreach (QPin.Import.Plug.SubD.Model.ExcelConnectionBlock excelConnBlock in aModel._connectionBlocks)
            {
                if (excelConnBlock._size == aSize)
                    cbList.Add(excelConnBlock);
            }
            return cbList;
        }  
        #endregion
    }
}

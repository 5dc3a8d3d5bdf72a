/*
 * Imports a power plug catalogue from an Excel workbook into the database. The workbook is first
 * parsed into an in-memory model; casings, their connection blocks, pole types, pins, clamps and
 * clamp accessories are then written as ActiveRecord objects. Connection blocks, pole types and
 * pins are looked up before being created, so items shared between casings are stored once, while
 * a link row is still written for each use. Casings reach their connection blocks through a
 * reference id plus each pin-count variant, and accessories reach clamps through reference ids.
 * Clamps must be created before the accessory loop, because accessories read the saved clamps back
 * by article and material number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadato.Core.Api;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Mappings;
using QPin.Common;
using QPin.Import.Plug.Power.Separate.Casing;
using QPin.Import.Plug.Power.Separate.Casing.Model;
using QPin.Import.Excel;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
    class ImportPowerSeparateCasing : IExcelDataModelProcessor
    {
        /// <summary>
        /// Supplies the ManufacturerPlugType stamped on every casing, connection block and pin
        /// created here, and is exposed through BaseType.
        /// </summary>
        IBaseTypeImport _type = new DaldelioPowerBaseTypes();

        public ImportPowerSeparateCasing()
        {
            // Base types are created at construction, before ProcessFile reads
            // BaseType.ManufacturerPlugType.
            _type.CreateBaseTypes();

        }

        public bool CanHandle(string aExcelFileName)
        {
            // Both the name and the fragments are lowercased, so the match ignores case, and a
            // fragment anywhere in the name is enough: "Preise M17 komplett Stand.xls" matches the
            // second fragment.
            aExcelFileName = aExcelFileName.ToLower();
            List<string> FileNames = new List<string>();
            FileNames.Add("Leistung - Gr 1".ToLower());
            FileNames.Add("M17 KOMPLETT Stand".ToLower());
            foreach (string fileName in FileNames)
            {
                if (aExcelFileName.Contains(fileName) == true)
                    return true;
            }
            return false;
        }

        private static void attachPoleTypeToConnectionBlock(ConnectionBlock aConnectionBlock, ExcelConnectionBlock aExcelConnBlock)
        {
            foreach (ExcelPoleType eXlPoleType in aExcelConnBlock._poleTypes)
            {
                // A pole type with the same min and max wire sizes is reused, so equal size ranges
                // across blocks share one PoleType row; only when none is found is a new one
                // saved.
                PoleType poleType = PoleType.FindMaxMininThickness(eXlPoleType._minWireSize, eXlPoleType._maxWireSize);
                if (poleType == null)
                {
                    poleType = new PoleType();
                    poleType.MaxPinThickness = eXlPoleType._maxWireSize;
                    poleType.MinPinThickness = eXlPoleType._minWireSize;
                    poleType.Create();
                }
                
                // One link row is written for each Excel pole type, carrying its pole count,
                // whether the PoleType was reused or new.
                new ConnectionBlockPoleType() { PoleCount = eXlPoleType._poleCount, PoleType = poleType, ConnectionBlock = aConnectionBlock }.Create();
            }
        }

        public void ProcessFile(string aExcelFileName)
        {
            ExcelPlug model = QPin.Import.Plug.Power.Separate.Casing.ModelFactory.CreateModel(aExcelFileName);
            // Looked up once and assigned to every saved casing as its material type.
            MaterialType vMat = MaterialType.FindMaterialTypeName("VirtualMaterial", true);
            foreach (ExcelCasing eCasing in model._casing)
            {
                Casing dbCasing = new Casing();
                dbCasing.ArticleNumber = eCasing._artNumber;
                dbCasing.MaterialNumber = eCasing._matNumber;
                SizeType sizeType = SizeType.FindSizeTypeName(eCasing._size, true);
                dbCasing.SizeType = sizeType;
                CaseShapeType shape = CaseShapeType.FindCaseShapeTypeName(eCasing._shapeType, true);
                dbCasing.CaseShapeType = shape;
                dbCasing.HoleSizeType = ImportTools.NormalizeCasingHole(eCasing._minHole, eCasing._maxHole, XLSTools.ParseToFloat(eCasing._size, 1.5f));
                // A casing whose connection block id matches no block in the model is skipped
                // before Create, so the half-filled Casing is never saved, though the lookups
                // above have already run.
                if (IsConnectionBlock(model._connectionBlocks, eCasing._connectionBlockId) == false)
                {
                    continue;
                }
                // An empty mount type string built from the two parameters also skips the casing
                // unsaved.
                string mountTypeValue = DaldelioBusinessRules.MountTypeParamsToString(eCasing._mountTypeParam0, eCasing._mountTypeParam1);
                if (mountTypeValue.Length == 0)
                {
                    continue;
                }
                MountType mountTypeValueNorm = MountType.FindMountTypeName(mountTypeValue, true);
                dbCasing.MountType = mountTypeValueNorm;

                dbCasing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                dbCasing.MaterialType = vMat;
                dbCasing.PictureFileName = FileName.FindByTypeName(eCasing._picture, true);
                // The casing is saved first, so the ConnectionBlockCasing rows created below refer
                // to a stored casing.
                dbCasing.Create();
                // Each variant picks the model's blocks with the casing's ref id and that pole
                // count. With variants {3, 4} and blocks of ref 7 with pole counts "3" and "5",
                // only the "3" block is linked, and variant 4 links nothing.
                foreach (int poleHoleCount in eCasing._pinCountVariants)
                {
                    List<ExcelConnectionBlock> relateConnectionBlock = FindConnectionBlock(model, eCasing._connectionBlockId, poleHoleCount);

                    createReleatedConnectionBlocks(model, dbCasing, relateConnectionBlock);
                }
            }
            foreach (ExcelClamp eXlClamp in model._clamps)
            {
                // The clamp size is scaled by RatioConstants.HOLE_SIZE and truncated toward zero
                // by the int cast.
                new Clamp() { ArticleNumber = eXlClamp._artNumber, MaterialNumber = eXlClamp._matNumber, SizeType = (int)(eXlClamp._size * RatioConstants.HOLE_SIZE), MaxWireSize = eXlClamp._maxWireSize, MinWireSize = eXlClamp._minWireSize, Coding = eXlClamp._coding }.Create();
            }
            // Runs after all clamps are created, because Clamp.FindByValues reads them back by
            // article and material number.
            foreach (ExcelClampAccessory eClampAcc in model._clamsAcc)
            {
                ClampAccessory clAcc = new ClampAccessory(); 
                clAcc.ArticleNumber = eClampAcc._artNumber;
                clAcc.MaterialNumber = eClampAcc._matNumber ;
                foreach (int refId in eClampAcc._refIds)
                { 
                    // Every model clamp with a matching ref id is added; a ref id listed twice in
                    // _refIds calls Add again for the same clamps.
                    foreach (ExcelClamp eClamp in model._clamps)
                        if (eClamp._refId == refId)
                            clAcc.Clamps.Add(Clamp.FindByValues(eClamp._artNumber, eClamp._matNumber));
                }
                clAcc.Create();
            }
        }

        private void createReleatedConnectionBlocks(ExcelPlug model, Casing casing, List<ExcelConnectionBlock> relateConnectionBlock)
        {
            
            // A block already stored with the same article and material number is reused. Pole
            // types and pins are attached only to new blocks, so a repeated block keeps the data
            // of its first occurrence.
            foreach (ExcelConnectionBlock eXlConnectionBlock in relateConnectionBlock)
            {
                ConnectionBlock dbConnectionBlock = findConnectionBlock(eXlConnectionBlock);

                if (dbConnectionBlock == null)
                {
                    dbConnectionBlock = new ConnectionBlock();
                    dbConnectionBlock.ArticleNumber = eXlConnectionBlock._artNumber;
                    dbConnectionBlock.MaterialNumber = eXlConnectionBlock._matNumber;
                    dbConnectionBlock.PoleCountType = PoleCountType.FindPoleCountTypeName(eXlConnectionBlock._poleCount, true);
                    dbConnectionBlock.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                    dbConnectionBlock.PoleDataFile = FileName.FindByTypeName(eXlConnectionBlock._poleFileName, true);
                    dbConnectionBlock.PictureFileName = FileName.FindByTypeName(eXlConnectionBlock._picture, true);
                    dbConnectionBlock.Create();

                    attachPoleTypeToConnectionBlock(dbConnectionBlock, eXlConnectionBlock);

                    importPins(model, eXlConnectionBlock, dbConnectionBlock);

                }

                // A casing link is written for every block in the list, reused or new, so one
                // casing gets one link per matching block per pin-count variant.
                new ConnectionBlockCasing() { Casing = casing, ConnectionBlock = dbConnectionBlock, IsMaleConnectionCasing = eXlConnectionBlock._isMale }.Create();
            }
        }

        private ConnectionBlock findConnectionBlock(ExcelConnectionBlock inputConnectionBlock)
        {
            // Only the first of possibly several matches is used; an empty result gives null.
            ConnectionBlock[] connectionBlock = ConnectionBlock.FindByArtikelMaterialNumber(inputConnectionBlock._artNumber, inputConnectionBlock._matNumber);
            ConnectionBlock c = null;
            if (connectionBlock.Length > 0)
                c = connectionBlock[0];
            return c;
        }

        private void importPins(ExcelPlug inputModel, ExcelConnectionBlock inputConnectionBlock, ConnectionBlock connectionBlock)
        {
            List<ExcelPin> inputPins = FindPin(inputModel, inputConnectionBlock._pinIds);
            foreach (ExcelPin inputPin in inputPins)
            {
                createRelationForPin(inputPin, connectionBlock);
            }
        }

        private void createRelationForPin(ExcelPin inputPin, ConnectionBlock connectionBlock)
        {
            // Called with the material number first and the article number second. A found pin
            // keeps its stored wire sizes; only a new pin takes them from the sheet.
            Pin pin = Pin.Find(inputPin.MatNumber, inputPin.ArtNumber);
            if (pin == null)
            {
                pin = new Pin();
                pin.ArticleNumber = inputPin.ArtNumber;
                pin.MaterialNumber = inputPin.MatNumber;
                pin.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                pin.MinWireThickness = inputPin.MinWireSize;
                pin.MaxWireThickness = inputPin.MaxWireSize;
                pin.Create();
            }
            // One ConnectionBlockPin row is written for each pin of a new block, whether the pin
            // was found or created.
            new ConnectionBlockPin() { ConnectionBlock = connectionBlock, Pin = pin }.Create();
        }

        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }
        /// <summary>
        /// Prüft, ob es sich bei einem ExcelModel um eine Steckerbasis handelt
        /// </summary>
        /// <param name="aConnectionBlockList">Liste mit Xl Steckerbasen</param>
        /// <param name="aRefId">ID des Models</param>
        /// <returns>True, falls es sich um einen Stecker handelt.</returns>
        private bool IsConnectionBlock(List<ExcelConnectionBlock> aConnectionBlockList, int aRefId)
        {
            foreach (ExcelConnectionBlock cb in aConnectionBlockList)
            {
                if (cb._refId == aRefId)
                    return true;

            }
            return false;
        }
        /// <summary>
        /// Sucht nach der Steckerbasis mit der ID und der Polanzahl (pinHoleCount).
        /// </summary>
        /// <param name="aModel">Excel-Datenmodell</param>
        /// <param name="aRefId">zur suchende ID </param>
        /// <param name="pinHoleCount">zu suchende Polanzahl.</param>
        private List<ExcelConnectionBlock> FindConnectionBlock(ExcelPlug aModel, int aRefId, int pinHoleCount)
        {
            List<ExcelConnectionBlock> connectionList = new List<ExcelConnectionBlock>();
            int pinCount;
            foreach (ExcelConnectionBlock cb in aModel._connectionBlocks)
            {
                // _poleCount is text, parsed with -1 as the second argument, before it is compared
                // with the integer variant.
                pinCount = XLSTools.ParseToInt(cb._poleCount, -1);
                if (cb._refId == aRefId && pinHoleCount == pinCount)
                    connectionList.Add(cb);
            }
            return connectionList;
        }

        private List<ExcelPin> FindPin(ExcelPlug aModel, IList<int> pinRefs)
        {
            List<ExcelPin> pins = new List<ExcelPin>();
            // The result follows the order of the model's pin list, not pinRefs. The break keeps
            // each pin once even when its id repeats, so refs {2, 2, 5} yield the pins with ref
            // ids 2 and 5.
            foreach (ExcelPin pin in aModel._pins)
            {
                foreach (int refId in pinRefs)
                {
                    if (pin.RefId != refId)
                        continue;
                    pins.Add(pin);
                    break;
                }
            }
            return pins;
        }
    }
}

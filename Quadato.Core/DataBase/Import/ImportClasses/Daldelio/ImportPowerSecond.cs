/*
 * Reads a workbook through the second power model factory and writes its casings, inserts, pole
 * types, pins and their links, each tagged with Daldelio's power ManufacturerPlugType. The base
 * types are resolved once in the constructor, so BaseType is ready before any file. ProcessFile
 * walks the casings and calls createConnectionBlock on demand for each reference id, caching the
 * result for the rest of the file. The returned helper carries the insert and its male flag into
 * every link.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Mappings;
using QPin.Import.Excel;
using QPin.Import.Plug.Power.Second.Model;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
    /// <summary>
    /// Imports the power plug workbooks of the second kind (sizes 1.5 and 3), whose casings name
    /// the inserts they take by reference id. An insert is stored once per file, with its pole
    /// types and pins, and linked to every casing that names it.
    /// </summary>
    class ImportPowerSecond : IExcelDataModelProcessor
    {
        IBaseTypeImport _type = new DaldelioPowerBaseTypes();

        public ImportPowerSecond()
        {
            _type.CreateBaseTypes();
        }

        public bool CanHandle(string aExcelFileName)
        {
            // Lowers both sides, so case is ignored; any name that contains the text anywhere
            // matches.
            return aExcelFileName.ToLower().Contains("Leistung - Gr 3".ToLower());
        }

        public void ProcessFile(string aExcelFileName)
        {
            ExcelPlug model = QPin.Import.Plug.Power.Second.ModelFactory.CreateModel(aExcelFileName);
            // This one material type is looked up once and given to every casing of the file.
            MaterialType vMat = MaterialType.FindMaterialTypeName("VirtualMaterial", true);
            // Maps a reference id to its ConnectionBlockHelper, or to null when no insert has the
            // id, so a missing id is searched only once. It is rebuilt for each file.
            HybridDictionary createdConnectionBlock = new HybridDictionary();
            foreach (ExcelCasing eCasing in model._casing)
            {
                // Casings whose mount parameters name no mount type are skipped.
                string mountTypeValue = DaldelioBusinessRules.MountTypeParamsToString(eCasing._mountTypeParam0, eCasing._mountTypeParam1);
                if (mountTypeValue.Length == 0)
                    continue;
                Casing dbCasing = new Casing();
                dbCasing.ArticleNumber = eCasing._artNumber;
                dbCasing.MaterialNumber = eCasing._matNumber;
                dbCasing.SizeType = SizeType.FindSizeTypeName(eCasing._size, true);
                dbCasing.CaseShapeType = CaseShapeType.FindCaseShapeTypeName(eCasing._shapeType, true);
                // The size text is parsed with 1.5 as fallback and then stands in for any hole
                // bound that is empty or not a number. Example: size "3" with an empty minimum
                // hole makes the minimum 3 × RatioConstants.HOLE_SIZE, truncated to int.
                dbCasing.HoleSizeType = ImportTools.NormalizeCasingHole(eCasing._minHole, eCasing._maxHole, XLSTools.ParseToFloat(eCasing._size, 1.5f));
                dbCasing.MountType = MountType.FindMountTypeName(mountTypeValue, true);
                dbCasing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                dbCasing.MaterialType = vMat;
                dbCasing.PictureFileName = FileName.FindByTypeName(eCasing._picture, true);
                // The casing must exist before the links below, which refer to it.
                dbCasing.Create();
                foreach (int refId in eCasing._connectionBlockIds)
                {
                    // The first casing that names an id creates the insert; later casings reuse
                    // it, so an insert shared by several casings is stored once.
                    if (!createdConnectionBlock.Contains(refId))
                        createdConnectionBlock.Add(refId, createConnectionBlock(model, refId));
                    // An id that no insert has gives no link.
                    ConnectionBlockHelper cbHelper = (ConnectionBlockHelper)createdConnectionBlock[refId];
                    if (cbHelper != null)
                        new ConnectionBlockCasing() { Casing = dbCasing, ConnectionBlock = cbHelper._connectionBlock, IsMaleConnectionCasing = cbHelper._isMale }.Create();
                }
            }
        }

        private ConnectionBlockHelper createConnectionBlock(ExcelPlug aModel, int aRefId)
        {
            ExcelConnectionBlock eBlock = aModel._connectionBlocks.Find(cb => cb._refId == aRefId);
            if (eBlock == null)
                return null;
            ConnectionBlock dbBlock = new ConnectionBlock();
            dbBlock.ArticleNumber = eBlock._artNumber;
            dbBlock.MaterialNumber = eBlock._matNumber;
            dbBlock.PoleCountType = PoleCountType.FindPoleCountTypeName(eBlock._poleCount, true);
            dbBlock.ManufacturerPlugType = BaseType.ManufacturerPlugType;
            dbBlock.PoleDataFile = FileName.FindByTypeName(eBlock._poleFileName, true);
            dbBlock.PictureFileName = FileName.FindByTypeName(eBlock._picture, true);
            dbBlock.Create();
            foreach (ExcelPoleType ePoleType in eBlock._poleTypes)
            {
                // Writes one pole type row per workbook entry, with the pole type found or created
                // by its wire size range.
                new ConnectionBlockPoleType() { PoleCount = ePoleType._poleCount, PoleType = ImportTools.FindPoleType(ePoleType._minWireSize, ePoleType._maxWireSize), ConnectionBlock = dbBlock }.Create();
            }
            // Pins are shared by article and material number.
            foreach (ExcelPin ePin in aModel._pins)
            {
                if (!eBlock._pinIds.Contains(ePin._refId))
                    continue;
                // Looks up by material number, then article number, so a pin already stored by
                // another insert or an earlier file is reused, and its wire thickness stays as
                // first written.
                Pin pin = Pin.Find(ePin._matNumber, ePin._artNumber);
                if (pin == null)
                {
                    pin = new Pin();
                    pin.ArticleNumber = ePin._artNumber;
                    pin.MaterialNumber = ePin._matNumber;
                    pin.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                    pin.MinWireThickness = ePin._minWireSize;
                    pin.MaxWireThickness = ePin._maxWireSize;
                    pin.Create();
                }
                // Each matching pin is linked to this insert, including a pin that already
                // existed.
                new ConnectionBlockPin() { ConnectionBlock = dbBlock, Pin = pin }.Create();
            }
            // The male flag comes from the workbook's insert and is applied later to every casing
            // link of it.
            return new ConnectionBlockHelper(dbBlock, eBlock._isMale);
        }

        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }
    }
}

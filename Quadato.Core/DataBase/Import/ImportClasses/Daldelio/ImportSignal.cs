/*
 * Reads a signal plug workbook through the model factory and writes casings, connection blocks,
 * the blocks' pole types and pins, and the rows that link them. Connection blocks are built lazily
 * per casing size. They are cached in a dictionary for the rest of the file, so later casings of
 * the same size link to the same blocks instead of creating new ones. Every created row is stamped
 * with the manufacturer plug type from the base types made in the constructor.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Mappings;
using QPin.Import.Plug.Signal.Model;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
    /// <summary>
    /// Imports the signal plug workbooks: casings and, once per casing size, the inserts of that
    /// size with their pole types and pins; every casing is linked to the inserts of its size.
    /// </summary>
    class ImportSignal : IExcelDataModelProcessor
    {
        IBaseTypeImport _type = new DaldelioSignalBaseTypes();

        public ImportSignal()
        {
            // Creating the base types here means BaseType.ManufacturerPlugType is available before
            // ProcessFile runs; each new instance calls CreateBaseTypes again.
            _type.CreateBaseTypes();
        }

        public bool CanHandle(string aExcelFileName)
        {
            // Both sides are lowercased, so a path such as "Data\SIGNAL STAND 2.xls" is accepted.
            return aExcelFileName.ToLower().Contains("Signal Stand".ToLower());
        }

        public void ProcessFile(string aExcelFileName)
        {
            ExcelPlug model = QPin.Import.Plug.Signal.ModelFactory.CreateModel(aExcelFileName);
            // Maps casing size to the List<ConnectionBlockHelper> built for it; it lives only for
            // this file, so another file builds its own blocks.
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
                // Each lookup passes true, so a name not yet in its table is inserted rather than
                // left null.
                dbCasing.SizeType = SizeType.FindSizeTypeName(eCasing._size, true);
                dbCasing.CaseShapeType = CaseShapeType.FindCaseShapeTypeName(eCasing._caseShape, true);
                dbCasing.CodingType = CodingType.FindCodingTypeName(eCasing._coding, true);
                dbCasing.MaterialType = MaterialType.FindMaterialTypeName(eCasing._material, true);
                dbCasing.MountType = MountType.FindMountTypeName(mountTypeValue, true);
                dbCasing.HoleSizeType = ImportTools.NormalizeCasingHole(eCasing._minHole, eCasing._maxHole);
                dbCasing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                dbCasing.PictureFileName = FileName.FindByTypeName(eCasing._picture, true);
                dbCasing.Create();
                // For two casings of size "A", the first builds and caches the blocks of size "A"
                // and the second reuses them, so each block is created once but linked twice. A
                // size with no matching block caches an empty list, and its casings get no links.
                if (!createdConnectionBlock.Contains(eCasing._size))
                {
                    List<ConnectionBlockHelper> helpers = new List<ConnectionBlockHelper>();
                    foreach (ExcelConnectionBlock eBlock in model._connectionBlocks)
                    {
                        if (eBlock._size == eCasing._size)
                            helpers.Add(createConnectionBlock(model, eBlock));
                    }
                    createdConnectionBlock.Add(eCasing._size, helpers);
                }
                foreach (ConnectionBlockHelper cbHelper in (List<ConnectionBlockHelper>)createdConnectionBlock[eCasing._size])
                {
                    // The link takes its male flag from the block, not from the casing.
                    new ConnectionBlockCasing() { Casing = dbCasing, ConnectionBlock = cbHelper._connectionBlock, IsMaleConnectionCasing = cbHelper._isMale }.Create();
                }
            }
        }

        private ConnectionBlockHelper createConnectionBlock(ExcelPlug aModel, ExcelConnectionBlock aBlock)
        {
            ConnectionBlock dbBlock = new ConnectionBlock();
            dbBlock.ArticleNumber = aBlock._artNumber;
            dbBlock.MaterialNumber = aBlock._matNumber;
            dbBlock.ManufacturerPlugType = BaseType.ManufacturerPlugType;
            dbBlock.PoleCountType = PoleCountType.FindPoleCountTypeName(aBlock._poleCount, true);
            dbBlock.PoleDataFile = FileName.FindByTypeName(aBlock._poleFileName, true);
            dbBlock.PictureFileName = FileName.FindByTypeName(aBlock._picture, true);
            dbBlock.PinAttachementType = PinAttachementType.FindByTypeName(aBlock._pinAttachment, true);
            dbBlock.Create();
            foreach (ExcelPoleType ePoleType in aBlock._poleTypes)
            {
                // The pole type is chosen from the pole's minimum and maximum wire sizes.
                new ConnectionBlockPoleType() { PoleCount = ePoleType._poleCount, PoleType = ImportTools.FindPoleType(ePoleType._minWireSize, ePoleType._maxWireSize), ConnectionBlock = dbBlock }.Create();
            }
            // Pins are shared by article and material number.
            foreach (ExcelPin ePin in aModel._pins)
            {
                // Only pins whose reference id is listed for this block are attached.
                if (!aBlock._pinIds.Contains(ePin._refId))
                    continue;
                // Material number comes first here, the reverse of the assignments below.
                Pin pin = Pin.Find(ePin._matNumber, ePin._artNumber);
                if (pin == null)
                {
                    pin = new Pin();
                    pin.ArticleNumber = ePin._artNumber;
                    pin.MaterialNumber = ePin._matNumber;
                    pin.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                    pin.MinWireThickness = ePin._minWireSize;
                    pin.MaxWireThickness = ePin._maxWireSize;
                    pin.IsMaleConnectionPin = ePin._isMale;
                    pin.Create();
                }
                // A link row is created for every listed pin, including one found already in the
                // table.
                new ConnectionBlockPin() { ConnectionBlock = dbBlock, Pin = pin }.Create();
            }
            // The helper carries the block and its male flag for the casing links built in
            // ProcessFile.
            return new ConnectionBlockHelper(dbBlock, aBlock._isMale);
        }

        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }
    }
}

/*
 * Turns a Phoenix Contact or HTP workbook into casings, inserts, pole types and casing-to-insert
 * links. It follows the same walk as Daldelio's second power import, but reads material, coding
 * and mount for each casing and skips none. CanHandle and ProcessFile share _isHtp: CanHandle sets
 * it from the file name, and ProcessFile rebuilds the base types from it, so CanHandle must run on
 * a file before ProcessFile does. The constructor's Phoenix Contact base types serve only until
 * the first ProcessFile.
 */
using System.Collections.Specialized;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Mappings;
using QPin.Import.Excel;
using QPin.Import.Plug.PxcHtp.Model;

namespace Quadato.Core.DataBase.Import.ImportClasses.PxcHtp
{
    /// <summary>
    /// Imports the Phoenix Contact and HTP plug workbooks. CanHandle picks the maker that
    /// ProcessFile takes its base types from. An insert is stored once per file with its one pole
    /// type and linked to every casing that names it.
    /// </summary>
    class ImportPxcHtpPlug : IExcelDataModelProcessor
    {
        IBaseTypeImport _type = new PxcHtpBaseType(false);
        /// <summary>
        /// Set only by CanHandle and false at start, so a ProcessFile with no CanHandle before it
        /// imports as Phoenix Contact.
        /// </summary>
        bool _isHtp = false;

        public ImportPxcHtpPlug()
        {
            _type.CreateBaseTypes();
        }

        public bool CanHandle(string aExcelFileName)
        {
            aExcelFileName = aExcelFileName.ToLower();
            // Checked first, so a name that contains both texts counts as Phoenix Contact.
            if (aExcelFileName.Contains("phoenix contact"))
            {
                _isHtp = false;
                return true;
            }
            // The trailing space is part of the match, so "htp" followed by anything other than a
            // space does not match.
            if (aExcelFileName.Contains("htp "))
            {
                _isHtp = true;
                return true;
            }
            return false;
        }

        public void ProcessFile(string aExcelFileName)
        {
            // A fresh base type for each file, so consecutive files from different makers each get
            // their own ManufacturerPlugType.
            _type = new PxcHtpBaseType(_isHtp);
            _type.CreateBaseTypes();
            ExcelPlug model = QPin.Import.Plug.PxcHtp.ModelFactory.CreateModel(aExcelFileName);
            HybridDictionary createdConnectionBlock = new HybridDictionary();
            foreach (ExcelCasing eCasing in model._casing)
            {
                Casing dbCasing = new Casing();
                dbCasing.ArticleNumber = eCasing._artNumber;
                dbCasing.MaterialNumber = eCasing._matNumber;
                dbCasing.SizeType = SizeType.FindSizeTypeName(eCasing._size, true);
                dbCasing.CaseShapeType = CaseShapeType.FindCaseShapeTypeName(eCasing._caseShape, true);
                dbCasing.CodingType = CodingType.FindCodingTypeName(eCasing._coding, true);
                dbCasing.MaterialType = MaterialType.FindMaterialTypeName(eCasing._material, true);
                dbCasing.MountType = MountType.FindMountTypeName(eCasing._mount, true);
                dbCasing.ManufacturerPlugType = BaseType.ManufacturerPlugType;
                dbCasing.PictureFileName = FileName.FindByTypeName(eCasing._picture, true);
                dbCasing.Create();
                foreach (int refId in eCasing._connectionBlockIds)
                {
                    // The first casing that names an id creates the insert; a null for an id that
                    // no insert has is cached too.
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
            dbBlock.ManufacturerPlugType = BaseType.ManufacturerPlugType;
            dbBlock.PoleCountType = PoleCountType.FindPoleCountTypeName(eBlock._poleCount, true);
            dbBlock.PoleDataFile = FileName.FindByTypeName(eBlock._poleFileName, true);
            dbBlock.PictureFileName = FileName.FindByTypeName(eBlock._picture, true);
            dbBlock.PinAttachementType = PinAttachementType.FindByTypeName(eBlock._pinAttachment, true);
            dbBlock.Create();
            // Each insert gets exactly one pole type row. The pole count text is parsed to an int
            // with 0 as fallback, while the same text also names the PoleCountType set above.
            new ConnectionBlockPoleType() { PoleCount = XLSTools.ParseToInt(eBlock._poleCount, 0), PoleType = ImportTools.FindPoleType(eBlock._minWireSize, eBlock._maxWireSize), ConnectionBlock = dbBlock }.Create();
            return new ConnectionBlockHelper(dbBlock, eBlock._isMale);
        }

        public IBaseTypeImport BaseType
        {
            get { return _type; }
        }
    }
}

/*
 * Imports plug data from registered spreadsheet files into the database, and separately reads or
 * writes the language table. The constructor sets up the data mapping from the "activeRecord"
 * configuration section, but only if no earlier code has done so in this process. Callers register
 * paths with AddFile and then call Start. Start clears the article tables and the relation helper
 * lists, creates the base and normalized types, and then offers each file to every processor whose
 * CanHandle accepts it. All of this runs in one transaction scope. The language methods do not use
 * the file list.
 */
using System;
using System.Collections.Generic;
using QPin.Diagnostics;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using System.Configuration;
using Castle.Core.Configuration;
using NHibernate.Cfg;
using NHibernate.Dialect;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Import.ImportClasses;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;

namespace Quadato.Core.DataBase.Import
{
    public class DataImporter
    {
        /// <summary>
        /// Set to true only when this instance performed the mapping setup; a later instance finds
        /// DataMappingInitializer already initialized and leaves it false.
        /// </summary>
        public bool Initialized = false;
        /// <summary>
        /// Paths added by AddFile, kept in insertion order with duplicates allowed; Start walks
        /// them in that order, so a path added twice is processed twice.
        /// </summary>
        private List<string> _xlsFilesPathes = new List<string>();

        public DataImporter()
        {
            init(true);
        }

        public DataImporter(bool drop)
        {
            init(drop);
        }

        private void init(bool drop)
        {
            // The static IsInitialized flag limits setup to once per process, so several importers
            // share the first configuration.
            if (!DataMappingInitializer.IsInitialized)
            {
                // The as-cast yields null when the activeRecord section is missing or is not an
                // IConfigurationSource.
                IConfigurationSource source =
                    ConfigurationManager.GetSection("activeRecord") as IConfigurationSource;
                DataMappingInitializer.Init(source);
                Initialized = true;
            }            
        }

        /// <summary>
        /// Imports languages table from excel file.
        /// </summary>
        /// <param name="aFileName">Excel file.</param>
        public void LanguageTableFromfile(string aFileName)
        {
            ImportClasses.Language_support.LanguageImporter languageImporter
                = new ImportClasses.Language_support.LanguageImporter();
            languageImporter.DoImport(aFileName);
        }

        /// <summary>
        /// Writes language table to file.
        /// </summary>
        /// <param name="aFileName">Excel file.</param>
        public void LanguageTableTofile(string aFileName)
        {
            ImportClasses.Language_support.LanguageImporter languageImporter
                = new ImportClasses.Language_support.LanguageImporter();
            languageImporter.ToFile(aFileName);
        }
        
        /// <summary>
        /// Everything runs in one transaction scope. Any exception is logged, rolls back the
        /// whole import, including the table removal, and is rethrown to the caller.
        /// </summary>
        public void Start(IConsole aConsole)
        {
            using( TransactionScope scope = new TransactionScope() )
            {
                try
                {                                        
                    // Runs first so that every record created below goes into freshly cleared
                    // article tables.
                    ArticleTablesRemover.RemoveAll();
                    // These helpers are single shared instances whose lists survive between calls,
                    // so they are emptied before any processor adds to them.
                    CasingRelationHelper.Instance.ClearList();
                    ConnectionBlockRelationHelper.Instance.ClearList();
                    GeneralBaseTypes.CreateBaseTypes();
                    // Registers the normalized type names before any file is processed.
                    RegistryNormalizedTypes();       
             
                    List<ImportClasses.Interfaces.IExcelDataModelProcessor> processors
                        = new List<ImportClasses.Interfaces.IExcelDataModelProcessor>();
                    ImportClasses.Ilme.IlmeBaseType ilmeBase = new ImportClasses.Ilme.IlmeBaseType();            
                    ilmeBase.CreateBaseTypes();
                    ImportClasses.Harting.HartingBaseTypes hartingBase = new ImportClasses.Harting.HartingBaseTypes();
                    hartingBase.CreateBaseTypes();
                    ImportClasses.Ftc.FtcBaseTypes ftcBase = new ImportClasses.Ftc.FtcBaseTypes();
                    ftcBase.CreateBaseTypes();
                    // PxcHtpBaseType is built twice, with false and then with true, and base types
                    // are created for each instance.
                    ImportClasses.PxcHtp.PxcHtpBaseType pxcHtpBase = new ImportClasses.PxcHtp.PxcHtpBaseType(false);
                    pxcHtpBase.CreateBaseTypes();
                    ImportClasses.PxcHtp.PxcHtpBaseType httBase = new ImportClasses.PxcHtp.PxcHtpBaseType(true);
                    httBase.CreateBaseTypes();
                    
                    processors.Add(new ImportClasses.Daldelio.ImportPowerSecond());
                    processors.Add(new ImportClasses.Daldelio.ImportPowerSeparateCasing());
                    processors.Add(new ImportClasses.Daldelio.ImportSignal());
                    processors.Add(new ImportClasses.Ilme.ImportRectangle());
                    processors.Add(new ImportClasses.Ftc.ImportSubD());
                    processors.Add(new ImportClasses.PxcHtp.ImportPxcHtpPlug());

                    // Every file is offered to every processor in list order. A file accepted by
                    // several processors is processed by each of them, and a file that none
                    // accepts is skipped without a log entry.
                    for (int i = 0; i < _xlsFilesPathes.Count; i++)
                    {
                        string fileName = _xlsFilesPathes[i];
                        foreach (ImportClasses.Interfaces.IExcelDataModelProcessor aProcessor in processors)
                        {
                            if (aProcessor.CanHandle(fileName))
                            {
                                QPinLog.General("Processing file {0}", fileName);
                                aProcessor.ProcessFile(fileName);
                            }
                        }
                    }
                }
                catch (System.Exception aE)
                {
                    QPinLog.Error("Import fails. ", aE);                                        
                    scope.VoteRollBack();
                    throw;
                }
            }
        }
        
        public void AddFile(string FileName)
        {
            _xlsFilesPathes.Add(FileName);
        }

        /// <summary>
        /// Checks only the registered list, not the file system, using exact case-sensitive string
        /// comparison.
        /// </summary>
        public bool IsFileExists(string FileName)
        {
            return _xlsFilesPathes.Contains(FileName);
        }

        /// <summary>
        /// Each name from the five normalized lists is passed to its lookup with true, and the
        /// returned records are discarded, so these loops act only through what the lookups do.
        /// </summary>
        protected static void RegistryNormalizedTypes()
        {
            foreach (string caseShapeName in QPin.Import.Normalize.Types.NormalizeCaseShapeType.Names)
            {
                CaseShapeType.FindCaseShapeTypeName(caseShapeName, true);
            }
            foreach (string pinAttachmentTypeName in QPin.Import.Normalize.Types.NormalizePiaAttachmentType.Names)
            {
                PinAttachementType.FindByTypeName(pinAttachmentTypeName, true);
            }
            foreach (string mountTypeName in QPin.Import.Normalize.Types.NormalizeMountType.Names)
            {
                MountType.FindMountTypeName(mountTypeName, true);
            }
            foreach (string caseType in QPin.Import.Normalize.Types.NormalizeCaseType.Names)
            {
                CaseType.FindCaseTypeName(caseType, true);
            }
            foreach (string caseCoding in QPin.Import.Normalize.Types.NormalizeCaseCoding.Names)
            {
                CodingType.FindCodingTypeName(caseCoding, true);
            }
        }
    }
}

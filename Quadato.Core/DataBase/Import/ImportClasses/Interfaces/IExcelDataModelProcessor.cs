namespace Quadato.Core.DataBase.Import.ImportClasses.Interfaces
{
    #region IExcelDataModelProcessor

    /// <summary>
    /// Excel Model Processor
    /// </summary>
    public interface IExcelDataModelProcessor
    {
        /// <summary>
        /// Check Import Model
        /// </summary>
        /// <param name="aExcelFileName"></param>
        /// <returns></returns>
        bool CanHandle(string aExcelFileName);

        /// <summary>
        /// start Import
        /// </summary>
        /// <param name="aExcelFileName"></param>
        void ProcessFile(string aExcelFileName);

        /// <summary>
        /// get BaseTypes
        /// </summary>
        IBaseTypeImport BaseType { get; }

    }
    #endregion
}

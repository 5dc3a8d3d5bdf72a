namespace Quadato.Core.DataBase.Import
{
    /// <summary>
    /// Singleton class
    /// </summary>
    public class ImportElementsQueue
    {
        /// <summary>
        /// Stored instance of singleton class
        /// </summary>
        private static ImportElementsQueue _instance = null;

        /// <summary>
        /// Return instance of ImportElementsQueue (singleton)
        /// </summary>
        /// <returns></returns>
        public static ImportElementsQueue Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImportElementsQueue();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so the Instance property is the only way to get an object of this class.
        /// </summary>
        private ImportElementsQueue() { 
        
        }
    }
}

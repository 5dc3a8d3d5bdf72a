/*
 * Keeps a process-wide map from trimmed coding strings to PinAttachementType records.
 * AddCodingElement creates and saves a record the first time a coding is seen and returns the
 * cached instance after that. GetCodingElement only reads the map and returns null for codings
 * never added.
 */
using System.Collections.Specialized;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    class PinAttachmentTypeCodingHelper
    {
        public static readonly string Gold = "gold";
        public static readonly string Silver = "silver";


        private PinAttachmentTypeCodingHelper(){}

        /// <summary>
        /// Keys compare case-sensitively. The map lives only in memory, so it starts empty in each
        /// process and knows nothing of rows already in the database.
        /// </summary>
        static HybridDictionary _mapping = new HybridDictionary(); 

        public static PinAttachementType AddCodingElement(string aCoding, string aText)
        {
            string coding = FormatString.Trim(aCoding); 
            
            if (coding.Length == 0)
                throw new System.Exception( "Coding param should be not empty string" );

            if (!_mapping.Contains(coding))
            {
                PinAttachementType newElement = new PinAttachementType();

                string text = FormatString.TrimFirstUpperLetter(aText);

                // This is checked only for a new coding and before Create, so an empty text throws
                // without saving anything; for a known coding, aText is ignored.
                if (text.Length == 0)
                    throw new System.Exception("Text param should be not empty string");

                newElement.PinAttachementTypeName = text;
                                
                newElement.Create(); 

                _mapping.Add(coding, newElement);
            }

            return (PinAttachementType)_mapping[coding]; 
        }

        public static PinAttachementType GetCodingElement(string aCoding) {
            string coding = FormatString.Trim(aCoding);
            if (_mapping.Contains(coding)) {
                return (PinAttachementType)_mapping[coding]; 
            }

            return null;

        }
    }
}

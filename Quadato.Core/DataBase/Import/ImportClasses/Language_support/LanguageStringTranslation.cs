using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quadato.Core.DataBase.Import.ImportClasses.Language_support
{
    /// <summary>
    /// German English Translation

    /// </summary>
    [System.SerializableAttribute()]
    public class LanguageStringTranslation
    {

        public int IDLanguageString;
        public string LanguageDefault;
        public string LanguageDeutch;
        public string LanguageEnglish;
        

        public static void Serialize(List<LanguageStringTranslation> StringTable, string FileName)
        {

            // FileMode.Create overwrites any existing file with the same name; the file is closed
            // also when serialization throws.
            using (System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Create))
            if (fs != null)
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(List<LanguageStringTranslation>));
                mySerializer.Serialize(fs, StringTable);
                fs.Close();

            }
        }

        public static List<LanguageStringTranslation> DeSerialize(string FileName)
        {
            List<LanguageStringTranslation> StringTable = null;
            // Construct an instance of the XmlSerializer with the type
            // of object that is being deserialized.
            XmlSerializer mySerializer = new XmlSerializer(typeof(List<LanguageStringTranslation>));
            // To read the file, create a FileStream, closed also when deserialization throws.
            using (System.IO.FileStream myFileStream = new System.IO.FileStream(FileName, System.IO.FileMode.Open))
            if (myFileStream != null)
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // Blocking DTDs and external resolution keeps the XML file from pulling in outside
                // content.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                // Call the Deserialize method and cast to the object type.
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(myFileStream, settings))
                    StringTable = (List<LanguageStringTranslation>)mySerializer.Deserialize(reader);
                myFileStream.Close();

            }
            // Stays null when deserialization returns nothing.
            return StringTable;
        }
    }
}

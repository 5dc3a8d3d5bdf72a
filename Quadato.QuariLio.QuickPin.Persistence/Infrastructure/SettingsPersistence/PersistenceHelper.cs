using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Quadato.QuariLio.QuickPin.Infrastructure.SettingsPersistence 
{
    /// <summary>
    /// Provides static functions for serializing and deserializing objects to and from XML formatted streams.
    /// </summary>
    public static class PersistenceHelper
    {

        /// <summary>
        /// Deserializes an object from the XML stream specified.    
        /// </summary>
        /// <typeparam name="T">The type of object</typeparam>
        /// <param name="reader">The XML stream to use for the object</param>
        /// <returns>An object of the specified type</returns>
        public static T DeserializeObject<T>(XmlReader reader) where T : class
        {
            // Checked before the serializer is built so a null reader fails with a clear parameter
            // name.
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Built for the declared T, so the XML root must match T and a derived type's root is
            // rejected.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            
            return (T)serializer.Deserialize(reader);
        }


        /// <summary>
        /// Gets an XML serialized object and converts it to a typed object
        /// </summary>
        /// <typeparam name="T">type of the .Net Class representing the imported object</typeparam>
        /// <param name="xmlFilePath">path of the xml file representing a serialized .Net object</param>
        /// <returns>type of .Net Class representing the imported object</returns>
        public static T GetXmlDeserialized<T>(string xmlFilePath)
        {
            // The serializer is built before the file is opened, so serializer errors leave no
            // file handle open.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            TextReader reader = null;
            try
            {
                reader = new StreamReader(xmlFilePath);
                // A missing file or malformed XML throws out of here; the finally block still
                // closes the reader.
                return (T)serializer.Deserialize(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Serializes an object to the XML writer specified.
        /// </summary>
        /// <typeparam name="T">The type of object to Serialize</typeparam>
        /// <param name="toSerialize">The object to Serialize</param>
        /// <param name="writer">The XML writer to Serialize to.</param>
        public static void SerializeObject<T>(T toSerialize, XmlWriter writer) where T : class
        {
            if(toSerialize == null)
            {
                throw new ArgumentNullException("toSerialize");
            }
            if(writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Uses the runtime type, unlike SerializeXml, so a derived instance is written with
            // all of its own members.
            XmlSerializer serializer = new XmlSerializer(toSerialize.GetType());
            serializer.Serialize(writer, toSerialize);
        }

        /// <summary>
        /// Serializes a typed object to a xml file.
        /// </summary>
        /// <typeparam name="T">type of object to serialize</typeparam>
        /// <param name="toSerialize">object supposed to be serialized in xml file</param>
        /// <param name="xmlFilePath">path of the xml file representing a .Net object</param>
        public static void SerializeXml<T>(T toSerialize, string xmlFilePath)
        {
            // Uses the declared T, so a derived instance passed here serializes as T only or
            // throws if the derived type is not known to the serializer.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            TextWriter writer = null;
            try
            {
                if (File.Exists(xmlFilePath))
                {
                    // The old file is deleted before the new one is written; if serialization then
                    // fails, the previous contents are gone and a partial file may remain.
                    File.Delete(xmlFilePath);
                }
                // StreamWriter writes UTF-8, and Close in the finally block flushes what was
                // written even when Serialize throws.
                writer = new StreamWriter(xmlFilePath);
                serializer.Serialize(writer, toSerialize);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

    }
}

using System.IO;
using System.Xml.Serialization;

namespace Quadato.Core.Api.CableData.Model
{
    /// <summary>
    /// Reads TALSANIA cables from the cable data folder: one XML file per cable, named after its
    /// article number ("&lt;article number&gt;.xml", the serialised <see cref="TalsaniaCable"/>).
    /// </summary>
    public static class TalsaniaCableFactory
    {
        /// <summary>
        /// Null when there is no file for the article number.
        /// </summary>
        public static TalsaniaCable CreateFromFile(string aArticleNumber)
        {
            string fileName = Path.Combine(Paths.CableDataFolder, aArticleNumber + ".xml");
            if (!File.Exists(fileName))
                return null;

            using (FileStream stream = File.OpenRead(fileName))
                return (TalsaniaCable)new XmlSerializer(typeof(TalsaniaCable)).Deserialize(stream);
        }
    }
}

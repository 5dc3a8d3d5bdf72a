// Stand-in for the maker's web services' data: the user ids, sessions and cable configurations it
// handed out (DATAFOLDER/store.xml) and the configurations' macro files (DATAFOLDER/macros), in the
// host stand-in's macro format (a <macro> of functions and connections, see the host API stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using QPin.Api.P8Addin.Serialization;

namespace QuickPinServer
{
    public class Store
    {
        private string _folder;

        /// <summary>Goes into the hashes of the ids the server hands out.</summary>
        public string Secret = Guid.NewGuid().ToString("N");
        public List<Guid> Users = new List<Guid>();
        public List<Session> Sessions = new List<Session>();
        public List<Configuration> Configurations = new List<Configuration>();

        public static Store Load(string folder)
        {
            string path = Path.Combine(folder, "store.xml");
            Store store;
            if (File.Exists(path))
            {
                using (var stream = File.OpenRead(path))
                    store = (Store)new XmlSerializer(typeof(Store)).Deserialize(stream);
            }
            else
            {
                store = new Store();
            }
            store._folder = folder;
            return store;
        }

        public void Save()
        {
            Directory.CreateDirectory(_folder);
            using (var stream = File.Create(Path.Combine(_folder, "store.xml")))
                new XmlSerializer(typeof(Store)).Serialize(stream, this);
        }

        public string MacroPath(Configuration configuration)
        {
            return Path.Combine(_folder, "macros", configuration.FileName);
        }
    }

    public class Session
    {
        public Guid Id;
        public Guid UserId;
    }

    /// <summary>
    /// A configured cable: a cable of WireCount wires whose wire i joins plug i of the plug strip at
    /// side A (marked Marking1) to plug i of the strip at side B (marked Marking2).
    /// </summary>
    public class Configuration
    {
        public int Id;
        public Guid UserId;
        /// <summary>Counts the reconfigurations; each gives a new material number and macro file.</summary>
        public int Revision;
        public string Description;
        public string PartNumber;
        public string Diameter;
        public string Length = "1";
        public string Marking1;
        public string Marking2;
        public int WireCount = 2;
        public bool Shielded;
        public DateTime Generated;

        public string MaterialNumber { get { return string.Format("QP{0:D6}-{1:D2}", Id, Revision); } }
        public string FileName { get { return MaterialNumber + ".ema"; } }
        public string CableType { get { return (Shielded ? "LiYCY " : "LiYY ") + WireCount + "x"; } }
        public string CablePartNumber { get { return "TALSANIA." + (PartNumber ?? CableType.Replace(" ", "")); } }
        public string PlugStripPartNumber { get { return "TALSANIA.CON" + WireCount; } }
        public string TechnicalDescription { get { return string.Format("{0}, {1} m, {2} - {3}", CableType, Length, Marking1, Marking2); } }

        public CableConfigurationDescriptor Descriptor()
        {
            var descriptor = new CableConfigurationDescriptor
            {
                MaterialNumber = MaterialNumber,
                CableType = CableType,
                CablePartNumber = CablePartNumber,
                CableLength = Length,
                CableWireCount = WireCount
            };
            for (int side = 0; side < 2; side++)
            {
                descriptor.PlugStrips.Add(new PlugStripDescriptor
                {
                    PartNumber = PlugStripPartNumber,
                    Plugs = Enumerable.Range(1, WireCount).Select(n => new PlugDescriptor
                    {
                        Number = n.ToString(),
                        TargetPlugs = { new TargetPlugDescriptor { Number = n.ToString() } }
                    }).ToList()
                });
            }
            return descriptor;
        }

        public XDocument Macro()
        {
            int id = 0;
            Func<string, object, XElement> property = (name, value) => new XElement("property", new XAttribute("name", name), value);
            var cable = new XElement("function", new XAttribute("id", ++id), new XAttribute("category", "Cable"),
                property("FUNC_FULLDEVICETAG", "-W" + Id),
                property("FUNC_DEVICETAG_FULLNAME", "-W" + Id),
                property("FUNC_CABLETYPE", CableType),
                property("FUNC_CABLELENGTH_VALUE", Length),
                property("FUNC_CABLEWIRECOUNT", WireCount),
                property("CABLE_COUNTOFSHIELDS", Shielded ? 1 : 0),
                new XElement("property", new XAttribute("name", "FUNC_SUPPLEMENTARYFIELD"), new XAttribute("index", 1), MaterialNumber),
                property("40243", Id),
                new XElement("article", new XAttribute("partnr", CablePartNumber),
                             string.IsNullOrEmpty(Diameter) ? null : property("ARTICLE_OUTERDIAMETER", Diameter)));
            var macro = new XElement("macro", cable);
            var pins = new int[2, WireCount];
            for (int side = 0; side < 2; side++)
            {
                int strip = ++id;
                macro.Add(new XElement("function", new XAttribute("id", strip), new XAttribute("category", "PlugStrip"),
                                       property("FUNC_DEVICETAG_FULLNAME", (side == 0 ? Marking1 : Marking2) ?? "-X" + Id + (side == 0 ? "A" : "B")),
                                       new XElement("article", new XAttribute("partnr", PlugStripPartNumber))));
                for (int wire = 0; wire < WireCount; wire++)
                {
                    int plug = ++id;
                    pins[side, wire] = ++id;
                    macro.Add(new XElement("function", new XAttribute("id", plug), new XAttribute("category", "Plug"), new XAttribute("parent", strip),
                                           property("FUNC_PINORTERMINALNUMBER", wire + 1), property("40243", Id),
                                           new XElement("pin", new XAttribute("id", pins[side, wire]))));
                }
            }
            for (int wire = 0; wire < WireCount; wire++)
            {
                macro.Add(new XElement("connection", new XAttribute("id", ++id), new XAttribute("start", pins[0, wire]), new XAttribute("end", pins[1, wire]),
                                       new XElement("defpoint", new XAttribute("id", ++id), new XAttribute("cable", 1), property("40243", wire + 1))));
            }
            return new XDocument(macro);
        }
    }
}

// Stand-in for the CAD host's projects. A project is an XML file of the stand-in's own format,
// loaded by ProjectManager.OpenProject and written back (with what the add-in changed) by Close:
//
// <project number="1">                              number: first part of every DB object id ("1/12")
//   <page id="1" name="=A1/1">                      name: the page's IdentifyingName
//     <function id="10" category="Cable">           category: a Function.Enums.Category name
//       <property name="FUNC_CABLETYPE">LiYY</property>        named property
//       <property name="FUNC_SUPPLEMENTARYFIELD" index="1">M-1</property>   indexed property
//       <property name="40243">cfg-1</property>    property by id (the add-in's user properties)
//       <article partnr="TALSANIA.123"><property name="ARTICLE_OUTERDIAMETER">12,5</property></article>
//     </function>
//     <function id="20" category="PlugStrip"/>
//     <function id="21" category="Plug" parent="20">          parent: the parent function (its strip)
//       <property name="FUNC_PINORTERMINALNUMBER">1</property>
//       <pin id="22"/>
//     </function>
//   </page>
//   <connection id="30" start="22" end="41" shieldings="">   start/end: pin ids; shieldings: shield function ids
//     <defpoint id="31" cable="10"><property name="40243">1</property></defpoint>   cable: the cable function id
//   </connection>
//   <message region="999" id="444" object="10">text</message>   messages the add-in printed
// </project>
//
// Ids are whole numbers, unique in the file. Two objects are equal when they stand for the same
// element of the project.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.DataModel.Graphics;

namespace Quadato.EplApi.DataModel
{
    public class ProjectManager
    {
        /// <summary>The open project (the stand-in holds one at a time).</summary>
        internal static Project Current;

        /// <summary>
        /// Opens the project file (backslashes taken as folder separators); null when it can't be read.
        /// The open project's file gives the open project, with its changes; a closed project's file
        /// opens anew, with new objects (as in the host, the objects of a closed project are done with).
        /// </summary>
        public Project OpenProject(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (Current != null && Path.GetFullPath(Current.ProjectLinkFilePath) == Path.GetFullPath(path)) return Current;
            try
            {
                Current = new Project(path, XDocument.Load(path));
                return Current;
            }
            catch (IOException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }

    public class Project : StorableObject
    {
        private readonly Dictionary<string, StorableObject> _byId = new Dictionary<string, StorableObject>();
        private readonly Dictionary<XElement, StorableObject> _byElement = new Dictionary<XElement, StorableObject>();

        internal Project(string path, XDocument document) : base(null, document.Root)
        {
            ProjectLinkFilePath = path;
            Document = document;
            Load();
        }

        internal XDocument Document { get; private set; }
        internal List<Page> Pages { get; private set; }
        internal List<Function> Functions { get; private set; }
        internal List<Connection> Connections { get; private set; }
        internal string Number { get { return (string)Element.Attribute("number") ?? "1"; } }

        public string ProjectName { get { return Path.GetFileNameWithoutExtension(ProjectLinkFilePath); } }
        public string ProjectLinkFilePath { get; private set; }

        /// <summary>Writes the project back to its file and closes it.</summary>
        public void Close()
        {
            Document.Save(ProjectLinkFilePath);
            if (ProjectManager.Current == this) ProjectManager.Current = null;
        }

        /// <summary>Builds the objects of the project from its XML.</summary>
        internal void Load()
        {
            _byId.Clear();
            _byElement.Clear();
            Pages = Element.Elements("page").Select(e => Add(new Page(this, e))).ToList();
            Functions = Element.Elements("page").Elements("function").Select(e => Add(Function.Create(this, e))).ToList();
            foreach (var pin in Element.Elements("page").Elements("function").Elements("pin")) Add(new Pin(this, pin));
            Connections = Element.Elements("connection").Select(e => Add(new Connection(this, e))).ToList();
            foreach (var point in Element.Elements("connection").Elements("defpoint")) Add(new ConnectionDefinitionPoint(this, point));
        }

        private T Add<T>(T storable) where T : StorableObject
        {
            string id = (string)storable.Element.Attribute("id");
            if (id != null) _byId[id] = storable;
            _byElement[storable.Element] = storable;
            return storable;
        }

        /// <summary>The object with the id in the element's attribute, or null.</summary>
        internal T ById<T>(XElement element, string attribute) where T : StorableObject
        {
            StorableObject storable;
            string id = (string)element.Attribute(attribute);
            return id != null && _byId.TryGetValue(id, out storable) ? storable as T : null;
        }

        internal T Of<T>(XElement element) where T : StorableObject
        {
            StorableObject storable;
            return _byElement.TryGetValue(element, out storable) ? storable as T : null;
        }
    }
}

// Stand-in for the CAD host's pages: a <page> element of the project (see Project.cs).
using System.Xml.Linq;

namespace Quadato.EplApi.DataModel.Graphics
{
    public class Page : StorableObject
    {
        internal Page(Project project, XElement element) : base(project, element)
        {
        }

        public string IdentifyingName { get { return (string)Element.Attribute("name") ?? ""; } }
    }
}

// Stand-in for the CAD host's typed functions: a function of these categories is created as one.
using System.Linq;
using System.Xml.Linq;

namespace Quadato.EplApi.DataModel.EObjects
{
    public class Cable : Function
    {
        internal Cable(Project project, XElement element) : base(project, element)
        {
        }
    }

    public class Plug : Function
    {
        internal Plug(Project project, XElement element) : base(project, element)
        {
        }

        public PlugStrip PlugStrip { get { return ParentFunction as PlugStrip; } }
    }

    public class PlugStrip : Function
    {
        internal PlugStrip(Project project, XElement element) : base(project, element)
        {
        }

        public Plug[] Plugs { get { return Project.Functions.OfType<Plug>().Where(p => Equals(p.ParentFunction)).ToArray(); } }
    }

    public class Terminal : Function
    {
        internal Terminal(Project project, XElement element) : base(project, element)
        {
        }
    }
}

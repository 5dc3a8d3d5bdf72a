// Stand-in for the CAD host's data model objects: every object is an element of the project's
// XML (see Project.cs), and reads and writes go straight to that element.
using System;
using System.Linq;
using System.Xml.Linq;
using Quadato.EplApi.DataModel.EObjects;
using Quadato.EplApi.DataModel.Graphics;

namespace Quadato.EplApi.DataModel
{
    public class StorableObject
    {
        private readonly Project _project;

        internal StorableObject(Project project, XElement element)
        {
            _project = project;
            Element = element;
        }

        internal XElement Element { get; private set; }

        public Project Project { get { return _project ?? (Project)this; } }

        public PropertyList Properties { get { return new PropertyList(this); } }

        public override bool Equals(object obj)
        {
            var other = obj as StorableObject;
            return other != null && other.Element == Element;
        }

        public override int GetHashCode()
        {
            return Element.GetHashCode();
        }
    }

    public class SymbolReference : StorableObject
    {
        internal SymbolReference(Project project, XElement element) : base(project, element)
        {
        }
    }

    /// <summary>A function's category; compares with Function.Enums.Category and with its number.</summary>
    public struct FunctionCategory
    {
        private readonly int _value;

        internal FunctionCategory(int value)
        {
            _value = value;
        }

        public static implicit operator int(FunctionCategory category)
        {
            return category._value;
        }

        public static implicit operator Function.Enums.Category(FunctionCategory category)
        {
            return (Function.Enums.Category)category._value;
        }

        public override string ToString()
        {
            return ((Function.Enums.Category)_value).ToString();
        }
    }

    public class Function : SymbolReference
    {
        public class Enums
        {
            public enum Category
            {
                /// <summary>No category: a filter with it takes every function.</summary>
                Undefined = 0,
                General = 100,
                PlugStrip = 200,
                Plug = 210,
                Terminal = 300,
                Cable = 400,
                Shield = 410,
                Connector = 500,
                Coupling = 510,
            }
        }

        internal Function(Project project, XElement element) : base(project, element)
        {
        }

        internal static Function Create(Project project, XElement element)
        {
            switch ((Enums.Category)Enum.Parse(typeof(Enums.Category), (string)element.Attribute("category") ?? "General"))
            {
                case Enums.Category.Cable: return new Cable(project, element);
                case Enums.Category.Plug: return new Plug(project, element);
                case Enums.Category.PlugStrip: return new PlugStrip(project, element);
                case Enums.Category.Terminal: return new Terminal(project, element);
                default: return new Function(project, element);
            }
        }

        public FunctionCategory Category
        {
            get { return new FunctionCategory((int)Enum.Parse(typeof(Enums.Category), (string)Element.Attribute("category") ?? "General")); }
        }

        public Page Page { get { return Project.Of<Page>(Element.Parent); } }

        public Function ParentFunction { get { return Project.ById<Function>(Element, "parent"); } }

        public Pin[] Pins { get { return Element.Elements("pin").Select(e => Project.Of<Pin>(e)).ToArray(); } }

        /// <summary>The connections at this function's pins.</summary>
        public Connection[] Connections
        {
            get { return Project.Connections.Where(c => Equals(c.StartSymbolReference) || Equals(c.EndSymbolReference)).ToArray(); }
        }

        public ArticleReference[] ArticleReferences
        {
            get { return Element.Elements("article").Select(e => new ArticleReference(Project, e)).ToArray(); }
        }
    }

    public class Pin : StorableObject
    {
        internal Pin(Project project, XElement element) : base(project, element)
        {
        }

        public Function ParentFunction { get { return Project.Of<Function>(Element.Parent); } }

        public Connection[] Connections
        {
            get { return Project.Connections.Where(c => Equals(c.StartPin) || Equals(c.EndPin)).ToArray(); }
        }

        /// <summary>The pins at the other ends of this pin's connections.</summary>
        public Pin[] TargetPins
        {
            get { return Connections.Select(c => Equals(c.StartPin) ? c.EndPin : c.StartPin).Where(p => p != null).ToArray(); }
        }
    }

    public class Connection : StorableObject
    {
        internal Connection(Project project, XElement element) : base(project, element)
        {
        }

        internal Pin StartPin { get { return Project.ById<Pin>(Element, "start"); } }
        internal Pin EndPin { get { return Project.ById<Pin>(Element, "end"); } }

        public SymbolReference StartSymbolReference { get { return StartPin == null ? null : StartPin.ParentFunction; } }
        public SymbolReference EndSymbolReference { get { return EndPin == null ? null : EndPin.ParentFunction; } }

        public ConnectionDefinitionPoint[] ConnectionDefPoints
        {
            get { return Element.Elements("defpoint").Select(e => Project.Of<ConnectionDefinitionPoint>(e)).ToArray(); }
        }

        public Function[] Shieldings
        {
            get
            {
                return ((string)Element.Attribute("shieldings") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(id => Project.Functions.FirstOrDefault(f => (string)f.Element.Attribute("id") == id))
                    .Where(f => f != null).ToArray();
            }
        }

        /// <summary>True when the connection runs through a cable.</summary>
        public bool IsWireInCable { get { return ConnectionDefPoints.Any(p => p.CableDefinitionLine != null); } }
    }

    public class ConnectionDefinitionPoint : StorableObject
    {
        internal ConnectionDefinitionPoint(Project project, XElement element) : base(project, element)
        {
        }

        public Cable CableDefinitionLine { get { return Project.ById<Cable>(Element, "cable"); } }
    }

    public class ArticleReference : StorableObject
    {
        internal ArticleReference(Project project, XElement element) : base(project, element)
        {
        }

        public string PartNr { get { return (string)Element.Attribute("partnr") ?? ""; } }

        public Article Article { get { return new Article(Project, Element); } }
    }

    public class Article : StorableObject
    {
        internal Article(Project project, XElement element) : base(project, element)
        {
        }
    }

    public class FunctionsFilter
    {
        public Function.Enums.Category Category { get; set; }
    }

    public class ConnectionsFilter
    {
    }

    /// <summary>Finds the functions and connections of a project.</summary>
    public class DMObjectsFinder
    {
        private readonly Project _project;

        public DMObjectsFinder(Project project)
        {
            _project = project;
        }

        public Function[] GetFunctions(FunctionsFilter filter)
        {
            return _project.Functions
                .Where(f => filter.Category == Function.Enums.Category.Undefined || (Function.Enums.Category)f.Category == filter.Category)
                .ToArray();
        }

        public Connection[] GetConnections(ConnectionsFilter filter)
        {
            return _project.Connections.ToArray();
        }
    }
}

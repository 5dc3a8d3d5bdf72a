// Stand-in for the CAD host's properties: a <property name=".." index="..">text</property> element
// of the object's XML (see Project.cs). Named properties go by their name, the others (the
// add-in's user properties 40243, 40244, 40245) by their id number; index 0 is written without
// an index attribute. The stand-in keeps one text for all languages.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Quadato.EplApi.Base;

namespace Quadato.EplApi.DataModel.Properties
{
    /// <summary>Property ids of functions; the add-in casts its user properties from their numbers.</summary>
    public enum Function
    {
    }
}

namespace Quadato.EplApi.DataModel
{
    public class PropertyList
    {
        private readonly StorableObject _owner;

        internal PropertyList(StorableObject owner)
        {
            _owner = owner;
        }

        public PropertyValue this[Properties.Function id]
        {
            get { return Named(((int)id).ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>The object's id in the project's database, e.g. "1/12" (project number / object id).</summary>
        public PropertyValue PROPUSER_DBOBJECTID
        {
            get { return new PropertyValue(_owner.Project.Number + "/" + ((string)_owner.Element.Attribute("id") ?? "0")); }
        }

        public PropertyValue FUNC_FULLDEVICETAG { get { return Named("FUNC_FULLDEVICETAG"); } }
        public PropertyValue FUNC_DEVICETAG_FULLNAME { get { return Named("FUNC_DEVICETAG_FULLNAME"); } }
        public PropertyValue FUNC_CABLETYPE { get { return Named("FUNC_CABLETYPE"); } }
        public PropertyValue FUNC_CABLELENGTH_VALUE { get { return Named("FUNC_CABLELENGTH_VALUE"); } }
        public PropertyValue FUNC_CABLEWIRECOUNT { get { return Named("FUNC_CABLEWIRECOUNT"); } }
        public PropertyValue FUNC_PINORTERMINALNUMBER { get { return Named("FUNC_PINORTERMINALNUMBER"); } }
        public PropertyValue FUNC_SUPPLEMENTARYFIELD { get { return Named("FUNC_SUPPLEMENTARYFIELD"); } }
        public PropertyValue CABLE_COUNTOFSHIELDS { get { return Named("CABLE_COUNTOFSHIELDS"); } }
        public PropertyValue ARTICLE_OUTERDIAMETER { get { return Named("ARTICLE_OUTERDIAMETER"); } }

        private PropertyValue Named(string name)
        {
            return new PropertyValue(_owner.Element, name, 0);
        }
    }

    public class PropertyValue
    {
        private readonly XElement _owner;
        private readonly string _name;
        private readonly int _index;
        private readonly string _fixedText;

        internal PropertyValue(XElement owner, string name, int index)
        {
            _owner = owner;
            _name = name;
            _index = index;
        }

        /// <summary>A value the host computes (read only).</summary>
        internal PropertyValue(string fixedText)
        {
            _fixedText = fixedText;
        }

        public PropertyValue this[int index]
        {
            get { return new PropertyValue(_owner, _name, index); }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(ToString()); }
        }

        public override string ToString()
        {
            if (_owner == null) return _fixedText;
            var element = Find();
            return element == null ? "" : element.Value;
        }

        public string ToString(ISOCode.Language language)
        {
            return ToString();
        }

        public int ToInt()
        {
            int value;
            int.TryParse(ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public void SetString(string value, ISOCode.Language language)
        {
            var element = Find();
            if (element == null)
            {
                element = new XElement("property", new XAttribute("name", _name));
                if (_index != 0) element.Add(new XAttribute("index", _index));
                _owner.Add(element);
            }
            element.Value = value ?? "";
        }

        public static implicit operator string(PropertyValue value)
        {
            return value.ToString();
        }

        private XElement Find()
        {
            return _owner.Elements("property").FirstOrDefault(
                e => (string)e.Attribute("name") == _name && ((int?)e.Attribute("index") ?? 0) == _index);
        }
    }
}

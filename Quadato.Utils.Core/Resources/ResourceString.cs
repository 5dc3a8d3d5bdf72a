namespace Quadato.Utils.Resources
{
    /// <summary>
    /// A localisable text: its id is looked up in the language set on the ResourceManager, and the
    /// default text is given where no translation is found.
    /// </summary>
    public class ResourceString
    {
        public static readonly ResourceString Empty = new ResourceString(string.Empty, string.Empty);

        private readonly string _id;
        private readonly string _defaultText;

        public ResourceString(string id, string defaultText)
        {
            _id = id;
            _defaultText = defaultText;
        }

        public string Id
        {
            get { return _id; }
        }

        public override string ToString()
        {
            string text = ResourceManager.Initialized ? ResourceManager.Instance.GetString(_id) : null;
            return text ?? _defaultText;
        }

        public static implicit operator string(ResourceString resourceString)
        {
            return resourceString == null ? null : resourceString.ToString();
        }
    }
}

// Stand-in for the Razor XML configuration: a tree of categories holding options, kept in memory.
// A category path is split on '\' and '/'; an indexer given "create" makes what is missing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Razor.Configuration
{
  public class XmlConfiguration
  {
    public XmlConfigurationCategoryCollection Categories { get; } = new XmlConfigurationCategoryCollection();
  }

  public class XmlConfigurationCategory
  {
    internal XmlConfigurationCategoryCollection Owner;

    internal XmlConfigurationCategory(string elementName, XmlConfigurationCategoryCollection owner)
    {
      ElementName = elementName;
      Owner = owner;
    }

    public string ElementName { get; }
    public bool Hidden { get; set; }
    public XmlConfigurationCategoryCollection Categories { get; } = new XmlConfigurationCategoryCollection();
    public XmlConfigurationOptionCollection Options { get; } = new XmlConfigurationOptionCollection();

    /// <summary>Removes the category, with all it holds, from its parent.</summary>
    public void Remove()
    {
      Owner.Items.Remove(this);
    }
  }

  public class XmlConfigurationCategoryCollection : IEnumerable
  {
    internal readonly List<XmlConfigurationCategory> Items = new List<XmlConfigurationCategory>();

    public XmlConfigurationCategory this[string path]
    {
      get { return this[path, false]; }
    }

    /// <summary>The category at the path below this collection, or null where one is missing and not created.</summary>
    public XmlConfigurationCategory this[string path, bool createIfNotFound]
    {
      get
      {
        XmlConfigurationCategoryCollection collection = this;
        XmlConfigurationCategory category = null;
        foreach (string name in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
          category = collection.Items.Find(c => c.ElementName == name);
          if (category == null)
          {
            if (!createIfNotFound)
              return null;
            category = new XmlConfigurationCategory(name, collection);
            collection.Items.Add(category);
          }
          collection = category.Categories;
        }
        return category;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return Items.ToArray().GetEnumerator();
    }
  }

  public class XmlConfigurationOption
  {
    internal XmlConfigurationOption(string elementName, object value)
    {
      ElementName = elementName;
      Value = value;
    }

    public string ElementName { get; }
    public object Value { get; set; }
    public bool Hidden { get; set; }
  }

  public class XmlConfigurationOptionCollection : IEnumerable
  {
    private readonly List<XmlConfigurationOption> _items = new List<XmlConfigurationOption>();

    public XmlConfigurationOption this[string name]
    {
      get { return _items.Find(o => o.ElementName == name); }
    }

    public XmlConfigurationOption this[string name, bool createIfNotFound]
    {
      get { return this[name, createIfNotFound, null]; }
    }

    /// <summary>The named option; one made here starts with the given value.</summary>
    public XmlConfigurationOption this[string name, bool createIfNotFound, object value]
    {
      get
      {
        XmlConfigurationOption option = this[name];
        if (option == null && createIfNotFound)
          _items.Add(option = new XmlConfigurationOption(name, value));
        return option;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return _items.ToArray().GetEnumerator();
    }
  }
}

// Stand-in for Castle ActiveRecord's configuration sources: the database settings that
// ActiveRecordStarter hands on to NHibernate, given in code or in the "activeRecord" section.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Castle.Core.Configuration;

namespace Castle.ActiveRecord.Framework
{
    /// <summary>Gives the settings (children named by key, holding the value) for a record type.</summary>
    public interface IConfigurationSource
    {
        IConfiguration GetConfiguration(Type type);
    }
}

namespace Castle.ActiveRecord.Framework.Config
{
    /// <summary>Settings given in code, per record type; ActiveRecordBase's apply to every type.</summary>
    public class InPlaceConfigurationSource : IConfigurationSource
    {
        private readonly Dictionary<Type, IConfiguration> _configurations = new Dictionary<Type, IConfiguration>();

        public void Add(Type type, IDictionary properties)
        {
            MutableConfiguration configuration = new MutableConfiguration("config");
            foreach (DictionaryEntry entry in properties)
                configuration.Children.Add(new MutableConfiguration((string)entry.Key, (string)entry.Value));
            _configurations[type] = configuration;
        }

        public IConfiguration GetConfiguration(Type type)
        {
            IConfiguration configuration;
            return _configurations.TryGetValue(type, out configuration) ? configuration
                : type == typeof(ActiveRecordBase) ? null : GetConfiguration(typeof(ActiveRecordBase));
        }
    }

    /// <summary>
    /// Reads the "activeRecord" section of the application's configuration file:
    /// &lt;activeRecord&gt;&lt;config&gt;&lt;add key="..." value="..."/&gt;&lt;/config&gt;&lt;/activeRecord&gt;.
    /// </summary>
    public class ActiveRecordSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            Hashtable properties = new Hashtable();
            foreach (XmlNode add in section.SelectNodes("config/add"))
                properties[add.Attributes["key"].Value] = add.Attributes["value"].Value;
            InPlaceConfigurationSource source = new InPlaceConfigurationSource();
            source.Add(typeof(ActiveRecordBase), properties);
            return source;
        }
    }
}

// Stand-in for Castle ActiveRecord's ActiveRecordStarter: builds NHibernate 5 mappings from the
// record types' attributes and the session factory from the configuration source's settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Castle.ActiveRecord.Framework;
using Castle.Core.Configuration;
using NHibernate;

namespace Castle.ActiveRecord
{
    public static class ActiveRecordStarter
    {
        private static readonly XNamespace Hbm = "urn:nhibernate-mapping-2.2";
        private static ISessionFactory _sessionFactory;

        internal static ISessionFactory SessionFactory
        {
            get
            {
                if (_sessionFactory == null)
                    throw new InvalidOperationException("ActiveRecordStarter.Initialize has not been called.");
                return _sessionFactory;
            }
        }

        /// <summary>
        /// Maps the types (a JoinedBase type's subclasses among them become its joined subclasses) with
        /// the settings of ActiveRecordBase in the source: NHibernate's own keys (connection.*, dialect,
        /// hbm2ddl.auto ...). Native keys are identity columns that the database fills, as SQL Server's
        /// did, so rows that link tables get through many-to-many bags get their keys too.
        /// </summary>
        public static void Initialize(IConfigurationSource source, params Type[] types)
        {
            NHibernate.Cfg.Configuration cfg = new NHibernate.Cfg.Configuration();
            IConfiguration settings = source.GetConfiguration(typeof(ActiveRecordBase));
            foreach (IConfiguration setting in settings.Children)
                cfg.SetProperty(setting.Name, setting.Value);
            foreach (Type type in types.Where(t => MappedBase(t, types) == null))
                cfg.AddXmlString(new XDocument(new XElement(Hbm + "hibernate-mapping",
                    MapClass(Hbm + "class", type, types))).ToString());
            _sessionFactory = cfg.BuildSessionFactory();
        }

        private static Type MappedBase(Type type, Type[] types)
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                if (types.Contains(t)) return t;
            return null;
        }

        private static XElement MapClass(XName element, Type type, Type[] types)
        {
            ActiveRecordAttribute record = Attr<ActiveRecordAttribute>(type);
            XElement map = new XElement(element, new XAttribute("name", ClassName(type)),
                new XAttribute("table", Quote(record.Table)), new XAttribute("lazy", record.Lazy));
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                PrimaryKeyAttribute key = Attr<PrimaryKeyAttribute>(property);
                JoinedKeyAttribute joinedKey = Attr<JoinedKeyAttribute>(property);
                // A string property gets the NulEscapingString type in this stub, whereas Castle
                // ActiveRecord leaves it to NHibernate's default string type.
                PropertyAttribute column = Attr<PropertyAttribute>(property);
                BelongsToAttribute reference = Attr<BelongsToAttribute>(property);
                HasManyAttribute many = Attr<HasManyAttribute>(property);
                // A Native key always gets NHibernate's identity generator here, whatever the
                // dialect, whereas Castle ActiveRecord maps Native to NHibernate's native
                // generator, which picks identity, sequence or hilo by dialect.
                if (key != null)
                    map.AddFirst(new XElement(Hbm + "id", new XAttribute("name", property.Name),
                        new XAttribute("column", key.Column ?? property.Name),
                        new XElement(Hbm + "generator", new XAttribute("class", key.Generator == PrimaryKeyType.Native ? "identity" : "assigned"))));
                else if (joinedKey != null)
                    map.AddFirst(Key(joinedKey.Column), new XElement(Hbm + "property", new XAttribute("name", property.Name),
                        new XAttribute("column", joinedKey.Column), new XAttribute("insert", false), new XAttribute("update", false)));
                else if (column != null)
                    map.Add(new XElement(Hbm + "property", new XAttribute("name", property.Name),
                        new XAttribute("column", column.Column ?? property.Name), new XAttribute("not-null", column.NotNull),
                        new XAttribute("unique", column.Unique), new XAttribute("update", column.Update),
                        column.Length > 0 ? new XAttribute("length", column.Length) : null,
                        property.PropertyType == typeof(string) ? new XAttribute("type", ClassName(typeof(NulEscapingString))) : null));
                else if (reference != null)
                    map.Add(new XElement(Hbm + "many-to-one", new XAttribute("name", property.Name),
                        new XAttribute("column", reference.Column ?? property.Name), new XAttribute("class", ClassName(property.PropertyType)),
                        new XAttribute("not-null", reference.NotNull), new XAttribute("foreign-key", "none"),
                        new XAttribute("cascade", Cascade(reference.Cascade.ToString()))));
                else if (many != null)
                    map.Add(Bag(property, type, many));
            }
            foreach (Type subclass in types.Where(t => MappedBase(t, types) == type))
                map.Add(MapClass(Hbm + "joined-subclass", subclass, types));
            return map;
        }

        /// <summary>
        /// A bag of a one-to-many (keyed by the child's reference to this type unless a key column is
        /// named) or of a many-to-many through its link table. Collections load with their owner unless
        /// Lazy.
        /// </summary>
        private static XElement Bag(PropertyInfo property, Type owner, HasManyAttribute many)
        {
            HasAndBelongsToManyAttribute link = many as HasAndBelongsToManyAttribute;
            string keyColumn = many.ColumnKey ?? many.MapType.GetProperties()
                .Where(p => p.PropertyType.IsAssignableFrom(owner))
                .Select(p => Attr<BelongsToAttribute>(p)).First(b => b != null).Column;
            return new XElement(Hbm + "bag", new XAttribute("name", property.Name),
                link != null ? new XAttribute("table", Quote(link.Table)) : null,
                new XAttribute("inverse", many.Inverse), new XAttribute("lazy", many.Lazy),
                new XAttribute("cascade", Cascade(many.Cascade.ToString())),
                new XAttribute("collection-type", ClassName(typeof(NonGenericBag))), Key(keyColumn),
                link == null
                    ? new XElement(Hbm + "one-to-many", new XAttribute("class", ClassName(many.MapType)))
                    : new XElement(Hbm + "many-to-many", new XAttribute("class", ClassName(many.MapType)),
                        new XAttribute("column", link.ColumnRef), new XAttribute("foreign-key", "none")));
        }

        /// <summary>The schema made from the mappings holds no foreign-key constraints.</summary>
        private static XElement Key(string column)
        {
            // Every key here turns off its constraint, whereas Castle ActiveRecord leaves the
            // attribute out, so NHibernate's schema export creates the constraint.
            return new XElement(Hbm + "key", new XAttribute("column", column), new XAttribute("foreign-key", "none"));
        }

        private static T Attr<T>(MemberInfo member) where T : Attribute
        {
            return (T)member.GetCustomAttributes(typeof(T), false).FirstOrDefault();
        }

        private static string ClassName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        /// <summary>SaveUpdate becomes save-update, AllDeleteOrphan all-delete-orphan.</summary>
        private static string Cascade(string value)
        {
            return string.Concat(value.Select((c, i) => char.IsUpper(c) && i > 0 ? "-" + char.ToLower(c) : char.ToLower(c).ToString()));
        }

        /// <summary>A name in SQL Server brackets ("[ordering.ud_x]") becomes one quoted name (`ordering.ud_x`).</summary>
        private static string Quote(string table)
        {
            // Castle ActiveRecord hands the table name to NHibernate as written, whereas this stub
            // wraps it in backticks, which NHibernate then quotes for the dialect.
            return "`" + table.Trim('[', ']') + "`";
        }
    }
}

using System.Collections.Generic;
using System.Reflection;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Metadata;

namespace Quadato.Hql.Api
{
    /// <summary>
    /// Base of the HQL queries. A query class hands its HQL to this constructor and declares one
    /// property for each named parameter (":Name") of it. Execute binds each parameter from the
    /// property of the same name: a record by its key, so one with only its key set will do (null
    /// binds a null key), anything else as its value.
    /// </summary>
    public abstract class HqlQuery<T>
    {
        private readonly string _hql;

        protected HqlQuery(string hql)
        {
            _hql = hql;
        }

        /// <summary>
        /// The most rows Execute returns; 0 returns all.
        /// </summary>
        public int MaxResult { get; set; }

        /// <summary>
        /// Runs the query on the current session: rows of several values come back as object[],
        /// rows of one value as that value.
        /// </summary>
        public T[] Execute()
        {
            return ActiveRecordBase.Execute(session =>
            {
                IQuery query = session.CreateQuery(_hql);
                foreach (string name in query.NamedParameters)
                {
                    PropertyInfo property = GetType().GetProperty(name);
                    object value = property.GetValue(this, null);
                    IClassMetadata record = session.SessionFactory.GetClassMetadata(property.PropertyType);
                    if (record != null)
                        query.SetParameter(name, value == null ? null : record.GetIdentifier(value), record.IdentifierType);
                    else
                        query.SetParameter(name, value, NHibernateUtil.GuessType(property.PropertyType));
                }
                if (MaxResult > 0)
                    query.SetMaxResults(MaxResult);
                return new List<T>(query.List<T>()).ToArray();
            });
        }
    }
}

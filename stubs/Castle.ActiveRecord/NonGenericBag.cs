// Part of the Castle ActiveRecord stand-in: the NHibernate collection type of the records' bags.
// The records hold their collections as non-generic IList (new records an ArrayList), which
// NHibernate 5 no longer maps by itself; this bag wraps them as a list of objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Collection;
using NHibernate.Collection.Generic;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;

namespace Castle.ActiveRecord
{
    public class NonGenericBag : IUserCollectionType
    {
        public IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new PersistentGenericBag<object>(session);
        }

        public IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            return new PersistentGenericBag<object>(session, ((IList)collection).Cast<object>().ToList());
        }

        public IEnumerable GetElements(object collection)
        {
            return (IEnumerable)collection;
        }

        public bool Contains(object collection, object entity)
        {
            return ((IList)collection).Contains(entity);
        }

        public object IndexOf(object collection, object entity)
        {
            return ((IList)collection).IndexOf(entity);
        }

        public object ReplaceElements(object original, object target, ICollectionPersister persister, object owner,
            IDictionary copyCache, ISessionImplementor session)
        {
            IList result = (IList)target;
            result.Clear();
            foreach (object element in (IEnumerable)original)
                result.Add(element);
            return result;
        }

        public object Instantiate(int anticipatedSize)
        {
            return new List<object>();
        }
    }
}

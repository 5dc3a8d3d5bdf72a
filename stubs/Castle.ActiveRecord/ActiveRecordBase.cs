// Stand-in for Castle ActiveRecord's ActiveRecordBase: finders and persistence calls of the record
// types, run on NHibernate 5 sessions (the current TransactionScope's, else one per call).
using System;
using System.Collections;
using NHibernate;
using NHibernate.Criterion;
using ICriterion = NHibernate.Expression.ICriterion;

namespace Castle.ActiveRecord
{
    [Serializable]
    public abstract class ActiveRecordBase
    {
        /// <summary>
        /// Runs work on the NHibernate session of the current TransactionScope, or else on a session
        /// and transaction of its own that are committed and closed when the work returns.
        /// </summary>
        public static TResult Execute<TResult>(Func<ISession, TResult> work)
        {
            return TransactionScope.Run(work);
        }

        public static Array FindAll(Type type, params ICriterion[] criteria)
        {
            return Execute(session =>
            {
                IList list = CreateCriteria(session, type, criteria).List();
                Array result = Array.CreateInstance(type, list.Count);
                list.CopyTo(result, 0);
                return result;
            });
        }

        /// <summary>The record with the key; throws ObjectNotFoundException when there is none.</summary>
        public static object FindByPrimaryKey(Type type, object id)
        {
            object record = Execute(session => session.Get(type, id));
            if (record == null)
                throw new ObjectNotFoundException(id, type);
            return record;
        }

        /// <summary>The only record that matches, or null; throws when several match.</summary>
        public static object FindOne(Type type, params ICriterion[] criteria)
        {
            return Execute(session => CreateCriteria(session, type, criteria).UniqueResult());
        }

        public static object FindFirst(Type type, params ICriterion[] criteria)
        {
            return Execute(session => CreateCriteria(session, type, criteria).SetMaxResults(1).UniqueResult());
        }

        public static bool Exists(Type type, object id)
        {
            return Execute(session => session.Get(type, id)) != null;
        }

        public static bool Exists(Type type, params ICriterion[] criteria)
        {
            return Execute(session => CreateCriteria(session, type, criteria)
                .SetProjection(Projections.RowCount()).UniqueResult<int>()) > 0;
        }

        private static ICriteria CreateCriteria(ISession session, Type type, ICriterion[] criteria)
        {
            ICriteria result = session.CreateCriteria(type);
            foreach (ICriterion criterion in criteria)
                result.Add(criterion.Criterion);
            return result;
        }

        /// <summary>Inserts the record.</summary>
        public virtual void Create()
        {
            OnSave();
            Execute(session => session.Save(this));
        }

        /// <summary>Inserts a new record, updates a stored one.</summary>
        public virtual void Save()
        {
            OnSave();
            Execute(session => { session.SaveOrUpdate(this); return this; });
        }

        public virtual void Update()
        {
            OnSave();
            Execute(session => { session.Update(this); return this; });
        }

        public virtual void Delete()
        {
            Execute(session => { session.Delete(this); return this; });
        }

        /// <summary>Hook run before every Create, Save and Update of the record.</summary>
        protected virtual void OnSave()
        {
        }
    }

    [Serializable]
    public abstract class ActiveRecordBase<T> : ActiveRecordBase where T : class
    {
    }
}

// Stand-in for Castle ActiveRecord's TransactionScope: the records' calls inside the scope share one
// NHibernate session and transaction, committed or rolled back when the scope is disposed.
using System;
using NHibernate;

namespace Castle.ActiveRecord
{
    public enum TransactionMode { New, Inherits }
    public enum OnDispose { Commit, Rollback }

    public class TransactionScope : IDisposable
    {
        [ThreadStatic] private static TransactionScope _current;

        private readonly TransactionScope _parent;
        private readonly TransactionScope _owner;
        private readonly ISession _session;
        private readonly ITransaction _transaction;
        private readonly OnDispose _onDispose;
        private bool? _commitVote;

        public TransactionScope() : this(TransactionMode.Inherits, OnDispose.Commit)
        {
        }

        /// <summary>New opens a session and transaction of its own; Inherits joins the current scope if any.</summary>
        public TransactionScope(TransactionMode mode, OnDispose onDispose)
        {
            _parent = _current;
            _onDispose = onDispose;
            if (mode == TransactionMode.Inherits && _parent != null)
                _owner = _parent._owner;
            else
            {
                _owner = this;
                _session = ActiveRecordStarter.SessionFactory.OpenSession();
                _transaction = _session.BeginTransaction();
            }
            _current = this;
        }

        public void VoteCommit()
        {
            if (_owner._commitVote != false) _owner._commitVote = true;
        }

        /// <summary>A vote to roll back wins over every vote to commit.</summary>
        public void VoteRollBack()
        {
            _owner._commitVote = false;
        }

        public void Dispose()
        {
            _current = _parent;
            if (_owner != this)
                return;
            try
            {
                if (_commitVote ?? _onDispose == OnDispose.Commit)
                    _transaction.Commit();
                else
                    _transaction.Rollback();
            }
            finally
            {
                _session.Dispose();
            }
        }

        internal static TResult Run<TResult>(Func<ISession, TResult> work)
        {
            if (_current != null)
                return work(_current._owner._session);
            using (ISession session = ActiveRecordStarter.SessionFactory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                TResult result = work(session);
                transaction.Commit();
                return result;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.Model.Transaction;
using Quadato.Api.Core.Tools;
using Quadato.Api.Core.UndoRedo;
using Quadato.Utils.Core.Collections.Actions;

namespace Quadato.Utils.Core.Collections.Generic
{
    /// <summary>
    /// A transaction/undo/redo-aware collection. Provides implementation for generic Collection with transactions/undo/redo support.
    /// Modifications that were made while the collection is NOT under transaction are
    /// * Not journaled
    /// * *Not* undo-able
    /// * *Not* included in transactions in any way.
    /// 
    /// Modifications that were made within a transaction that <b>is</b> owned by the collection's model are
    /// * Journaled
    /// * undo-able (the entire transaction is undone)
    /// * won't be *explicitly* included in transactions that are created while the changes are performed
    /// 
    /// When a modification is done within a transaction that <b>is not</b> owned by the collection's model are
    /// * journaled
    /// * undo-able (the entire transaction is undone)
    /// * <b>will</b> be included in transactions that are created while the changes are performed
    /// 
    /// For instances where collections need to be detached from the model along with all of their items, assuming the following detachment behavior is
    /// acceptable, please use the following code:
    ///     BeginUndoRedo(); // Disables undo/redo and journaling
    ///     Clear();         // Removes all items from the collection (They are *not* disposed)
    ///     EndUndoRedo();   // Enables undo/redo and journaling
    /// </summary>
    public class TransactionUndoRedoCollection<T> :
        Collection<T>,
        IDisposable,
        IRevision where T : IModelItem
    {
        #region Public delegates

        /// <summary>
        /// Raised from EndUndoRedo, so handlers run after every rollback or undo/redo restore that
        /// brackets its work with BeginUndoRedo/EndUndoRedo.
        /// </summary>
        public delegate void TransactionUndoRedoPerformedDelegate(TransactionUndoRedoCollection<T> list);

        #endregion

        #region Private nested class

        /// <summary>
        /// One static listener shared by all collections of this T. It groups them by model so a
        /// transaction event reaches only the collections that changed inside that model's
        /// transaction.
        /// </summary>
        private class TransactionListener : ITransactionListener
        {
            #region Private members

            /// <summary>
            /// A model key exists only while at least one collection of that model holds a snapshot
            /// or was created in its transaction. The entry is removed on commit failure, commit
            /// success and rollback.
            /// </summary>
            private readonly Dictionary<IModel, List<TransactionUndoRedoCollection<T>>> _modelToList =
                new Dictionary<IModel, List<TransactionUndoRedoCollection<T>>>();

            #endregion Private members

            #region Constructor

            internal TransactionListener(ITransactionManager manager)
            {
                Debug.Assert(manager != null);

                manager.AddListener(this);
            }

            #endregion Constructor

            #region Public method(s)

            /// <summary>
            /// A collection can be added more than once, for example from the constructor and again
            /// from createSnapshot. Duplicates are kept, so OnCommit visits that collection twice;
            /// the second visit finds no snapshot and only clears flags again.
            /// </summary>
            public void AddListener(TransactionUndoRedoCollection<T> list)
            {
                if (list == null) throw new ArgumentNullException("list");
                if (list.Model == null) throw new ArgumentNullException("list.Model");

                lock (_modelToList)
                {
                    List<TransactionUndoRedoCollection<T>> collectionsList = null;
                    if (_modelToList.ContainsKey(list.Model))
                        collectionsList = _modelToList[list.Model];

                    if (collectionsList == null)
                    {
                        // Didn't find the list - create it
                        collectionsList = new List<TransactionUndoRedoCollection<T>>();
                        _modelToList[list.Model] = collectionsList;
                    }

                    collectionsList.Add(list);
                }
            }

            /// <summary>
            /// Removes one occurrence only. The model key is dropped when its last collection goes,
            /// so an empty list is never left behind.
            /// </summary>
            public void RemoveListener(TransactionUndoRedoCollection<T> list)
            {
                if (list == null) throw new ArgumentNullException("list");
                if (list.Model == null) throw new ArgumentNullException("list.Model");

                lock (_modelToList)
                {
                    List<TransactionUndoRedoCollection<T>> collectionsList = null;
                    if (_modelToList.ContainsKey(list.Model))
                        collectionsList = _modelToList[list.Model];

                    if (collectionsList != null && collectionsList.Contains(list))
                    {
                        collectionsList.Remove(list);

                        // No more collections connected to the model - remove the model
                        if (collectionsList.Count == 0)
                        {
                            _modelToList.Remove(list.Model);
                        }
                    }
                }
            }

            public void OnBegin(ITransactionData transactionData)
            {
            }

            public void OnBeginFailure(ITransactionData transactionData)
            {
            }

            public void OnBeginSuccess(ITransactionData transactionData)
            {
            }

            /// <summary>
            /// Turns each pending snapshot into one undo entry named after the transaction. The
            /// model key stays registered here; OnCommitSuccess removes it afterwards.
            /// </summary>
            public void OnCommit(ITransactionData transactionData)
            {
                List<TransactionUndoRedoCollection<T>> collectionsList = null;

                // Avoid a reentrant scenario. The lock is required NOT because the Dictionary is not thread-safe but because some implementation of
                // BeginUndo, EndUndo, ClearSnapshot and/or Rollback may insert element to the not-connected-to-the-transaction-manager-collection (and thus might be bad)
                lock (_modelToList)
                {
                    if (!_modelToList.ContainsKey(transactionData.Model)) return;

                    collectionsList = _modelToList[transactionData.Model];

                    // No connected collections - return
                    if (collectionsList == null) return;
                }

                // Iterated outside the lock. A collection registering during this loop would
                // modify the list being enumerated and throw.
                foreach (TransactionUndoRedoCollection<T> list in collectionsList)
                {
                    list.AddSnapshotToUndoRedo(transactionData.Name);
                    list.ClearCreatedInTransactionFlag();
                }
            }

            /// <summary>
            /// On failure the before-state is discarded without being restored, so the items keep
            /// their changed contents and no undo entry is recorded.
            /// </summary>
            public void OnCommitFailure(ITransactionData transactionData)
            {
                List<TransactionUndoRedoCollection<T>> collectionsList = null;

                // Avoid a reentrant scenario. The lock is required NOT because the Dictionary is not thread-safe but because some implementation of
                // BeginUndo, EndUndo, ClearSnapshot and/or Rollback may insert element to the not-connected-to-the-transaction-manager-collection (and thus might be bad)
                lock (_modelToList)
                {
                    if (!_modelToList.ContainsKey(transactionData.Model)) return;

                    collectionsList = _modelToList[transactionData.Model];

                    // No connected collections - return
                    if (collectionsList == null) return;

                    // Remove here in order to lock once
                    _modelToList.Remove(transactionData.Model);
                }

                foreach (TransactionUndoRedoCollection<T> list in collectionsList)
                {
                    list.ClearSnapshot();
                    list.ClearCreatedInTransactionFlag();
                }
            }

            /// <summary>
            /// Only unregisters. The snapshot was already consumed in OnCommit, so there is no
            /// per-collection work left.
            /// </summary>
            public void OnCommitSuccess(ITransactionData transactionData)
            {
                List<TransactionUndoRedoCollection<T>> collectionsList;

                // Avoid a reentrant scenario. The lock is required NOT because the Dictionary is not thread-safe but because some implementation of
                // BeginUndo, EndUndo, ClearSnapshot and/or Rollback may insert element to the not-connected-to-the-transaction-manager-collection (and thus might be bad)
                lock (_modelToList)
                {
                    collectionsList = null;
                    if (_modelToList.ContainsKey(transactionData.Model))
                        collectionsList = _modelToList[transactionData.Model];

                    // No connected collections - return
                    if (collectionsList == null) return;
                    _modelToList.Remove(transactionData.Model);
                }
            }

            /// <summary>
            /// The key is removed before restoring. Rollback calls Clear and AddRange with
            /// snapshots disabled, so it does not re-register.
            /// </summary>
            public void OnRollback(ITransactionData transactionData)
            {
                List<TransactionUndoRedoCollection<T>> collectionsList = null;

                // Avoid a reentrant scenario. The lock is required NOT because the Dictionary is not thread-safe but because some implementation of
                // BeginUndo, EndUndo, ClearSnapshot and/or Rollback may insert element to the not-connected-to-the-transaction-manager-collection (and thus might be bad)
                lock (_modelToList)
                {
                    if (!_modelToList.ContainsKey(transactionData.Model)) return;

                    collectionsList = _modelToList[transactionData.Model];

                    // No connected collections - return
                    if (collectionsList == null) return;

                    // Remove here in order to lock once
                    _modelToList.Remove(transactionData.Model);
                }

                foreach (TransactionUndoRedoCollection<T> list in collectionsList)
                {
                    list.Rollback();
                }
            }

            public void OnRollbackFailure(ITransactionData transactionData)
            {
            }

            public void OnRollbackSuccess(ITransactionData transactionData)
            {
            }

            #endregion
        }

        #endregion Private nested class

        #region Private members

        /// <summary>
        /// True only when the collection may journal its next change. It is false outside undo/redo
        /// support, while the collection was created inside a transaction, and while a snapshot is
        /// pending.
        /// </summary>
        private bool _canCreateSnapshot;

        /// <summary>
        /// A collection built inside a transaction journals nothing until that transaction commits
        /// or fails. The whole collection is new in that transaction, so item-level undo would be
        /// meaningless.
        /// </summary>
        private bool _createdInTransaction;

        private IUndoRedoManager _undoRedoManager;

        private IModel _model;

        /// <summary>
        /// Contents before the first change in the current transaction. Non-null means later
        /// changes in the same transaction are not snapshotted again.
        /// </summary>
        private List<T> _snapshot;

        private uint _revision;

        private IGoliat _goliat;

        private TransactionUndoRedoPerformedDelegate _OnUndoRedoPerformedDelegate;

        /// <summary>
        /// Bound to the static Goliat.TransactionManager once per closed generic type, not to the
        /// IGoliat passed to the constructor.
        /// </summary>
        private static TransactionListener _transactionListener = 
            new TransactionListener(Goliat.TransactionManager);

        #endregion Private members

        #region Constructors

        public TransactionUndoRedoCollection(IModel model, IGoliat goliat)
        {
            _goliat = goliat;
            _revision = 0;
            if (_goliat != null)
            {
                _undoRedoManager = _goliat.UndoRedoManager;
            }

            _model = model;

            // The check must come before Model is set, because the Model setter reads
            // _createdInTransaction to decide whether snapshots are allowed.
            if (isModelInTransaction())
            {
                _createdInTransaction = true;
                _transactionListener.AddListener(this);
            }

            this.Model = _model;
        }

        private bool isModelInTransaction()
        {
            if (_goliat == null) return false;
            if (_model == null) return false;
            if (_goliat.TransactionManager == null) return false;
            return _goliat.TransactionManager.IsInTransaction(_model);
        }

        public TransactionUndoRedoCollection(IModel model, IEnumerable<T> collectionToAdd, IGoliat goliat) :
            this(model, goliat)
        {
            // The initial items are added without journaling. The Model setter then re-enables
            // snapshots if the collection supports them.
            _canCreateSnapshot = false;
            foreach (T item in collectionToAdd)
                Add(item);

            this.Model = _model;
        }

        #endregion Constructors

        #region Destructor

        ~TransactionUndoRedoCollection()
        {
            Dispose(false);
        }

        #endregion Destructor

        #region Public methods

        /// <summary>
        /// Afterwards the collection neither journals nor validates transactions. _undoRedoManager
        /// is null, so collectionSupportUndoRedo stays false until the object is rebuilt.
        /// </summary>
        public void DetachFromTransactionManager()
        {
            _canCreateSnapshot = false;
            if (_undoRedoManager != null && _createdInTransaction)
            {
                _transactionListener.RemoveListener(this);
            }

            _createdInTransaction = false;
            _undoRedoManager = null;
        }

        /// <summary>
        /// One snapshot covers the whole range, so the batch is undone as a single step.
        /// base.InsertItem is called directly so the per-item override does not snapshot again.
        /// </summary>
        public void AddRange(IEnumerable<T> enumerable)
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                // The first journaled change of a supported collection must happen inside a model
                // transaction, or InvalidOperationException is thrown before anything changes.
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                foreach (T item in enumerable)
                    base.InsertItem(Count, item);

                createSnapshot(snapshot);
            }
            else
            {
                foreach (T item in enumerable)
                    base.InsertItem(Count, item);
            }
        }

        public bool Contains(ulong instanceId)
        {
            foreach (T member in this)
                if (member.InstanceId == instanceId)
                    return true;

            return false;
        }

        /// <summary>
        /// A count past the end stops quietly. For example, with Count 5, RemoveRange(3, 10)
        /// removes only 2 items. A negative count removes nothing.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                for (int i = 0; i < count; i++)
                {
                    if (index < Count)
                        base.RemoveItem(index);
                    else
                        break;
                }
                createSnapshot(snapshot);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (index < Count)
                        base.RemoveItem(index);
                    else
                        break;
                }
            }
        }

        #endregion Public methods

        #region Internal/protected methods

        /// <summary>
        /// Every mutator follows the same order: bump the revision, copy the contents before the
        /// change, apply it, then register the copy. Revision rises even when no snapshot is taken.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                base.InsertItem(index, item);
                createSnapshot(snapshot);
            }
            else
                base.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                base.ClearItems();
                createSnapshot(snapshot);
            }
            else
            {
                base.ClearItems();
            }
        }

        private bool shouldCreateSnapshot()
        {
            return _canCreateSnapshot && _snapshot == null;
        }

        private bool collectionSupportUndoRedo()
        {
            return _undoRedoManager != null && _model != null;
        }

        protected override void RemoveItem(int index)
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                base.RemoveItem(index);
                createSnapshot(snapshot);
            }
            else
            {
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, T item)
        {
            updateRevision();
            if (shouldCreateSnapshot())
            {
                ValidateIsInTransaction();
                List<T> snapshot = new List<T>(this);
                base.SetItem(index, item);
                createSnapshot(snapshot);
            }
            else
            {
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// Suspends journaling so restoring a state is not itself recorded as a new change.
        /// </summary>
        internal virtual void BeginUndoRedo()
        {
            _canCreateSnapshot = false;
        }

        /// <summary>
        /// Snapshots come back only if an undo manager and model are still present. The event is
        /// raised on every call, even if nothing was restored.
        /// </summary>
        internal virtual void EndUndoRedo()
        {
            _canCreateSnapshot = collectionSupportUndoRedo();
            if (_OnUndoRedoPerformedDelegate != null)
            {
                _OnUndoRedoPerformedDelegate(this);
            }
        }

        /// <summary>
        /// Clearing _canCreateSnapshot together with the non-null _snapshot stops further snapshots
        /// until commit, rollback or ClearSnapshot runs. Registration ties the collection to the
        /// current transaction events.
        /// </summary>
        internal void createSnapshot(List<T> snapshot)
        {
            _canCreateSnapshot = false;
            _snapshot = snapshot ?? new List<T>(this);
            _transactionListener.AddListener(this);
        }

        internal void ClearSnapshot()
        {
            if (_snapshot != null)
            {
                _snapshot = null;
                _canCreateSnapshot = collectionSupportUndoRedo();
            }
        }

        /// <summary>
        /// Restores the contents from before the transaction. Clear and AddRange would snapshot
        /// again, so they are bracketed by BeginUndoRedo/EndUndoRedo.
        /// </summary>
        internal void Rollback()
        {
            if (_snapshot == null)
                return;

            BeginUndoRedo();
            try
            {
                Clear();
                AddRange(_snapshot);

                _snapshot = null;
                _canCreateSnapshot = collectionSupportUndoRedo();
            }
            finally
            {
                EndUndoRedo();
            }
        }

        internal void AddSnapshotToUndoRedo(string actionName)
        {
            // The undo entry holds the old list and a fresh copy of the current one, so later
            // edits to this collection do not alter the recorded states.
            if (_snapshot != null && _undoRedoManager != null)
            {
                List<T> newState = new List<T>(this);

                _undoRedoManager.Add(
                        _model,
                        new UndoRedoSnapshotGenericAction<T>(
                            actionName,
                            this,
                            -1,
                            _snapshot,
                            newState
                        )
                    );
                _snapshot = null;
                _canCreateSnapshot = collectionSupportUndoRedo();
            }
        }

        #endregion Internal/protected methods

        #region Properties

        public IModel Model
        {
            get { return _model; }
            set
            {
                // Setting a model re-enables snapshots only when undo/redo is supported and the
                // collection was not created in the current transaction.
                _model = value;

                if (collectionSupportUndoRedo() && !_createdInTransaction)
                    _canCreateSnapshot = true;
                else
                    _canCreateSnapshot = false;
            }
        }

        #endregion Properties

        #region Events

        public event TransactionUndoRedoPerformedDelegate OnUndoRedoPerformedDelegate
        {
            // Synchronized locks on this instance, which serializes subscribe and unsubscribe.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _OnUndoRedoPerformedDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _OnUndoRedoPerformedDelegate -= value;
            }
        }

        #endregion Events

        #region Private methods

        /// <summary>
        /// Snapshots resume only when an undo manager and a model are still present, so a detached
        /// collection stays detached.
        /// </summary>
        private void ClearCreatedInTransactionFlag()
        {
            _createdInTransaction = false;
            _canCreateSnapshot = collectionSupportUndoRedo();
        }

        /// <summary>
        /// Only an explicit Dispose touches other objects. The finalizer path just drops
        /// references, because the listener and items may already be finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachFromTransactionManager();
                if (_snapshot != null)
                {
                    // Items held only by a pending snapshot are disposed. Items still in the
                    // collection are left to their owner.
                    foreach (T item in _snapshot)
                        if (!Contains(item))
                            item.Dispose();
                }
            }

            _model = null;
            _snapshot = null;
            _goliat = null;
            _undoRedoManager = null;
        }

        private void ValidateIsInTransaction()
        {
            if (!isModelInTransaction())
                throw new InvalidOperationException("Model is not in transaction and is not detached from transaction manager");
        }

        #endregion
      
        #region Dispose implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        #region IRevision Implementation

        /// <summary>
        /// Changes on every mutation, including untracked ones and rollback restores, so readers
        /// can detect any change by comparing values. At uint.MaxValue it wraps to zero.
        /// </summary>
        private void updateRevision()
        {
            ++_revision;
        }

        public uint Revision
        {
            get { return _revision; }
        }

        #endregion
    }
}

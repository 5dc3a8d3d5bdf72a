/*
 * Changes made while the owning model is inside a transaction are captured here as a single
 * before/after undo step. The first mutating call in a transaction copies the current contents
 * into a snapshot and registers the list with one static listener keyed by model. Later calls in
 * the same transaction change the list without copying. When the transaction manager reports the
 * outcome, the listener does one of three things: on commit it turns the snapshot and current
 * contents into one undo/redo action, on commit failure it drops the snapshot, and on rollback it
 * restores the snapshot. Every mutating call also bumps a revision counter.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Quadato.Api.Core;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.Model.Transaction;
using Quadato.Api.Core.Tools;
using Quadato.Api.Core.UndoRedo;
using Quadato.Utils.Core.Collections.Actions;
using System.Collections.Specialized;

#pragma warning disable 1591

namespace Quadato.Utils.Core.Collections
{
	#region TransactionUndoRedoArrayList class

	/**
	 * Represents a collection that utilizes the <b>Quadato.Api.Core.Transaction</b> capabilities for
	 * undo/redo action commands.
	 *
	 * @since 2.3
	 *
	 * @version Quadato SDK 2.3
	 */
	public class TransactionUndoRedoArrayList : ArrayList, IDisposable, IRevision
	{
		#region Inner types

			#region TransactionLisener class
			/// <summary>
			/// Receives transaction events and routes them to the collections registered for the
			/// transaction's model. A single static instance serves all collections, so every
			/// access to the model map locks that map.
			/// </summary>
			private class TransactionListener : ITransactionListener
			{
				internal TransactionListener (ITransactionManager manager)
				{
					Debug.Assert (manager != null);

					manager.AddListener (this);
				}

				public void AddListener (TransactionUndoRedoArrayList list)
				{
					if (list == null)
						throw new ArgumentNullException ("list");
					if (list.Model == null)
						throw new ArgumentNullException ("list.Model");

					ArrayList ret_list;

					lock (_modelToList)
					{
						ret_list = _modelToList[list.Model] as ArrayList;
						if (ret_list == null)
						{
							ret_list = new ArrayList (1);
							_modelToList[list.Model] = ret_list;
						}

						ret_list.Add (list);
					}
				} // AddListener

				public void RemoveListener (TransactionUndoRedoArrayList list)
				{
					if (list == null)
						throw new ArgumentNullException ("list");
					if (list.Model == null)
						throw new ArgumentNullException ("list.Model");

					ArrayList ret_list;

					lock (_modelToList)
					{
						ret_list = _modelToList[list.Model] as ArrayList;
						
						// When the last collection for a model is removed, the model's entry is
						// dropped so the map stops referencing that model.
						if (ret_list != null && ret_list.Contains (list))
						{
							ret_list.Remove (list);
							if (ret_list.Count == 0)
							{
								_modelToList.Remove (list.Model);
							}
						}
					}
				} // RemoveListener

				#region ITransactionListener Members
				public void OnBegin (ITransactionData transactionData)
				{}

				public void OnBeginFailure (ITransactionData transactionData)
				{}

				public void OnBeginSuccess (ITransactionData transactionData)
				{}

				/// <summary>
				/// Each registered collection turns its pending snapshot into an undo/redo action
				/// named after the transaction. A collection created inside this transaction starts
				/// taking snapshots from now on. The entry stays in the map; OnCommitSuccess or
				/// OnCommitFailure removes it.
				/// </summary>
				public void OnCommit (ITransactionData transactionData)
				{
					ArrayList list;
					lock (_modelToList)
					{
						list = _modelToList[transactionData.Model] as ArrayList;
						if (list == null)
							return;
					}

					foreach (TransactionUndoRedoArrayList item in list)
					{
						item.AddSnapshotToUndoRedo (transactionData.Name);
						item.ClearCreatedInTransactionFlag ();
					}
				} // OnCommit

				/// <summary>
				/// The entry is removed and each collection discards its snapshot without recording
				/// anything, so its current contents stay as they are.
				/// </summary>
				public void OnCommitFailure (ITransactionData transactionData)
				{
					ArrayList list;

					lock (_modelToList)
					{
						list = _modelToList[transactionData.Model] as ArrayList;
						if (list == null)
							return;
						_modelToList.Remove (transactionData.Model);
					}

					foreach (TransactionUndoRedoArrayList item in list)
					{
						item.ClearSnapshot ();
						item.ClearCreatedInTransactionFlag ();
					}
				} // OnCommitFailure

				/// <summary>
				/// Only removes the model's entry, so the next transaction starts with no
				/// collections registered for it; no action is added here.
				/// </summary>
				public void OnCommitSuccess (ITransactionData transactionData)
				{
					ArrayList list;

					lock (_modelToList)
					{
						list = _modelToList[transactionData.Model] as ArrayList;
						if (list == null)
							return;
						_modelToList.Remove (transactionData.Model);
					}
				} // OnCommitSuccess

				/// <summary>
				/// The entry is removed under the lock, then each collection replaces its contents
				/// with its snapshot outside the lock.
				/// </summary>
				public void OnRollback (ITransactionData transactionData)
				{
					ArrayList list;

					lock (_modelToList)
					{
						list = _modelToList[transactionData.Model] as ArrayList;
						if (list == null)
							return;
						_modelToList.Remove (transactionData.Model);
					}

					foreach (TransactionUndoRedoArrayList item in list)
					{
						item.Rollback ();
					}
				} // OnRollback

				public void OnRollbackFailure (ITransactionData transactionData)
				{}

				public void OnRollbackSuccess (ITransactionData transactionData)
				{}
				#endregion

				/// <summary>
				/// Maps a model to an ArrayList of the collections holding a snapshot, or created,
				/// in that model's current transaction.
				/// </summary>
				readonly HybridDictionary _modelToList = new HybridDictionary ();
			}
			#endregion TransactionLisener class

		#endregion Inner types

		#region Ctor/Dtor(s)
		/// <summary>
		/// A collection built while its model is in a transaction registers with the listener, and
		/// through the Model setter it starts with snapshots off; they turn on when that
		/// transaction commits. Model must be assigned after _createdInTransaction is set, because
		/// the setter reads it.
		/// </summary>
		public TransactionUndoRedoArrayList (IModel model)
			:base ()
		{
			_undoRedoManager = Goliat.UndoRedoManager;
			ITransactionManager transactionManager = Goliat.TransactionManager;
			_model = model;
			if (_model != null && transactionManager != null && transactionManager.IsInTransaction (_model))
			{
				_createdInTransaction = true;
				_transactionListener.AddListener (this);
			}
			Model = _model;
		} // .ctor

		/// <summary>
		/// The initial items are loaded with snapshots off, so they never become an undo step;
		/// assigning Model again restores the flag by the setter's rule.
		/// </summary>
		public TransactionUndoRedoArrayList (IModel model, ICollection collectionToAdd)
			:this (model)
		{
			_canCreateSnapshot = false;
			base.AddRange (collectionToAdd);
            Model = _model;
		} // .ctor

		~TransactionUndoRedoArrayList ()
		{
			Dispose (false);
		} // .dtor
		#endregion Ctor/Dtor(s)

		#region Public methods
		/**
		 * Detaches this collection from Model's transaction manager to undo/redo manager listening. If
		 * it is not attached, this method has no effect. The call of this method deactivates
		 * undo/redo capabilities of the collection.
		 */
		public void DetachFromTransactionManager ()
		{
			// Turning the flag off first stops later mutations from snapshotting. Nulling
			// _undoRedoManager makes AddSnapshotToUndoRedo do nothing and keeps the flag false in
			// EndUndoRedo, ClearSnapshot and ClearCreatedInTransactionFlag.
			_canCreateSnapshot = false;
			// Only a registration made by the constructor is removed here; one made by
			// createSnapshot stays in the listener's map until its transaction ends.
			if (_undoRedoManager != null && _createdInTransaction)
			{
				_transactionListener.RemoveListener (this);
			}
			_createdInTransaction = false;
			_undoRedoManager = null; // detach from manger so it stops adding

		} // DetachFromTransactionManager

		/// <summary>
		/// Every mutating member follows this pattern: bump the revision, and only for the first
		/// change while snapshots are enabled, check the transaction and copy the contents before
		/// changing them. Example: with [a, b] in a transaction, Add(c) stores snapshot [a, b] and
		/// returns 2; a later Add(d) skips the copy because _snapshot is set. A commit then records
		/// [a, b] → [a, b, c, d], and a rollback restores [a, b].
		/// </summary>
		public override int Add (object value)		//implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				// Outside a transaction this throws before the list changes, though the revision
				// has already been bumped.
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				int result = base.Add (value);
				createSnapshot (snapshot);
				return result;
			}
			else
				return base.Add (value);
		} // Add

		public override void AddRange (ICollection c)    //implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.AddRange (c);
				createSnapshot (snapshot);
				return;
			}
			base.AddRange (c);
		} // AddRange

		public override void Clear ()
		{
			updateRevision ();
			// Clearing an empty list still takes an empty snapshot and registers with the
			// listener.
			if  (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Clear ();
				createSnapshot (snapshot);
				return;
			}
			base.Clear ();
		} // Clear

		public override void Insert (int index, object value)    //implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Insert (index, value);
				createSnapshot (snapshot);
				return;
			}
			base.Insert (index, value);
		} // Insert

		public override void InsertRange (int index, ICollection c)      //implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.InsertRange (index, c);
				createSnapshot (snapshot);
				return;
			}
			base.InsertRange (index, c);
			
		} // InsertRange

		public override void Remove (object obj)		 //implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Remove (obj);
				createSnapshot (snapshot);
				return;
			}
			base.Remove (obj);
		} // Remove

		public override void RemoveAt (int index)		//implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.RemoveAt (index);
				createSnapshot (snapshot);
				return;
			}
			base.RemoveAt (index);
		} // RemoveAt

		public override void RemoveRange (int index, int count)			//implemented
		{
			updateRevision ();

			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.RemoveRange (index, count);
				createSnapshot (snapshot);
				return;
			}
			base.RemoveRange (index, count);
		} // RemoveRange

		public override object this[int index]			//implemented
		{
			set
			{
				updateRevision ();
				if (_canCreateSnapshot && _snapshot == null)
				{
					ValidateIsInTransaction ();
					ArrayList snapshot = new ArrayList (this);
					base[index] = value;
					createSnapshot (snapshot);
					return;
				}
				base[index] = value;
			}
		} // this[]

		public override void Reverse (int index, int count)				//implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Reverse (index, count);
				createSnapshot (snapshot);
				return;
			}
			base.Reverse (index, count);
		} // Reverse

		public override void Reverse ()
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Reverse ();
				createSnapshot (snapshot);
				return;
			}
			base.Reverse ();
		} // Reverse

		public override void SetRange (int index, ICollection c)		//implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.SetRange (index, c);
				createSnapshot (snapshot);
				return;
			}
			base.SetRange (index, c);
		} // SetRange

		public override void Sort (int index, int count, IComparer comparer)		//implemented
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Sort (index, count, comparer);
				createSnapshot (snapshot);
				return;
			}
			base.Sort (index, count, comparer);
		} // Sort

		public override void Sort (IComparer comparer)
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Sort (comparer);
				createSnapshot (snapshot);
				return;
			}
			base.Sort (comparer);
		} // Sort

		public override void Sort ()
		{
			updateRevision ();
			if (_canCreateSnapshot && _snapshot == null)
			{
				ValidateIsInTransaction ();
				ArrayList snapshot = new ArrayList (this);
				base.Sort ();
				createSnapshot (snapshot);
				return;
			}
			base.Sort ();
		} // Sort

		#endregion Public methods

		#region Internal methods

		internal virtual void BeginUndoRedo ()
		{
			_canCreateSnapshot = false;
		} // BeginUndoRedoAction

		/// <summary>
		/// Re-enables snapshotting from the manager and model alone, ignoring
		/// _createdInTransaction, then tells subscribers the pass finished.
		/// </summary>
		internal virtual void EndUndoRedo ()
		{
			_canCreateSnapshot = (_undoRedoManager != null && _model != null);
			if (OnUndoRedoPerformedDelegate != null)
				OnUndoRedoPerformedDelegate (this);
		} // EndUndoRedoAction

		/// <summary>
		/// Stores the pre-change copy, or copies the current contents when given null. It then
		/// turns snapshotting off until the snapshot is consumed and registers with the listener so
		/// the transaction outcome reaches this list.
		/// </summary>
		internal void createSnapshot (ArrayList snapshot)
		{
			_canCreateSnapshot = false;
			_snapshot = (snapshot != null ? snapshot : new ArrayList (this));
			_transactionListener.AddListener (this);
		} // createSnapshot

		internal void ClearSnapshot ()
		{
			if (_snapshot != null)
			{
				_snapshot = null;
				_canCreateSnapshot = (_undoRedoManager != null && _model != null);
			}
		} // ClearSnapshot

		/// <summary>
		/// Restores the contents captured at the first change of the transaction. Snapshotting is
		/// off inside the try, so Clear and AddRange capture nothing new; the finally block
		/// re-enables it and raises the event even if the restore throws.
		/// </summary>
		internal void Rollback ()
		{
			if (_snapshot == null)
				return;

			BeginUndoRedo ();
			try
			{
				Clear ();
				AddRange (_snapshot);
				_snapshot = null;
				_canCreateSnapshot = (_undoRedoManager != null && _model != null);
			}
			finally
			{
				EndUndoRedo ();
			}
		} // Rollback

		/// <summary>
		/// Records one action with the snapshot as the before state and a fresh copy as the after
		/// state, then clears the snapshot so the next transaction copies again. With no snapshot,
		/// or after detaching, nothing is recorded.
		/// </summary>
		internal void AddSnapshotToUndoRedo (string actionName)
		{
			if (_snapshot != null && _undoRedoManager != null)
			{
				ArrayList currentSnapshot = new ArrayList (this);
				_undoRedoManager.Add (_model, new UndoRedoSnapshotAction (actionName, this, -1, _snapshot, currentSnapshot));
				_snapshot = null;
				_canCreateSnapshot = (_undoRedoManager != null && _model != null);
			}
		} // AddSnapshotToUndoRedo
		#endregion Internal methods

		#region Private methods
		/// <summary>
		/// From here the collection takes snapshots like any other. Like EndUndoRedo, this checks
		/// the undo/redo manager and the model, so a detached collection stays detached.
		/// </summary>
		private void ClearCreatedInTransactionFlag ()
		{
			_createdInTransaction = false;
			_canCreateSnapshot = (_undoRedoManager != null && _model != null);
		}

		private void Dispose (bool disposing)
		{
			if (disposing)
			{
				DetachFromTransactionManager ();
				if (_snapshot != null)
				{
					// Model items held only by the snapshot are disposed here; items still in the
					// list are left to their owner. On the finalizer path only the references are
					// dropped.
					foreach (object o in _snapshot)
					{
						IModelItem modelItem = o as IModelItem;
						if (modelItem != null && !Contains (modelItem))
							modelItem.Dispose ();
					}
				}
			}

			_model = null;
			_snapshot = null;
			_undoRedoManager = null;
		} // Dispose

		private void ValidateIsInTransaction ()
		{
			ITransactionManager transactionManager = Goliat.TransactionManager;
			// DetachFromTransactionManager turns snapshots off, which keeps a detached collection
			// from reaching this check unless Model is set again.
			if (!transactionManager.IsInTransaction (_model))
				throw new InvalidOperationException ("Model is not in transaction and is not detached from transaction manager");
		} // ValidateTransaction
		#endregion Private methods

		#region public & overridden methods
		public new void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		} // Dispose
		#endregion public & overridden methods

		#region Public properties
		public IModel Model
		{
			get
			{
				return _model;
			} // get
			// Enables snapshots only for a non-null model on a collection not created inside a
			// transaction; _undoRedoManager is not checked here.
			set // !!! Flag changed !!!
			{              
                _model = value;
                if (_model != null && _createdInTransaction == false)
                    _canCreateSnapshot = true;
                else
                    _canCreateSnapshot = false;
			} // set
		} // Model
		#endregion Public properties

		#region Public events
		public event TransactionUndoRedoPerformedDelegate OnUndoRedoPerformedDelegate;
		#endregion Public events

		#region Variables

		/// <summary>
		/// True when the next mutation should copy the contents; false while a snapshot is pending,
		/// during a rollback, after detaching, or while the collection is new in its creating
		/// transaction.
		/// </summary>
		private bool _canCreateSnapshot;
		private bool _createdInTransaction;
		private IUndoRedoManager _undoRedoManager;
		private IModel _model;
		/// <summary>
		/// Contents before the first change of the current transaction; null when no change is
		/// pending.
		/// </summary>
		private ArrayList _snapshot;

		// this represent revision of the collection,
		// every change in the collection this will chenge
		uint _revision = 0;
		#endregion Variables

		/// <summary>
		/// Registers with the transaction manager available when the type is first initialised.
		/// </summary>
		static readonly TransactionListener _transactionListener = new TransactionListener(Goliat.TransactionManager);

		/// <summary>
		/// Called at the start of each mutating override, so it counts calls, including ones that
		/// change nothing or throw.
		/// </summary>
		private void updateRevision()
		{
			_revision++;
		}

		#region IRevision interface members
		public UInt32 Revision
		{
			get { return _revision; }
		}
		#endregion
	} // TransactionUndoRedoArrayList

	#endregion TransactionUndoRedoArrayList class
}

#pragma warning  restore 1591

/*
 * Each change to this list becomes its own undo/redo action at once, recorded for the model
 * through the undo/redo manager. Calls that would change nothing, such as an empty range or
 * removing an absent item, return early and record nothing. BeginUndoRedo and EndUndoRedo switch
 * recording off while actions replay changes. CreateSnapshot, AddSnapshotToUndoRedo and
 * ReleaseSnapshot, called in that order, collapse a batch of changes into one before/after action.
 */
using System;
using System.Collections;
using Quadato.Api.Core;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.UndoRedo;
using Quadato.Utils.Core.Collections.Actions;

namespace Quadato.Utils.Core.Collections
{
	public class UndoRedoArrayList : ArrayList, IDisposable
	{
		bool _addUndoRedoAction;
		IUndoRedoManager _undoRedoManager;
		IModel _model;
		ArrayList _snapshot;

		public UndoRedoArrayList (IModel model)
			:base ()
		{
			_undoRedoManager = Goliat.UndoRedoManager;
			_model = model;
			_addUndoRedoAction = _undoRedoManager != null && _model != null;
		} // .ctor

		~UndoRedoArrayList ()
		{
			Dispose (false);
		} // .dtor

		public override int Add (object value)		//implemented
		{
			// The change is made before the action is created; Add records index -1, while Insert
			// records the real index.
			int i = base.Add (value);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoAddAction (this, -1, value));
			return i;
		} // Add

		public override void AddRange (ICollection c)    //implemented
		{
			if (c.Count == 0)
				return;
			// Inserting at Count appends the items; the action keeps a copy of c, not the caller's
			// collection.
			base.InsertRange (Count, c);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoAddRangeAction (this, -1, new ArrayList (c)));
		} // AddRange

		public override void Clear ()
		{
			if (Count == 0)
				return;
			// All items are copied before clearing so undo can put every one back.
			ArrayList removed = new ArrayList (this);
			base.Clear ();
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoRemoveRangeAction (this, -1, removed));   
		} // Clear

		public override void Insert (int index, object value)    //implemented
		{
			base.Insert (index, value);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoAddAction (this, index, value));
		} // Insert

		public override void InsertRange (int index, ICollection c)      //implemented
		{
			if (c.Count == 0)
				return;
			base.InsertRange (index, c);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoAddRangeAction (this, index, new ArrayList (c)));
		} // InsertRange

		public override void Remove (object obj)		 //implemented
		{
			// An object not in the list records nothing; undo puts a removed one back at its index.
			int index = IndexOf (obj);
			if (index < 0)
				return;
			base.RemoveAt (index);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoRemoveAction (this, index, obj));
		} // Remove

		public override void RemoveAt (int index)		//implemented
		{
			// The item is read first because it is gone after removal; a bad index throws here
			// before anything changes.
			object o = this[index];
			base.RemoveAt (index);
			if (_addUndoRedoAction)
				_undoRedoManager.Add (_model, new UndoRedoRemoveAction (this, index, o));
		} // RemoveAt

		public override void RemoveRange (int index, int count)			//implemented
		{
			if (count == 0)
				return;
			ArrayList snapshot;
			if (_addUndoRedoAction)
			{
				// GetRange returns a view over this list, so it is copied before the removal
				// changes what the view shows.
				snapshot = new ArrayList (GetRange (index, count));
				base.RemoveRange (index, count);
				_undoRedoManager.Add (_model, new UndoRedoRemoveRangeAction (this, index, snapshot));
			} // if
			else
				base.RemoveRange (index, count);
		} // RemoveRange

		public override object this[int index]			//implemented
		{
			get
			{
				return base[index];
			} // get
			set
			{
				// == on object compares references: the same instance records nothing, but an
				// equal value in another object, such as a separately boxed 5, is still written
				// and recorded.
				if (value == this[index])
					return;

				if (_addUndoRedoAction)
				{
					object oldValue = this[index];
					base[index] = value;
					_undoRedoManager.Add (_model, new UndoRedoSetAction (this, index, oldValue, value));
				} // if
				else
					base[index] = value;
			} // set
		} // this[]

		public override void Reverse (int index, int count)				//implemented
		{
			if (count == 0 || Count == 0)
				return;
			ArrayList oldItems, newItems;
			if (_addUndoRedoAction)
			{
				oldItems = new ArrayList (GetRange (index, count));
				base.Reverse (index, count);
				newItems = new ArrayList (GetRange (index, count));
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, index, oldItems, newItems));
			} // if
			else
				base.Reverse (index, count);
		} // Reverse

		public override void Reverse ()
		{
			if (Count == 0)
				return;
			ArrayList oldItems, newItems;
			if (_addUndoRedoAction)
			{
				oldItems = new ArrayList (this);
				// Calling the base range overload directly records the whole-list change once, as
				// a single action.
				base.Reverse (0, Count);
				newItems = new ArrayList (this);
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, -1, oldItems, newItems));
			} // if
			else
				base.Reverse ();
		} // Reverse

		public override void SetRange (int index, ICollection c)		//implemented
		{
			if (c.Count == 0)
				return;
			ArrayList ranges, newRanges;
			if (_addUndoRedoAction)
			{
				// Old values are taken for exactly the c.Count items that SetRange overwrites from
				// index.
				ranges = new ArrayList (GetRange (index, c.Count));
				newRanges = new ArrayList (c);
				base.SetRange (index, c);
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, index, ranges, newRanges));
			} // if
			else
				base.SetRange (index, c);
		} // SetRange

		public override void Sort (int index, int count, IComparer comparer)		//implemented
		{
			if (count == 0 || Count == 0)
				return;
			ArrayList ranges, newRanges;
			if (_addUndoRedoAction)
			{
				ranges = new ArrayList (GetRange (index, count));
				base.Sort (index, count, comparer);
				newRanges = new ArrayList (GetRange (index, count));
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, index, ranges, newRanges));
			} // if
			else
				base.Sort (index, count, comparer);
		} // Sort

		public override void Sort (IComparer comparer)
		{
			if (Count == 0)
				return;
			ArrayList ranges, newRanges;
			if (_addUndoRedoAction)
			{
				ranges = new ArrayList (this);
				base.Sort (0, Count, comparer);
				newRanges = new ArrayList (this);
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, -1, ranges, newRanges));
			} // if
			else
				base.Sort (comparer);
		} // Sort

		public override void Sort ()
		{
			if (Count == 0)
				return;
			ArrayList ranges, newRanges;
			if (_addUndoRedoAction)
			{
				ranges = new ArrayList (this);
				// Comparer.Default gives the ordering of the parameterless Sort, recorded once
				// like Reverse.
				base.Sort (0, Count, Comparer.Default);
				newRanges = new ArrayList (this);
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, -1, ranges, newRanges));
			} // if
			else
				base.Sort ();
		} // Sort


		/// <summary>
		/// Calls do not nest: one EndUndoRedo after several BeginUndoRedo calls turns recording
		/// back on.
		/// </summary>
		public virtual void BeginUndoRedo ()
		{
			_addUndoRedoAction = false;
		} // BeginUndoRedoAction

		public virtual void EndUndoRedo ()
		{
			// Only a call that finds recording off re-enables it and raises the event.
			if (!_addUndoRedoAction)
			{
				_addUndoRedoAction = _undoRedoManager != null && _model != null;
				if (OnUndoRedoPerformedDelegate != null)
					OnUndoRedoPerformedDelegate (this);
			}
		} // EndUndoRedoAction

		/// <summary>
		/// Per-change recording stops, so the following changes are recorded only through
		/// AddSnapshotToUndoRedo.
		/// </summary>
		public virtual void CreateSnapshot ()
		{
			_snapshot = new ArrayList (this);
			_addUndoRedoAction = false;
		} // CreateSnapshot

		/// <summary>
		/// Records one set-range action from the snapshot to the current contents; the snapshot is
		/// kept and recording stays off until ReleaseSnapshot.
		/// </summary>
		public virtual void AddSnapshotToUndoRedo ()
		{
			if (_snapshot != null && _undoRedoManager != null)
			{
				ArrayList newSnapshot = new ArrayList (this);
				_undoRedoManager.Add (_model, new UndoRedoSetRangeAction (this, -1, _snapshot, newSnapshot));
			} // if
		} // AddSnapshotToUndoRedo

		public virtual void ReleaseSnapshot ()
		{
			_snapshot = null;
			_addUndoRedoAction = _undoRedoManager != null && _model != null;
		} // ReleaseSnapshot

		/// <summary>
		/// A null model turns recording off; a non-null one turns it on if a manager exists, even
		/// during a snapshot or replay.
		/// </summary>
		public void SetModel (IModel model)
		{
			_model = model;
			_addUndoRedoAction = _undoRedoManager != null && _model != null;

		} // SetModel

		public event UndoRedoPerformedDelegate OnUndoRedoPerformedDelegate;

		void Dispose (bool disposing)
		{
			if (disposing && _snapshot != null)
			{
				// Model items held only by a snapshot that was not released are disposed with the
				// list; items still in the list are left to their owner.
				foreach (object o in _snapshot)
				{
					IModelItem modelItem = o as IModelItem;
					if (modelItem != null && !Contains (modelItem))
						modelItem.Dispose ();
				} // foreach
			} // if
			_snapshot = null;
			_model = null;
			_undoRedoManager = null;
		} // Dispose

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		} // Dispose
	} // class UndoRedoArrayList
}

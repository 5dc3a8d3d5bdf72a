/*
 * Keeps an ordered set of selected objects and notifies registered listeners on request. Add,
 * Remove and Clear change the contents without notifying, so callers call FireSelectionChanged
 * themselves after a change. While notification runs, listener registration calls are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Quadato.Api.Core.Gui;

using System.Threading;


namespace Quadato.Utils.Core
{
	public class Selection : ISelection, System.Collections.IEnumerable
	{
		private readonly ArrayList _selection = new ArrayList();
		/// <summary>
		/// Null whenever there are no listeners; created on the first add and dropped again when
		/// the last one is removed.
		/// </summary>
		private List<ISelectionListener> _listeners = null;

		private bool _inSelectionChanged = false;

		public Selection() { }

		protected Selection(Selection selection)
		{
			if (selection == null) {
				throw new System.ArgumentNullException("selection");
			}

			// The new instance shares the same list objects with the source, so changes made
			// through either are seen by both.
			_selection          = selection._selection; 
			_listeners          = selection._listeners; 
			_inSelectionChanged = selection._inSelectionChanged; 
		}

		public void RemoveSelectionListener(ISelectionListener listener)
		{
			if (listener == null)
				throw new System.ArgumentNullException("listener");
			if (_listeners == null)
				return;
			if (_inSelectionChanged)
				return;
			if (_listeners.Contains(listener))
				_listeners.Remove(listener);
			if (_listeners.Count == 0)
				_listeners = null;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _selection.GetEnumerator();
		}

		public void AddSelectionListener(ISelectionListener listener)
		{
			if (listener == null)
				throw new System.ArgumentNullException("listener");
			if (_inSelectionChanged)
				return;
			if (_listeners == null)
				_listeners = new List<ISelectionListener>();
			if (_listeners.Contains(listener))
				return;
			_listeners.Add(listener);
		}

		public bool IsEmpty
		{
			get
			{
				return _selection.Count == 0;
			}
		}

		public virtual void FireSelectionChanged()
		{
			if (_listeners == null)
				return;
			_inSelectionChanged = true;
			try
			{
				// Notifies from a snapshot array; because _inSelectionChanged is set,
				// Add/RemoveSelectionListener calls made by a listener are dropped, not deferred.
				ISelectionListener[] listenersToArray = _listeners.ToArray();
				for (int i = 0; i < listenersToArray.Length; i++)
				{
					ISelectionListener listener = listenersToArray[i];

					Thread.Sleep(0);

					listener.OnSelectionChangedEvent(this);
				}
			}
			finally
			{
				// Reset in finally so a throwing listener does not leave registration blocked; the
				// remaining listeners are then not notified.
				_inSelectionChanged = false;
			}
		}

		public virtual void Clear()
		{
			_selection.Clear();
		}

		public virtual void Add(object o)
		{
			if (o == null) {
				throw new System.ArgumentNullException("o");
			}
			// ArrayList.Contains compares with Equals, so an object equal to one already selected
			// is not added twice.
			if (_selection.Contains(o))
				return;
			_selection.Add(o);
		}

		public virtual void Remove(object o)
		{
			if (o == null) {
				throw new System.ArgumentNullException("o");
			}
			if (_selection.Contains(o))
			{
				_selection.Remove(o);
			}
		}

		public bool Contains(object o)
		{
			if (o == null) throw new System.ArgumentNullException("o");
			return _selection.Contains(o);
		}

		public object this[ int index ] 
		{
			get
			{
				return _selection[index];
			}
		}

		public object[] Objects
		{
			get
			{
				return _selection.ToArray();
			}
		}
	}

}

using System;
using System.Collections.Generic;

/// <summary>
/// A neat implementation of an ordered dictionary.
/// </summary>
/// <remarks>
/// This class is not thread-safe. Although, it has an internal object '_syncRoot' that
/// can be used by inheriting classes to provide a thread-safe version of this class.
/// All public methods try to be thread-safe by locking on the '_syncRoot' object.
/// This object is protected, if inheriting classes require to ensure thread-safety
/// they must lock on this object across multiple operations.
/// </remarks>
namespace Quadato.Utils.Core.Collections
{
	public class OrderedDictionary<TKey, TValue> : IOrderedDictionary<TKey, TValue>
	{
		#region state
		/// <summary>
		/// The 'inner' dictionary.
		/// Allows quick and dirty access.
		/// </summary>
		protected readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

		/// <summary>
		/// The list to maintain the order
		/// </summary>
		protected readonly List<KeyValuePair<TKey, TValue>> _list = new List<KeyValuePair<TKey, TValue>>();

		/// <summary>
		/// Object to be used to synchronize access to structure.
		/// </summary>
		private readonly object _syncRoot = new object();

		/// <summary>
		/// if set the collection is invalid and all downstream operation to the collection fail
		/// </summary>
		protected bool _isInvalid;

		#endregion state

		#region ICollection<KeyValuePair<TKey, TValue>> Members
		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>
		///    <para>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be 
		///       used to iterate through the collection. </para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
			// Enumerates the list directly, so items come back in insertion order. Changing the
			// collection during enumeration makes List's enumerator throw on the next MoveNext. No
			// lock is held while iterating.
			return _list.GetEnumerator();
		}

		/// <summary>Returns an enumerator that iterates through a collection.</summary>
		/// <returns>
		///    <para>An <see cref="T:System.Collections.IEnumerator" /> object that can be 
		/// used to iterate through the collection.</para>
		/// </returns>
		/// <filterpriority>2</filterpriority>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.</summary>
		/// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		public void Add(KeyValuePair<TKey, TValue> item)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
			insert(_list.Count, item.Key, item.Value);
		}

		/// <summary>Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.</summary>
		public void Clear()
		{
			lock (_syncRoot)
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				try
				{
					_dictionary.Clear();
					_list.Clear();
				}
				catch
				{
					_isInvalid = true;
					throw;
				}
			}
		}

		/// <summary>Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> 
		/// contains a specific value.</summary>
		/// <param name="item">The object to locate in the 
		/// <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		/// <returns>
		///    <para>true if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.</para>
		/// </returns>
		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
			// The key and the value are tested; a pair with the same key and a different value is
			// not contained.
			return ((ICollection<KeyValuePair<TKey, TValue>>) _dictionary).Contains(item);
		}

		/// <summary>Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1" /> to an 
		/// <see cref="T:System.Array" />, starting at a particular <see cref="T:System.Array" /> index.</summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array" /> that is the 
		/// destination of the elements copied from 
		/// <see cref="T:System.Collections.Generic.ICollection`1" />. The <see cref="T:System.Array" /> must 
		/// have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			lock (_syncRoot)
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				_list.CopyTo(array, arrayIndex);
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </summary>
		/// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		/// <returns>true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; 
		/// otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </returns>
		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			lock (_syncRoot)
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				// The key and the value are compared, so a pair with a matching key and a different
				// value is not removed. A null key throws here and leaves the collection valid.
				if (!Contains(item)) return false;

				try
				{
					var result = _dictionary.Remove(item.Key);
					// Linear scan to find the pair's position, so removal costs O(n) in the number
					// of entries. Keys are compared with Equals on the key, which throws
					// NullReferenceException if a stored key is null.
					for (var i = 0; i < _list.Count; i++)
					{
						if (_list[i].Key.Equals(item.Key))
						{
							_list.RemoveAt(i);
							return result;
						}
					}

					// Reached only when the key was in the dictionary but not in the list, meaning
					// the two stores disagree. The throw lands in the catch below, which marks the
					// collection invalid.
					ThrowHelper.ThrowInvalidOperationException(null);
					// Needed only so the compiler sees a return on every path, because ThrowHelper
					// methods are declared void.
					return default(bool);
				}
				catch
				{
					_isInvalid = true;
					throw;
				}
			}
		}

		/// <summary>Gets the number of elements contained in the 
		/// <see cref="T:System.Collections.Generic.ICollection`1" />.</summary>
		/// <value />
		/// <returns>
		///    <para>The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.</para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public int Count
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				return _list.Count;
			}
		}

		/// <summary>Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.</summary>
		/// <value />
		/// <returns>
		///    <para>true if the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only; otherwise, 
		/// false. </para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				// Reports the inner Dictionary's value, which is false, so callers see this
				// collection as writable.
				return ((ICollection<KeyValuePair<TKey, TValue>>) _dictionary).IsReadOnly;
			}
		}
		#endregion ICollection<KeyValuePair<TKey, TValue>> Members

		#region IDictionary<TKey, TValue> Members

		/// <summary>Determines whether the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the specified key.</summary>
		/// <param name="key">The key to locate in the <see cref="T:System.Collections.Generic.IDictionary`2" />.</param>
		/// <returns>
		///    <para>true if the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element 
		/// with the key; otherwise, false.</para>
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException"> 
		///    <paramref name="key" /> is null.</exception>
		/// <filterpriority>1</filterpriority>
		public bool ContainsKey(TKey key)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
			return _dictionary.ContainsKey(key);
		}

		/// <summary>Adds an element with the provided key and value to the 
		/// <see cref="T:System.Collections.Generic.IDictionary`2" />.</summary>
		/// <param name="key">The object to use as the key of the element to add.</param>
		/// <param name="value">The object to use as the value of the element to add.</param>
		/// <exception cref="T:System.ArgumentNullException">
		///    <paramref name="key" /> is null.</exception>
		/// <exception cref="T:System.ArgumentException">An element 
		/// with the same key already exists in the <see cref="T:System.Collections.Generic.IDictionary`2" />.</exception>
		/// <filterpriority>1</filterpriority>
		public void Add(TKey key, TValue value)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
			insert(_list.Count, key, value);
		}

		/// <summary>
		/// Removes the element with the specified key from the <see cref="T:System.Collections.Generic.IDictionary`2" />.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		/// <returns>
		///    <para>true if the element is successfully removed; otherwise, false. This method also 
		/// returns false if <paramref name="key" /> was not found in the original <see cref="T:System.Collections.Generic.IDictionary`2" />.</para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public bool Remove(TKey key)
		{
			// Unlike Remove(KeyValuePair), the invalid check runs before the lock is taken.
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

			lock (_syncRoot)
			{
				if (!_dictionary.ContainsKey(key)) return false;

				try
				{
					var result = _dictionary.Remove(key);
					for (var i = 0; i < _list.Count; i++)
					{
						if (_list[i].Key.Equals(key))
						{
							_list.RemoveAt(i);
							return result;
						}
					}

					// Reached only if dictionary and list disagree about the key; the catch then
					// marks the collection invalid.
					ThrowHelper.ThrowInvalidOperationException(null);
					return default(bool);
				}
				catch
				{
					_isInvalid = true;
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key of the value to get.</param>
		/// <returns>
		///    <para>true if the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the 
		/// specified key; otherwise, false.</para>
		/// </returns>
		/// <param name="value">
		///    <para>When this method returns, contains the value associated with the specified key, 
		/// if the key is found; otherwise, the default value for the type of the value parameter. 
		/// this parameter is passed uninitialized.</para>
		/// </param>
		/// <filterpriority>1</filterpriority>
		public bool TryGetValue(TKey key, out TValue value)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

			lock (_syncRoot)
			{
				return _dictionary.TryGetValue(key, out value);
			}
		}

		/// <summary>
		/// No invalid check and no lock; an index outside 0 to Count - 1 throws
		/// ArgumentOutOfRangeException from List without invalidating the collection.
		/// </summary>
		public TValue GetByIndex(int index)
		{
			return _list[index].Value;
		}

		/// <summary>Gets or sets the element with the specified key.</summary>
		/// <param name="key">The key of the element to get or set.</param>
		TValue IDictionary<TKey, TValue>.this[TKey key]
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				return _dictionary[key];
			}
			set
			{
				lock (_syncRoot)
				{
					if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

					// The dictionary is written first, where a null key throws and leaves the
					// collection valid; the loop below then either replaces the pair at its
					// existing position, keeping the order, or appends a new key at the end.
					_dictionary[key] = value;
					try
					{
						for (var i = 0; i < _list.Count; i++)
						{
							if (_list[i].Key.Equals(key))
							{
								_list[i] = new KeyValuePair<TKey, TValue>(key, value);
								return;
							}
						}

						_list.Add(new KeyValuePair<TKey, TValue>(key, value));
					}
					catch
					{
						_isInvalid = true;
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> 
		/// containing the keys of the <see cref="T:System.Collections.Generic.IDictionary`2" />.
		/// </summary>
		/// <returns>
		///    <para>An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys of the 
		/// <see cref="T:System.Collections.Generic.IDictionary`2" />.</para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public ICollection<TKey> Keys
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				// The returned view wraps the live _list rather than a copy, so it reflects later
				// changes. It takes no lock and does not check _isInvalid on its own calls.
				return new KeysCollection(_list);
			}
		}

		/// <summary>
		/// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> 
		/// containing the values in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
		/// </summary>
		/// <returns>
		///    <para>An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in 
		/// the <see cref="T:System.Collections.Generic.IDictionary`2" />.</para>
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public virtual ICollection<TValue> Values
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				// Live view over _list, like Keys; reads through it bypass _syncRoot and the
				// invalid flag.
				return new ValuesCollection(_list);
			}
		}

		#endregion IDictionary<TKey, TValue> Members

		#region IOrderedDictionary<TKey, TValue> Members

		/// <summary>
		/// Performs no check before calling insert, which does the invalid check itself under the
		/// lock.
		/// </summary>
		public void Insert(int index, TKey key, TValue value)
		{
			insert(index, key, value);
		}

		public void RemoveAt(int index)
		{
			if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

			lock (_syncRoot)
			{
				// Reading the key first also validates the index; an index outside 0 to Count - 1
				// throws here and leaves the collection valid.
				var key = _list[index].Key;
				try
				{
					_list.RemoveAt(index);
					// The list entry is removed before the dictionary entry. Both must stay in
					// step, since the Remove methods treat a key found in one store but not the
					// other as corruption.
					_dictionary.Remove(key);
				}
				catch
				{
					_isInvalid = true;
					throw;
				}
			}
		}

		TValue IOrderedDictionary<TKey, TValue>.this[int index]
		{
			get
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);
				return _list[index].Value;
			}
			set
			{
				// Setting by position is not supported; any assignment through this indexer
				// throws.
				throw new NotImplementedException("unknown key");
			}
		}

		/// <summary>
		/// Determines the index of a specific key/value pair.
		/// </summary>
		/// <param name="key">The key/value pair to locate.</param>
		/// <returns>The index of key/value if it is found in the <see cref="T:System.Collections.Generic.IOrderedDictionary`2" />; otherwise, -1.</returns>
		public int IndexOf(TKey key, TValue value)
		{
			// Matches on both key and value using KeyValuePair's default equality. Returns -1 when
			// the key exists with a different value.
			return _list.IndexOf(new KeyValuePair<TKey, TValue>(key, value));
		}
		#endregion IOrderedDictionary<TKey, TValue> Members

		#region properties, methods
		/// <summary>
		/// Object to be used to synchronize access to structure.
		/// </summary>
		public object SyncRoot
		{
			// Exposed so callers can lock across several operations, for example a ContainsKey
			// followed by an Add, which the per-call locks do not make atomic.
			get { return _syncRoot; }
		}
		#endregion properties, methods

		#region helper
		/// <summary>
		/// Single path for every insertion, both Add overloads and Insert. It runs under _syncRoot;
		/// a rejected key or bad index throws before anything changes and leaves the collection
		/// valid, any later exception sets _isInvalid.
		/// </summary>
		private void insert(int index, TKey key, TValue value)
		{
			lock (_syncRoot)
			{
				if (this._isInvalid) ThrowHelper.ThrowInvalidOperationException(null);

				// Null check only for reference or nullable-style keys. For value types
				// default(TKey) such as 0 is a legal key, so the IsValueType test keeps it
				// from being rejected.
				if (object.Equals(key, default(TKey)) && !typeof(TKey).IsValueType) ThrowHelper.ThrowArgumentNullException("key");
				if (_dictionary.ContainsKey(key)) ThrowHelper.ThrowArgumentException("key", key);
				// Valid range is 0 to Count inclusive, because inserting at Count appends.
				if (!(index >= 0 && index <= _list.Count)) ThrowHelper.ThrowArgumentOutOfRange("index", index, 0, _list.Count - 1);

				try
				{
					// The list is updated before the dictionary. If the list insert throws, the
					// dictionary is untouched; the catch still marks the collection invalid either
					// way.
					_list.Insert(index, new KeyValuePair<TKey, TValue>(key, value));
					_dictionary.Add(key, value);
				}
				catch
				{
					_isInvalid = true;
					throw;
				}
			}
		}
		#endregion helper

		#region ctor
		public OrderedDictionary()
		{
		}
		#endregion ctor

		#region inner classes -------------------------------------------------------------
		/// <summary>
		/// Each method always throws. They return void, so callers add a dummy return after them to
		/// satisfy the compiler.
		/// </summary>
		protected static class ThrowHelper
		{
			public static void ThrowArgumentOutOfRange(string argumentName, object value, object min, object max)
			{
				throw new ArgumentOutOfRangeException(argumentName, string.Format("Argument '{0}' is out of range. Current value is {1}. Valid minimum is {2} and maximum is {3}", argumentName, value, min, max));
			}
			public static void ThrowArgumentNullException(string argumentName)
			{
				throw new ArgumentNullException(argumentName, string.Format("Argument '{0}' is null", argumentName));
			}
			public static void ThrowArgumentException(string argumentName, object argumentValue)
			{
				throw new ArgumentException(string.Format("Argument '{0}' ({1}) is invalid", argumentName, argumentValue), argumentName);
			}
			public static void ThrowInvalidOperationException(Exception innerException)
			{
				throw new InvalidOperationException("Collection is in invalid state", innerException);
			}
		}

		private class KeysCollection : ICollection<TKey>
		{
			private List<KeyValuePair<TKey, TValue>> _list;

			public KeysCollection(List<KeyValuePair<TKey, TValue>> list)
			{
				_list = list;
			}

			#region ICollection<TKey> Members

			public void Add(TKey item)
			{
				throw new NotImplementedException();
			}

			public void Clear()
			{
				throw new NotImplementedException();
			}

			public bool Contains(TKey item)
			{
				for (var i = 0; i < _list.Count; i++)
				{
					var kvp = _list[i];
					// Uses the key's own Equals rather than EqualityComparer, so a null stored key
					// throws here.
					if (kvp.Key.Equals(item)) return true;
				}
				return false;
			}

			public void CopyTo(TKey[] array, int arrayIndex)
			{
				var count = _list.Count;
				var arrayCount = array.Length - arrayIndex;

				// Fits only if the array holds Count items from arrayIndex onward. For example
				// Length 5, arrayIndex 3 and 3 keys gives arrayCount 2, so it throws.
				if (count > arrayCount) ThrowHelper.ThrowArgumentOutOfRange("arrayIndex", arrayIndex, 0, arrayCount - count);

				var j = 0;
				foreach (var kvp in _list)
				{
					array[j + arrayIndex] = kvp.Key;
					j++;
				}
			}

			public int Count
			{
				get { return _list.Count; }
			}

			public bool IsReadOnly
			{
				get { return true; }
			}

			public bool Remove(TKey item)
			{
				throw new NotImplementedException();
			}

			#endregion ICollection<TKey> Members

			#region IEnumerable<TKey> Members

			public IEnumerator<TKey> GetEnumerator()
			{
				return new Enumerator(_list);
			}

			#endregion IEnumerable<TKey> Members

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			#endregion IEnumerable Members

			#region inner classes
			/// <summary>
			/// Wraps the list enumerator and projects each pair to its key. It keeps List's rule
			/// that changing the list mid-iteration throws.
			/// </summary>
			private class Enumerator : Disposable, IEnumerator<TKey>
			{
				private List<KeyValuePair<TKey, TValue>> _list;
				private IEnumerator<KeyValuePair<TKey, TValue>> _enumerator;

				public Enumerator(List<KeyValuePair<TKey, TValue>> list)
				{
					_list = list;
					_enumerator = _list.GetEnumerator();
				}

				protected override void Dispose(bool disposing)
				{
					if (disposing)
					{
						if (_enumerator != null) _enumerator.Dispose();
					}

					// Fields are cleared even when called from a finalizer; any use after Dispose
					// then throws NullReferenceException.
					_list = null;
					_enumerator = null;
				}

				#region IEnumerator<TKey> Members

				public TKey Current
				{
					get { return _enumerator.Current.Key; }
				}
				#endregion IEnumerator Members

				#region IEnumerator Members

				object System.Collections.IEnumerator.Current
				{
					get { return Current; }
				}

				public bool MoveNext()
				{
					return _enumerator.MoveNext();
				}

				public void Reset()
				{
					// Forwards to List's enumerator; a boxed struct enumerator Reset rewinds to
					// before the first element.
					_enumerator.Reset();
				}

				#endregion IEnumerator Members
			}
			#endregion inner classes
		}

		protected class ValuesCollection : ICollection<TValue>
		{
			private List<KeyValuePair<TKey, TValue>> _list;

			public ValuesCollection(List<KeyValuePair<TKey, TValue>> list)
			{
				_list = list;
			}

			#region ICollection<TValue> Members

			public void Add(TValue item)
			{
				throw new NotImplementedException();
			}

			public void Clear()
			{
				throw new NotImplementedException();
			}

			public bool Contains(TValue item)
			{
				for (var i = 0; i < _list.Count; i++)
				{
					var kvp = _list[i];
					// EqualityComparer<TValue>.Default handles null values, so null can be
					// searched for.
					if (EqualityComparer<TValue>.Default.Equals(kvp.Value, item)) return true;
				}
				return false;
			}

			public void CopyTo(TValue[] array, int arrayIndex)
			{
				var count = _list.Count;
				var arrayCount = array.Length - arrayIndex;

				// Same space check as KeysCollection.CopyTo: Length minus arrayIndex must be at
				// least Count.
				if (count > arrayCount) ThrowHelper.ThrowArgumentOutOfRange("arrayIndex", arrayIndex, 0, arrayCount - count);

				var j = 0;
				foreach (var kvp in _list)
				{
					array[j + arrayIndex] = kvp.Value;
					j++;
				}
			}

			public int Count
			{
				get { return _list.Count; }
			}

			public bool IsReadOnly
			{
				get { return true; }
			}

			public bool Remove(TValue item)
			{
				throw new NotImplementedException();
			}

			#endregion ICollection<TValue> Members

			#region IEnumerable<TValue> Members

			public IEnumerator<TValue> GetEnumerator()
			{
				return new Enumerator(_list);
			}

			#endregion IEnumerable<TValue> Members

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			#endregion IEnumerable Members

			#region inner classes
			private class Enumerator : Disposable, IEnumerator<TValue>
			{
				private List<KeyValuePair<TKey, TValue>> _list;
				private IEnumerator<KeyValuePair<TKey, TValue>> _enumerator;
				public Enumerator(List<KeyValuePair<TKey, TValue>> list)
				{
					_list = list;
					_enumerator = _list.GetEnumerator();
				}

				protected override void Dispose(bool disposing)
				{
					if (disposing)
					{
						if (_enumerator != null) _enumerator.Dispose();
					}

					_list = null;
					_enumerator = null;
				}

				#region IEnumerator<TValue> Members

				public TValue Current
				{
					get { return _enumerator.Current.Value; }
				}
				#endregion IEnumerator Members

				#region IEnumerator Members

				object System.Collections.IEnumerator.Current
				{
					get { return Current; }
				}

				public bool MoveNext()
				{
					return _enumerator.MoveNext();
				}

				public void Reset()
				{
					_enumerator.Reset();
				}

				#endregion IEnumerator Members
			}
			#endregion inner classes
		}
		#endregion inner classes
	}
}

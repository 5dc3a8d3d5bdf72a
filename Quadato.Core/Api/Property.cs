using System;
using System.Collections.Generic;

namespace Quadato.Core.Api
{
	/// <summary>
	/// This serializable class handles the QUADATO properties.
	/// </summary>
	[Serializable]
	public class Property
	{
	
		public Property()
		{
		}

		public Property(string aName)
		{
			this._propertyName = aName;
		}

		/// <summary>
		/// Property name.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
			set { this._propertyName = value; }
		}

		/// <summary>
		/// Returns the element list.
		/// </summary>
		public List<Item> Items
		{
			// Returns the live list, so changes made through it are not re-sorted.
			get { return this._items; }
			set
			{
				// handle null case
				if (value == null)
				{
					_items = new List<Item>();
					return;
				}
				// copy new content into a new list, which replaces the old items
				_items = new List<Item>();
				foreach (Item property in value)
				{
					this._items.Add(new Item(property));
				}
				// sort new collection
				_items.Sort(this._comparer);
			}
		}

        private string _propertyName;

		private List<Item> _items = new List<Item>();
		private Comparison<Item> _comparer = new Comparison<Item>(Item.Compare);

		#region Methods ...

		/// <summary>
		/// Sets the sorting function for the items list. Be aware to call this method before the list gets any items.
		/// </summary>
		/// <param name="comparer"></param>
		public void SetComparer(Comparison<Item> comparer)
		{
			// Null restores the default Item.Compare ordering.
			if (comparer == null)
				_comparer = new Comparison<Item>(Item.Compare);
			else
				_comparer = comparer;
		}

		#endregion
	}
}

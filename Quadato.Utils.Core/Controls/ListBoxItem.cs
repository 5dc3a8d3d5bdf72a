using System;

namespace Quadato.Utils.Core.Controls
{
	/// <summary>
	/// ListBoxItem.
	/// </summary>
	public class ListBoxItem
	{
		#region Ctor/Dtor(s)
		/// <summary>
		/// this contructor initialzies Name
		/// to an empty string and Tag to null
		/// it is called by default constructor
		/// </summary>
		public ListBoxItem()
			: this (string.Empty, null)
		{
		} // .ctor

		private string _name = string.Empty;
		/// <summary>
		/// initializes instance of ListBoxItem
		/// by given name and tag values
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="tag">tag</param>
		public ListBoxItem(string name, object tag)
		{
            _name = name;
			_tag = tag;
		} // .ctor

		#endregion Ctor/Dtor(s)

		#region Public Properties
		/// <summary>
		/// gets or sets Name property
		/// </summary>
		public string Name
		{
			get { return _name; }
            set { _name = value; }
		} // Name

		/// <summary>
		/// gets or sets Tag property
		/// </summary>
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		} // Tag

		/// <summary>
		/// returns a System.String that represents the current ListBoxItem
		/// </summary>
		/// <returns>System.String object</returns>
		public override string ToString()
		{
			// A ListBox shows this text, so the displayed label is Name.
			return _name;
		} // ToString

        /// <summary>
        /// Name and Tag both feed the hash, so neither should change while the item sits in a
        /// hashed collection. A null Tag contributes 0, leaving the name's hash.
        /// </summary>
        public override int GetHashCode()
        {
            int nameHashCode = _name.GetHashCode();
            int tagHashCode = 0;
            if (_tag != null)
                tagHashCode = _tag.GetHashCode();
            return nameHashCode ^ tagHashCode;
        }

        public override bool Equals(object obj)
        {
            ListBoxItem item = obj as ListBoxItem;
            if (item == null)
                return false;
            // Names compare ordinally and case-sensitively. Two null tags count as equal.
            if (_name.Equals(item._name) == false)
                return false;
            if (_tag != null)
            {
                if (_tag.Equals(item._tag) == false)
                    return false;
            }
            else
            {
                if (item._tag != null)
                    return false;
            }
            return true;
        }
		#endregion Public Properties

		#region Variables
		private object _tag;
		#endregion Variables
	} // ListBoxItem
}

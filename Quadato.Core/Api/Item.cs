/*
 * Wraps an integer ID and a display name, plus selection and validity flags, so list and combo
 * controls can show names while code works with IDs. Static factories build item arrays from row
 * objects of several shapes. Four comparison methods supply sort orders that fit a
 * Comparison<Item> delegate. The Merge methods update lists in place by matching IDs. ItemName
 * never holds null, which the comparers rely on when they split or compare names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase;

namespace Quadato.Core.Api
{
	/// <summary>
	/// Item is class which allow us to bind Control (ComboBox or ListBox) items with strings and ID values.
	/// </summary>
	[Serializable]
	public class Item
	{
		/// <summary>
		/// The public field and the Id property share this storage; all comparisons and merges
		/// match on it.
		/// </summary>
		public int ID = 0;

		private string _itemName = string.Empty;
        private bool _isSelected;
        private bool _isValid;
       
        /// <summary>
        /// Orders by ID and then by name under the current culture.
        /// </summary>
        public static int Compare(Item itemX, Item itemY)
        {
            // The ID difference decides first, e.g. IDs 3 and 7 give -4. Names are compared only
            // when the IDs are equal, case-sensitively under CurrentCulture.
            int rVal = itemX.ID - itemY.ID;

            if (rVal == 0)
            {
                rVal = string.Compare(itemX._itemName, itemY._itemName, false,
                    System.Globalization.CultureInfo.CurrentCulture);
            }

            return rVal;
        }

        /// <summary>
        /// Reverses the priority of Compare: the name decides first, case-sensitively under
        /// CurrentCulture, and the ID only breaks ties between equal names.
        /// </summary>
        public static int CompareByName(Item itemX, Item itemY)
        {
            int rVal = string.Compare(itemX._itemName, itemY._itemName, false,
                System.Globalization.CultureInfo.CurrentCulture);

            if (rVal == 0)
            {
                rVal = itemX.ID - itemY.ID;
            }

            return rVal;
        }

        /// <summary>
        /// Sorts names like "1+2+10" part by part as integers. Example: "1+2" vs "1+10" parse to
        /// [1,2] and [1,10] and return 2-10 = -8, so "1+2" comes first although it would sort later
        /// as text. A shorter prefix sorts first: "1" vs "1+2" runs out of x parts and returns -1,
        /// and the reverse returns 1. Equal sequences fall back to the ID.
        /// </summary>
        public static int ComparePlusDelimitedNumbers(Item itemX, Item itemY)
        {
            string[] xstr = itemX._itemName.Split(new char[] { '+' });
            string[] ystr = itemY._itemName.Split(new char[] { '+' });

            if (xstr.Length == 0 || ystr.Length == 0)
            {
                return xstr.Length - ystr.Length;
            }

            int xConverted = 1;
            int[] xIndexes = new int[xstr.Length];
            for (int i = 0; i < xstr.Length; i++)
            {
                // Any part that is not an integer marks the whole name unconverted, including an
                // empty name or an empty part from a doubled '+'.
                if (!int.TryParse(xstr[i], out xIndexes[i]))
                {
                    xConverted = 0;
                    break;
                }
            }

            int yConverted = 1;
            int[] yIndexes = new int[ystr.Length];
            for (int i = 0; i < ystr.Length; i++)
            {
                if (!int.TryParse(ystr[i], out yIndexes[i]))
                {
                    yConverted = 0;
                    break;
                }
            }

            // Если не все элементы представляют собой числа - сравниваем по строкам
            if ((xConverted == 0) || (yConverted == 0))
            {
                return CompareByName(itemX, itemY);
            }

            for (int i = 0; i < xIndexes.Length; i++)
            {
                // x still has parts but y has run out, so x is the longer sequence and sorts after
                // y.
                if (i == yIndexes.Length)
                    return 1;

                if (xIndexes[i] != yIndexes[i])
                    return xIndexes[i] - yIndexes[i];
            }

            if (yIndexes.Length > xIndexes.Length)
                return -1;

            return itemX.ID - itemY.ID;
        }

        /// <summary>
        /// Sorts names as doubles parsed under the current culture, first removing the prefix that
        /// LanguageString's string conversion adds to untranslated text, so untranslated numbers
        /// still compare as numbers. Only -1, 0 or 1 is returned, so a gap smaller than 1, such as
        /// 0.2 vs 0.5, still gives -1.
        /// </summary>
        public static int CompareFloatNumbers(Item itemX, Item itemY)
        {
            double x = 0.0;
            double y = 0.0;
            string xstr;
            string ystr;

            if (string.IsNullOrEmpty(LanguageManager.NotTranslatedStringPrefix))
            {
                xstr = itemX._itemName;
                ystr = itemY._itemName;
            }
            else
            {
                xstr = itemX._itemName.Replace(LanguageManager.NotTranslatedStringPrefix, "");
                ystr = itemY._itemName.Replace(LanguageManager.NotTranslatedStringPrefix, "");
            }

            // An unparsable name sorts after every number; two unparsable names compare as text.
            if (!double.TryParse(xstr, out x)) return double.TryParse(ystr, out y) ? 1 : string.Compare(xstr, ystr);
            if (!double.TryParse(ystr, out y)) return -1;

            double res = x - y;

            if (res == 0) return 0;
            else if (res > 0) return 1; 
            else return -1;
        }


        /// <summary>
        /// Each element of values must be an object[] with an int ID at [0]. At [1] it holds either
        /// a LanguageString, which is converted to text in the current language, or a string. A
        /// null at [1] goes to the string cast and ends up as an empty name through the ItemName
        /// setter.
        /// </summary>
        public static Item[] CreateItemsByIdName(object[] values, bool valid)
        {
            Item[] rVal = new Item[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                object[] obj = (object[])values[i];
                string s;
                if (obj[1] is LanguageString)
                {
					s = (LanguageString)obj[1];
                }
                else
                {
                    s = (string)obj[1];
                }
                
                rVal[i] = new Item((int)obj[0], s, valid);
            }

            return rVal;
        }

        public static Item[] CreateItemsByIdInt(object[] values, bool valid)
        {
            Item[] rVal = new Item[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                object[] obj = (object[])values[i];
                // The int in the second column is formatted with the invariant culture, so the
                // name does not depend on the current culture.
                rVal[i] = new Item((int)obj[0], ((int)obj[1]).ToString(CultureInfo.InvariantCulture), valid);
            }

            return rVal;
        }

        /// <summary>
        /// Here each row is a boxed int, not a row array; the private constructor leaves every name
        /// empty.
        /// </summary>
        public static Item[] CreateItemsById(object[] rows, bool valid)
        {
            Item[] rVal = new Item[rows.Length];

            for (int i = 0; i < rows.Length; i++)
            {
                rVal[i] = new Item((int)rows[i], valid);
            }

            return rVal;
        }

        /// <summary>
        /// Returns one item per row, ID 1 for true and 0 for false, and keeps duplicates. A value
        /// that never occurs is appended once with the opposite validity. Example: rows [true,
        /// true] with valid true give two valid nameTrue items and one invalid nameFalse item.
        /// Empty rows give only the two appended items, both with !valid.
        /// </summary>
        public static Item[] CreateItemsFromBool(object[] rows, bool valid, string nameTrue, string nameFalse)
        {
            var rVal = new List<Item>();
            bool foundTrue = false;
            bool foundFalse = false;

            for (int i = 0; i < rows.Length; i++)
            {
            	bool b = (bool)rows[i];

                if (b)
                	foundTrue = true;
                else
                	foundFalse = true;

                rVal.Add(new Item(b ? 1 : 0, b ? nameTrue : nameFalse, valid));
            }

            if (!foundTrue)
            	rVal.Add(new Item(1, nameTrue, !valid));
            if (!foundFalse)
            	rVal.Add(new Item(0, nameFalse, !valid));

            return rVal.ToArray();
        }

        /// <summary>
        /// Works like CreateItemsByIdInt, but [1] may be any non-null object, named by its own
        /// ToString with no culture fixed.
        /// </summary>
        public static Item[] CreateItemsFromInt(object[] rows, bool valid)
        {
            Item[] rVal = new Item[rows.Length];

            for (int i = 0; i < rows.Length; i++)
            {
                object[] obj = (object[])rows[i];
                rVal[i] = new Item((int)obj[0], obj[1].ToString(), valid);
            }

            return rVal;
        }

        public Item() { }
        /// <summary>
        /// Copies all four values. A null source leaves the defaults: ID 0, an empty name and both
        /// flags false.
        /// </summary>
        public Item(Item source)
        {
        	if (source != null)
        	{
	            ID = source.ID;
	            ItemName = source.ItemName;
	            IsSelected = source.IsSelected;
	            IsValid = source.IsValid;
        	}
        }

        /// <summary>
        /// Private because it leaves the name empty; CreateItemsById and Empty use it.
        /// </summary>
        private Item (int id, bool isValid)
        {
            ID = id;
            IsValid = isValid;
        }
        
        public Item (int id, string itemName, bool isValid)
        {
            ID = id;
            ItemName = itemName;
            IsValid = isValid;
        }
        public int Id
        {
            get { return this.ID; }
            set { this.ID = value; }
        }
        public string ItemName
        {
        	get
        	{
                return _itemName;
            }
            set
            {
            	// Null is stored as an empty string, so the comparers can split and compare names
            	// without null checks.
            	if (value == null) 
	            	_itemName = "";
	            else
	            	_itemName = value;            	
            }
        }
        //Возвращает true если редактируемый объект выбран 
		//в данный момент
        public bool IsSelected
        {
        	get
        	{
        		return this._isSelected;
        	}
        	set
        	{
        		this._isSelected = value;
        	}
        }
        //Возвращает true если редактируемый объект имеет 
		//значения для данного параметра, с которыми другие 
		//параметры объекта сочетаются.
        public bool IsValid
        {
        	get
        	{
        		return this._isValid;
        	}
        	set
        	{
        		this._isValid = value;
			}
		}
		
		/// <summary>
		/// Items from allItems whose ID is not yet in filteredItems are appended as invalid copies.
		/// </summary>
		public static void MergeLists(List<Item> allItems, List<Item> filteredItems)
		{
			// The capacity is only an estimate of how many items will be missing.
			List<Item> itemsToAdd = new List<Item>(allItems.Count - filteredItems.Count);
			
			// The nested scan costs the product of both list sizes. Matching is by ID only, so an
			// item whose name differs still counts as present.
			foreach (Item allItem in allItems)
			{
				bool found = false;
				foreach (Item filteredItem in filteredItems)
				{
					if (allItem.ID == filteredItem.ID)
					{
						found = true;
						break;
					}
				}
				
				// The copy starts unselected, whatever the source item's IsSelected value.
				if (!found)
					itemsToAdd.Add(new Item(allItem.Id, allItem.ItemName, false));
			}
			
			// Appending after the scan keeps new items out of the inner search. It also places
			// them after the existing entries, in allItems order.
			filteredItems.AddRange(itemsToAdd);
		}

		/// <summary>
		/// Only ever sets IsSelected to true, on every item whose ID matches, and never clears the
		/// others; only item.ID is read.
		/// </summary>
		public static void MergeIsSelectedValue(List<Item> items, Item item)
		{
			foreach (Item i in items)
			{
				if (i.ID == item.ID)
					i.IsSelected = true;
			}
		}

        /// <summary>
        /// Overwrites both flags on every item with the given ID; with no match the list stays
        /// unchanged.
        /// </summary>
        public static void MergeValues(List<Item> items, int id, bool isSelected, bool isValid)
        {
            foreach (Item item in items)
            {
                if (item.ID == id)
                {
                    item.IsSelected = isSelected;
                    item.IsValid = isValid;
                }
            }
        }

        /// <summary>
        /// One shared mutable instance with ID 0, an empty name and IsValid false; changing its
        /// fields changes it for every holder.
        /// </summary>
        public static readonly Item Empty = new Item(0, false);
    }
}

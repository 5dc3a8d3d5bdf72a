/*
 * Checks the Item helpers with NUnit: building items from query rows given as id/value arrays,
 * merging a filtered list with the full list, and ordering a Property's items by a comparer. The
 * comparer is set before the items are assigned. The names helper turns items into strings and
 * marks each invalid item with a trailing "?". One array assert therefore checks both the name and
 * the validity of every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Quadato.Core.Api;

namespace Quadato.Core.Tests
{
	[TestFixture]
	public class ItemTests
	{
		/// <summary>
		/// Appends "?" to the name of an invalid item, so an invalid item "c" becomes "c?" and a
		/// valid one keeps its name.
		/// </summary>
		private static string[] names(IEnumerable<Item> items)
		{
			return items.Select(i => i.ItemName + (i.IsValid ? "" : "?")).ToArray();
		}

		[Test]
		public void ItemsAreCreatedFromQueryRows()
		{
			CollectionAssert.AreEqual(new[] { "Male", "Female" }, names(Item.CreateItemsByIdName(new object[] { new object[] { 1, "Male" }, new object[] { 2, "Female" } }, true)));
			CollectionAssert.AreEqual(new[] { "12" }, names(Item.CreateItemsByIdInt(new object[] { new object[] { 4, 12 } }, true)));
			// The rows hold only true, yet the asserts expect both items: "yes" valid, and "no"
			// invalid with ID 0.
			Item[] bools = Item.CreateItemsFromBool(new object[] { true }, true, "yes", "no");
			CollectionAssert.AreEqual(new[] { "yes", "no?" }, names(bools));
			Assert.AreEqual(0, bools[1].ID);
		}

		[Test]
		public void FilteredItemsAreMergedWithAllItems()
		{
			List<Item> all = new List<Item> { new Item(1, "a", true), new Item(2, "b", true), new Item(3, "c", true) };
			List<Item> filtered = new List<Item> { new Item(2, "b", true) };

			// Expected outcome: "b" keeps first place, and "a" and "c" are appended from the full
			// list. Item 3 is then marked selected and "c" invalid, in the filtered list only.
			Item.MergeLists(all, filtered);
			Item.MergeIsSelectedValue(filtered, new Item(3, "", true));
			Item.MergeValues(filtered, 1, false, true);

			CollectionAssert.AreEqual(new[] { "b", "a", "c?" }, names(filtered));
			CollectionAssert.AreEqual(new[] { false, false, true }, filtered.Select(i => i.IsSelected));
			Assert.IsTrue(all[2].IsValid, "the full list is left as it was");
		}

		[Test]
		public void PropertyItemsAreSortedByItsComparer()
		{
			Property property = new Property("poles");
			// The expected order "2", "2+10", "2+10+1", "10+1" compares the parts as numbers from
			// left to right, and a shorter name that is a prefix goes first.
			property.SetComparer(Item.ComparePlusDelimitedNumbers);
			property.Items = new List<Item> { new Item(1, "10+1", true), new Item(2, "2+10", true), new Item(3, "2+10+1", true), new Item(4, "2", true) };
			CollectionAssert.AreEqual(new[] { "2", "2+10", "2+10+1", "10+1" }, names(property.Items));

			property = new Property("sizes");
			property.SetComparer(Item.CompareFloatNumbers);
			// "x" is not a number and is expected after both numbers, -1 and 2.5.
			property.Items = new List<Item> { new Item(1, "x", true), new Item(2, "2.5", true), new Item(3, "-1", true) };
			CollectionAssert.AreEqual(new[] { "-1", "2.5", "x" }, names(property.Items));
			// Assigning items replaces the old ones, also when the list is the property's own.
			property.Items = property.Items;
			CollectionAssert.AreEqual(new[] { "-1", "2.5", "x" }, names(property.Items));
			// Two names that are no numbers compare as text, and a name equals itself.
			Item x = property.Items[2], y = new Item(4, "y", true);
			Assert.AreEqual(0, Item.CompareFloatNumbers(x, x));
			Assert.AreEqual(-1, Math.Sign(Item.CompareFloatNumbers(x, y)));
			Assert.AreEqual(1, Math.Sign(Item.CompareFloatNumbers(y, x)));

			property = new Property("types");
			// With no comparer set, items are expected to sort by ID. The tie between the two ID 1
			// items goes to "a", although "b" was listed first.
			property.Items = new List<Item> { new Item(2, "a", true), new Item(1, "b", true), new Item(1, "a", true) };
			CollectionAssert.AreEqual(new[] { 1, 1, 2 }, property.Items.Select(i => i.ID));
			Assert.AreEqual("a", property.Items[0].ItemName);
		}
	}
}

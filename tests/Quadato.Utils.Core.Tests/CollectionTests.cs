/*
 * Tests the undo/redo-recording lists and collections, GoliatTransaction,
 * ModelItemsKeyedCollection, OrderedDictionary and AlphanumericStringComparer. Each test works on
 * its own TestModel, whose undo steps UndoRedo counts, undoes and redoes. UndoRedoArrayList
 * records each change as it happens; the Transaction variants record one step per committed
 * transaction and refuse changes outside one. The strings expected from UndoAllRedoAll give the
 * content after undoing every step, a bar, and then the content after redoing them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using Quadato.Api.Core;
using Quadato.Api.Core.Host;
using Quadato.Utils.Core.Collections;
using Quadato.Utils.Core.Collections.Generic;
using Quadato.Utils.Core.Model.Transaction;
using static Quadato.Utils.Core.Tests.Platform;

namespace Quadato.Utils.Core.Tests
{
  [TestFixture]
  public class CollectionTests
  {
    [Test]
    public void UndoRedoArrayListRecordsEachChangeAsOneUndoStep()
    {
      var model = new TestModel("m");
      var list = new UndoRedoArrayList(model);
      list.Add("a");
      list.Add("b");
      list.Insert(0, "c");
      list.RemoveAt(1);
      list[0] = "d";
      // Trace: a, then a,b, then c,a,b; RemoveAt(1) drops a to give c,b, and setting index 0 gives
      // d,b.
      Assert.AreEqual("d,b", Join(list));
      Assert.AreEqual(5, UndoRedo.GetUndoSteps(model).Length);
      UndoRedo.Undo(model);
      UndoRedo.Undo(model);
      // The two undos revert the index set and the RemoveAt.
      Assert.AreEqual("c,a,b", Join(list));
      Assert.AreEqual("|d,b", UndoAllRedoAll(model, list));
      // Still five steps after undoing and redoing everything, so redo adds no new steps.
      Assert.AreEqual(5, UndoRedo.GetUndoSteps(model).Length);
    }

    [Test]
    public void UndoRedoArrayListUndoesRangesSortsAndClear()
    {
      var model = new TestModel("m");
      var list = new UndoRedoArrayList(model);
      list.AddRange(new[] { "c", "a", "b" });
      list.InsertRange(1, new[] { "x", "y" });
      list.RemoveRange(0, 2);
      list.Remove("a");
      list.Remove("q");
      list.SetRange(0, new[] { "z" });
      list.Sort(StringComparer.Ordinal);
      list.Sort();
      list.Reverse();
      list.Reverse(0, 2);
      list.Clear();
      list.AddRange(new string[0]);
      // Remove("q") finds nothing and the empty AddRange changes nothing; neither records a step,
      // which leaves ten out of the twelve calls.
      Assert.AreEqual(10, UndoRedo.GetUndoSteps(model).Length);
      UndoRedo.Undo(model);
      // The first undo reverts Clear, back to b,z.
      Assert.AreEqual("b,z", Join(list));
      UndoRedo.Undo(model);
      UndoRedo.Undo(model);
      // The two Reverse calls undo in turn, z,b and then b,z again.
      Assert.AreEqual("b,z", Join(list));
      UndoRedo.Undo(model);
      UndoRedo.Undo(model);
      // Undoing Sort() leaves b,z; undoing the ordinal sort gives z,b.
      Assert.AreEqual("z,b", Join(list));
      UndoRedo.Undo(model);
      UndoRedo.Undo(model);
      // Undoing SetRange gives y,b, and undoing Remove("a") gives y,a,b.
      Assert.AreEqual("y,a,b", Join(list));
      // Empty at both ends: nothing is left before the first step, and the last step redone is
      // Clear.
      Assert.AreEqual("|", UndoAllRedoAll(model, list));
    }

    [Test]
    public void UndoRedoArrayListRecordsNothingWithoutModelOrWhileUndoingOrSnapshotting()
    {
      var list = new UndoRedoArrayList(null);
      // No model is set, so this Add is not recorded.
      list.Add("a");
      var model = new TestModel("m");
      list.SetModel(model);
      int performed = 0;
      list.OnUndoRedoPerformedDelegate += l => performed++;
      list.BeginUndoRedo();
      list.Add("b");
      list.EndUndoRedo();
      list.EndUndoRedo();
      // The second EndUndoRedo does not call the delegate again, so the count stays at 1.
      Assert.AreEqual(1, performed);
      // Changes made between BeginUndoRedo and EndUndoRedo add no step.
      Assert.AreEqual(0, UndoRedo.GetUndoSteps(model).Length);

      list.CreateSnapshot();
      list.Add("c");
      list.Remove("a");
      list.AddSnapshotToUndoRedo();
      list.ReleaseSnapshot();
      // Both changes made after CreateSnapshot become one step when it is added.
      Assert.AreEqual(1, UndoRedo.GetUndoSteps(model).Length);
      // Undo returns to the snapshot's a,b, which keeps the two unrecorded adds; redo gives b,c.
      Assert.AreEqual("a,b|b,c", UndoAllRedoAll(model, list));
    }

    [Test]
    public void ListsKeepRecordingWhenTheirUndoStepsAreDisposed()
    {
      var model = new TestModel("m");
      var list = new UndoRedoArrayList(model);
      var transactionList = new TransactionUndoRedoArrayList(model);
      list.Add("a");
      list.SetRange(0, new[] { "b" });
      for (int i = 0; i < 2; i++)
      {
        using (var transaction = new GoliatTransaction(model, "add"))
        {
          transaction.Begin();
          transactionList.Add("c");
          transaction.Commit();
        }
        foreach (IDisposable step in UndoRedo.GetUndoSteps(model))
          step.Dispose();
      }
      list.Add("d");
      // Five steps: Add a, SetRange, one per committed transaction, and Add d. Disposing the
      // steps, the first batch twice, neither stops recording nor drops them from the count.
      Assert.AreEqual(5, UndoRedo.GetUndoSteps(model).Length);
    }

    [Test]
    public void TransactionUndoRedoArrayListMakesOneUndoStepPerCommittedTransaction()
    {
      var model = new TestModel("m");
      // Content passed to the constructor is not a step, so undoing everything still leaves a.
      var list = new TransactionUndoRedoArrayList(model, new[] { "a" });
      using (var transaction = new GoliatTransaction(model, "Add two"))
      {
        transaction.Begin();
        list.Add("b");
        list.Insert(0, "c");
        transaction.Commit();
      }
      Assert.AreEqual("c,a,b", Join(list));
      var steps = UndoRedo.GetUndoSteps(model);
      // Two changes in one committed transaction make a single step labelled with its name.
      Assert.AreEqual(1, steps.Length);
      Assert.AreEqual("Add two", steps[0].Label);
      uint revision = list.Revision;
      Assert.AreEqual("a|c,a,b", UndoAllRedoAll(model, list));
      // Undo and redo change Revision, so it can be used to tell that the content changed.
      Assert.AreNotEqual(revision, list.Revision);
    }

    [Test]
    public void TransactionUndoRedoArrayListRestoresOnRollbackAndNeedsATransaction()
    {
      var model = new TestModel("m");
      var list = new TransactionUndoRedoArrayList(model, new[] { "a", "b" });
      // A change outside any transaction throws and leaves the list as it was.
      Assert.Throws<InvalidOperationException>(() => list.Add("x"));
      Assert.AreEqual("a,b", Join(list));
      using (var transaction = new GoliatTransaction(model))
      {
        transaction.Begin();
        list.Remove("a");
        // The transaction is disposed without Commit, so both changes are reverted and no step is
        // recorded.
        list.Sort();
      }
      Assert.AreEqual("a,b", Join(list));
      Assert.AreEqual(0, UndoRedo.GetUndoSteps(model).Length);

      // Once detached, the list takes changes without a transaction.
      list.DetachFromTransactionManager();
      list.Add("c");
      Assert.AreEqual("a,b,c", Join(list));
    }

    [Test]
    public void TransactionUndoRedoArrayListCreatedInATransactionRecordsFromTheNextOne()
    {
      var model = new TestModel("m");
      TransactionUndoRedoArrayList list;
      using (var transaction = new GoliatTransaction(model, "create"))
      {
        transaction.Begin();
        list = new TransactionUndoRedoArrayList(model);
        list.Add("a");
        transaction.Commit();
      }
      // Changes made in the transaction that created the list are not recorded, so undoing
      // everything still leaves a.
      Assert.AreEqual(0, UndoRedo.GetUndoSteps(model).Length);
      using (var transaction = new GoliatTransaction(model, "add"))
      {
        transaction.Begin();
        list.Add("b");
        transaction.Commit();
      }
      Assert.AreEqual("a|a,b", UndoAllRedoAll(model, list));
    }

    [Test]
    public void TransactionUndoRedoCollectionMakesOneUndoStepPerTransactionAndRestoresOnRollback()
    {
      var model = new TestModel("m");
      TestItem a = new TestItem(1), b = new TestItem(2), c = new TestItem(3);
      var collection = new TransactionUndoRedoCollection<TestItem>(model, new[] { a }, Goliat.Instance);
      Assert.Throws<InvalidOperationException>(() => collection.Add(b));
      using (var transaction = new GoliatTransaction(model, "Add"))
      {
        transaction.Begin();
        collection.AddRange(new[] { b, c });
        // Trace: AddRange gives a,b,c, RemoveRange(0,1) gives b,c, and setting index 0 gives a,c,
        // shown as i1,i3.
        collection.RemoveRange(0, 1);
        collection[0] = a;
        transaction.Commit();
      }
      Assert.AreEqual("i1,i3", Join(collection));
      // Contains with a ulong finds an item by its id.
      Assert.IsTrue(collection.Contains(3ul));
      Assert.AreEqual("Add", UndoRedo.GetUndoSteps(model)[0].Label);
      Assert.AreEqual("i1|i1,i3", UndoAllRedoAll(model, collection));

      using (var transaction = new GoliatTransaction(model))
      {
        transaction.Begin();
        collection.Clear();
        transaction.Rollback();
      }
      Assert.AreEqual("i1,i3", Join(collection));
      // An explicit Rollback restores the items and adds no step.
      Assert.AreEqual(1, UndoRedo.GetUndoSteps(model).Length);
    }

    [Test]
    public void TransactionUndoRedoCollectionCreatedInATransactionOrDetachedRecordsNothing()
    {
      var model = new TestModel("m");
      // An application with no undo manager, sharing the default transaction manager.
      var withoutUndo = new GoliatApplication { UndoRedoManager = null, TransactionManager = Goliat.TransactionManager };
      TransactionUndoRedoCollection<TestItem> collection, unrecorded;
      using (var transaction = new GoliatTransaction(model, "create"))
      {
        transaction.Begin();
        collection = new TransactionUndoRedoCollection<TestItem>(model, Goliat.Instance);
        unrecorded = new TransactionUndoRedoCollection<TestItem>(model, withoutUndo);
        collection.Add(new TestItem(1));
        transaction.Commit();
      }
      Assert.AreEqual(0, UndoRedo.GetUndoSteps(model).Length);
      collection.DetachFromTransactionManager();
      collection.Add(new TestItem(2));
      // This collection was never detached, yet it accepts an Add outside any transaction.
      unrecorded.Add(new TestItem(3));
      Assert.AreEqual(2, collection.Count);
      Assert.AreEqual(0, UndoRedo.GetUndoSteps(model).Length);
    }

    [Test]
    public void CollectionsDisposedWithAPendingSnapshotDisposeOnlyTheItemsTheyNoLongerHold()
    {
      var model = new TestModel("m");
      var items = new[] { new TestItem(1), new TestItem(2), new TestItem(3), new TestItem(4), new TestItem(5), new TestItem(6) };
      var collection = new TransactionUndoRedoCollection<TestItem>(model, new[] { items[0], items[1] }, Goliat.Instance);
      var transactionList = new TransactionUndoRedoArrayList(model, new[] { items[2], items[3] });
      var list = new UndoRedoArrayList(model);
      list.AddRange(new[] { items[4], items[5] });
      list.CreateSnapshot();
      list.Remove(items[5]);
      using (var transaction = new GoliatTransaction(model))
      {
        transaction.Begin();
        collection.Remove(items[1]);
        transactionList.Remove(items[3]);
        collection.Dispose();
        transactionList.Dispose();
        list.Dispose();
      }
      // Each container disposes the item it removed (2, 4 and 6) and leaves the items it still
      // holds undisposed, even with a snapshot pending and the transaction still open.
      Assert.AreEqual("False,True,False,True,False,True", string.Join(",", Array.ConvertAll(items, i => i.Disposed)));
    }

    [Test]
    public void GoliatTransactionJoinsAnOuterTransactionAndRollsBackWhenDisposedOpen()
    {
      var model = new TestModel("m");
      var outer = new GoliatTransaction(model, "outer");
      outer.Begin();
      var inner = new GoliatTransaction(model, "inner");
      inner.Begin();
      inner.Commit();
      // The inner transaction joins the outer one; its Commit does not end the transaction.
      Assert.IsTrue(Goliat.TransactionManager.IsInTransaction(model));
      // A transaction built with false as its second argument cannot begin while the outer one is
      // open.
      Assert.Throws<InvalidOperationException>(() => new GoliatTransaction(model, false).Begin());
      Assert.Throws<InvalidOperationException>(() => inner.Begin());
      // Disposing an open transaction rolls it back and ends it.
      outer.Dispose();
      Assert.IsFalse(Goliat.TransactionManager.IsInTransaction(model));
      Assert.IsTrue(outer.IsDisposed);
      Assert.Throws<ObjectDisposedException>(() => outer.Commit());
      // Commit without Begin throws.
      Assert.Throws<InvalidOperationException>(() => new GoliatTransaction(model).Commit());
    }

    [Test]
    public void ModelItemsKeyedCollectionFindsItemsByInstanceIdAndCountsChanges()
    {
      var collection = new ModelItemsKeyedCollection<TestItem>();
      var item = new TestItem(7);
      collection.Add(item);
      collection.Add(new TestItem(8));
      collection.Remove(8ul);
      Assert.AreSame(item, collection[7ul]);
      // Each Add and Remove counts, so two adds and one remove give a Revision of 3.
      Assert.AreEqual(3, collection.Revision);
      // Instance ids are keys, so a second item with id 7 is refused.
      Assert.Throws<ArgumentException>(() => collection.Add(new TestItem(7)));
      // Each new collection takes the next InstanceId.
      Assert.AreEqual(collection.InstanceId + 1, new ModelItemsKeyedCollection<TestItem>().InstanceId);
    }

    [Test]
    public void OrderedDictionaryKeepsInsertionOrder()
    {
      var dictionary = new OrderedDictionary<string, int>();
      dictionary.Add("b", 2);
      dictionary.Add("a", 1);
      dictionary.Insert(0, "c", 3);
      ((IDictionary<string, int>)dictionary)["a"] = 10;
      ((IDictionary<string, int>)dictionary)["d"] = 4;
      // Setting an existing key through the indexer keeps its position; a new key goes to the end.
      Assert.AreEqual("c,b,a,d", string.Join(",", dictionary.Keys));
      Assert.AreEqual("3,2,10,4", string.Join(",", dictionary.Values));
      Assert.AreEqual(2, dictionary.GetByIndex(1));
      // Index 2 is where the pair a=10 now sits.
      Assert.AreEqual(2, dictionary.IndexOf("a", 10));
      Assert.IsTrue(dictionary.Remove("b"));
      dictionary.RemoveAt(0);
      // Removing b gives c,a,d, and RemoveAt(0) then drops c.
      Assert.AreEqual("a,d", string.Join(",", dictionary.Keys));
      Assert.IsFalse(dictionary.Remove("b"));
    }

    [Test]
    public void OrderedDictionaryRefusesBadKeysAndIndexesAndStaysUsable()
    {
      var dictionary = new OrderedDictionary<string, int>();
      dictionary.Add("a", 1);
      Assert.Throws<ArgumentNullException>(() => dictionary.Add(null, 1));
      Assert.Throws<ArgumentNullException>(() => ((IDictionary<string, int>)dictionary)[null] = 1);
      Assert.Throws<ArgumentNullException>(() => dictionary.Remove((string)null));
      Assert.Throws<ArgumentException>(() => dictionary.Add("a", 2));
      // With one entry, index 2 is past the allowed range, which ends at the count.
      Assert.Throws<ArgumentOutOfRangeException>(() => dictionary.Insert(2, "b", 2));
      Assert.Throws<ArgumentOutOfRangeException>(() => dictionary.RemoveAt(1));
      // A pair is removed only when its value matches too.
      Assert.IsFalse(dictionary.Remove(new KeyValuePair<string, int>("a", 2)));
      dictionary.Add("b", 2);
      // After all the refused calls the dictionary still takes entries in order.
      Assert.AreEqual("a,b", string.Join(",", dictionary.Keys));
    }

    [Test]
    public void AlphanumericStringComparerOrdersDigitRunsByValue()
    {
      var names = new List<string> { "item10", "b", "item2", "item1b", "item1", "a" };
      names.Sort(new AlphanumericStringComparer());
      // Digit runs compare by value, so item2 comes before item10, and item1 sorts before item1b
      // because it is shorter.
      Assert.AreEqual("a,b,item1,item1b,item2,item10", string.Join(",", names));
      // 9 is less than 10, so "x9y" sorts first, whatever follows the digits.
      Assert.Less(new AlphanumericStringComparer().Compare("x9y", "x10"), 0);
      // Both runs are above the 32-bit integer range, and the 11-digit run still sorts first.
      Assert.Less(new AlphanumericStringComparer().Compare("sn99999999999", "sn100000000000"), 0);
    }
  }
}

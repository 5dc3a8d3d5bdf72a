/*
 * Shared scaffolding for the platform tests. It provides bare IModel and IModelItem
 * implementations, typed access to the platform's application and undo/redo singletons, and a
 * helper that runs a model's undo history to its start and back while capturing a list's contents.
 */
using System;
using System.Collections;
using Quadato.Api.Core;
using Quadato.Api.Core.Host;
using Quadato.Api.Core.Model;

namespace Quadato.Utils.Core.Tests
{
  /// <summary>A model and a model item as the platform's models give them.</summary>
  public class TestModel : IModel
  {
    public TestModel(string name) { Name = name; }
    public string Name { get; }
    public bool SupportsTransaction { get { return true; } }
  }

  public class TestItem : IModelItem
  {
    public TestItem(ulong id) { InstanceId = id; }
    public ulong InstanceId { get; }
    /// <summary>
    /// Set by Dispose so tests can see when an item has been released.
    /// </summary>
    public bool Disposed;
    public void Dispose() { Disposed = true; }
    public override string ToString() { return "i" + InstanceId; }
  }

  public static class Platform
  {
    /// <summary>
    /// The casts throw InvalidCastException if the installed singletons are of other types.
    /// </summary>
    public static GoliatApplication Application { get { return (GoliatApplication)Goliat.Instance; } }
    public static UndoRedoManager UndoRedo { get { return (UndoRedoManager)Goliat.UndoRedoManager; } }

    public static string Join(IEnumerable items)
    {
      var parts = new ArrayList();
      foreach (object o in items) parts.Add(o.ToString());
      // Elements are shown by ToString, so TestItems 1 and 2 join as "i1,i2".
      return string.Join(",", (string[])parts.ToArray(typeof(string)));
    }

    /// <summary>Undoes all of the model's steps, then redoes them; gives the list after each.</summary>
    public static string UndoAllRedoAll(IModel model, IEnumerable list)
    {
      // Undo and Redo report whether a step was taken; each loop runs until none is left.
      while (UndoRedo.Undo(model)) { }
      string undone = Join(list);
      while (UndoRedo.Redo(model)) { }
      // The result has the form "undone|redone": the list after all undos, then after all redos.
      return undone + "|" + Join(list);
    }
  }
}

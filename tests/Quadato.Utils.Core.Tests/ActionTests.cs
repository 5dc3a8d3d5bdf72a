/*
 * Tests Action's listener notifications, pull items and delegate, UndoRedoAction's choice between
 * undo and redo, and the action selection dialog. Listener counts notifications so each test can
 * check which property changes are reported. selectInDialog answers the modal dialog from a
 * WinForms timer that fires while FindOutWhatActionsUserSelects waits for the user, then checks
 * items and clicks a button by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using Quadato.Utils.Core.Forms.ActionSelection;
using Quadato.Utils.Core.Resources;
using Action = Quadato.Utils.Core.Actions.Action;
using Quadato.Utils.Core.Actions;

namespace Quadato.Utils.Core.Tests
{
  [TestFixture]
  public class ActionTests
  {
    private class Listener : IActionListener
    {
      /// <summary>
      /// Incremented once per notification; the tests compare running totals.
      /// </summary>
      public int Changes;
      public void PropertyChangedEvent(IAction action) { Changes++; }
    }

    private class Delegate : IActionDelegate
    {
      /// <summary>
      /// Echoes parameter "x", so the test can see that the arguments reach the delegate unchanged.
      /// </summary>
      public object Execute(ExecutionEventArgs arguments) { return arguments.Parameters["x"]; }
    }

    private class Step : UndoRedoAction
    {
      protected override object PerformUndo(ExecutionEventArgs arguments) { return "undone"; }
      protected override object PerformRedo(ExecutionEventArgs arguments) { return "redone"; }
      protected override void Dispose(bool disposing) { }
    }

    [Test]
    public void ActionTellsItsListenersOfChangesAndRunsItsDelegate()
    {
      IWritableAction action = new Action { Id = new Identifier("a"), Label = "Open", ActionDelegate = new Delegate() };
      var listener = new Listener();
      action.AddListener(listener);
      // The same listener is added twice; the odd total of 3 below shows it is not notified twice
      // per change.
      action.AddListener(listener);
      action.Label = "Open file";
      action.Label = "Open file";
      action.Tooltip = "Opens";
      action.IsEnabled = false;
      action.MenubarPath = "File";
      // Only three of these five assignments are expected to notify.
      Assert.AreEqual(3, listener.Changes);
      action.IsChecked = false;
      // Setting IsChecked to false still counts as a change and raises the total to 4.
      Assert.AreEqual(4, listener.Changes);
      action.RemoveListener(listener);
      action.Label = "x";
      // The count stays at 4, so one RemoveListener detaches a listener that was added twice.
      Assert.AreEqual(4, listener.Changes);

      var arguments = new ExecutionEventArgs();
      arguments.Parameters["x"] = 5;
      Assert.AreEqual(5, action.ActionDelegate.Execute(arguments));
      action.GroupId = null;
      // A null GroupId reads back as Identifier.Empty.
      Assert.AreEqual(Identifier.Empty, action.GroupId);
    }

    [Test]
    public void ActionKeepsPullItemsOnceAndNullWhenCleared()
    {
      var action = new Action();
      var listener = new Listener();
      action.AddListener(listener);
      Assert.IsNull(action.PullItems);
      // With no items, PullItems is null and an out-of-range index returns null instead of
      // throwing.
      Assert.IsNull(action.GetPullItem(3));
      var item = new ActionPullItem { Label = "One", Style = ActionStyle.Check };
      action.AddPullItem(item);
      action.AddPullItem(item);
      // Adding the same item twice keeps it once.
      Assert.AreEqual(1, action.GetPullItemCount());
      Assert.AreSame(item, action.GetPullItem(0));
      action.RemovePullItem(item);
      // Removing the last item leaves an empty, non-null list; only ClearPullItems resets it to
      // null.
      Assert.IsNotNull(action.PullItems);
      action.ClearPullItems();
      Assert.IsNull(action.PullItems);
      // Four notifications are expected from these four pull-item calls.
      Assert.AreEqual(4, listener.Changes);
      // A Check-style item refuses to become Normal and keeps its style.
      Assert.Throws<ArgumentException>(() => item.Style = ActionStyle.Normal);
      Assert.AreEqual(ActionStyle.Check, item.Style);
      Assert.Throws<ArgumentNullException>(() => action.AddListener(null));
    }

    [Test]
    public void UndoRedoActionRunsUndoOrRedoAsTheArgumentsSay()
    {
      var step = new Step();
      var arguments = new ExecutionEventArgs();
      // With neither "undo" nor "redo" in the parameters, Execute throws.
      Assert.Throws<ArgumentException>(() => step.Execute(arguments));
      arguments.Parameters["redo"] = true;
      Assert.AreEqual("redone", step.ActionDelegate.Execute(arguments));
      arguments.Parameters["undo"] = true;
      // With both "undo" and "redo" set to true, undo is the one that runs.
      Assert.AreEqual("undone", step.Execute(arguments));
      StringAssert.StartsWith("UndoRedo.", step.Id.ToString());
      // Each new Step gets its own Id with the "UndoRedo." prefix.
      Assert.AreNotEqual(step.Id, new Step().Id);
    }

    /// <summary>Answers the dialog: checks the named items one after the other, then presses the button.</summary>
    private static IEnumerable<IAction> selectInDialog(IAction[] actions, string button, params int[] check)
    {
      // A WinForms timer ticks through the message loop that the modal dialog runs, so this
      // handler can reach the form while FindOutWhatActionsUserSelects is still blocked.
      var timer = new Timer { Interval = 100 };
      timer.Tick += (s, e) =>
      {
        Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ActionSelectionView");
        // Until the form exists and is visible the tick does nothing, and the next tick tries
        // again.
        if (form == null || !form.Visible) return;
        // Stopped before the click so that the handler cannot act on the dialog a second time.
        timer.Stop();
        var list = form.Controls.OfType<ListView>().Single();
        Assert.AreEqual(actions.Length, list.Items.Count);
        foreach (int index in check) list.Items[index].Checked = true;
        form.Controls.OfType<Button>().Single(b => b.Name == button).PerformClick();
      };
      timer.Start();
      try
      {
        return ActionSelectionMvpController.FindOutWhatActionsUserSelects(actions);
      }
      finally
      {
        // Disposed in finally so the timer never outlives the call, even when it throws.
        timer.Dispose();
      }
    }

    [Test]
    public void ActionSelectionDialogReturnsTheOneActionTheUserChecked()
    {
      string folder = Path.Combine(Path.GetTempPath(), "utils-images-" + Guid.NewGuid());
      Directory.CreateDirectory(folder);
      using (var file = File.Create(Path.Combine(folder, "app.ico")))
        SystemIcons.Application.Save(file);
      // An image folder holding app.ico is registered and named as the application icon before the
      // dialog opens.
      Goliat.CustomApplicationInfo.ImageFolder = new DynamicImageFolderIO(folder);
      Goliat.CustomApplicationInfo.ApplicationIcon = "app.ico";
      var actions = new IAction[] { new Action { Label = "One" }, new Action { Label = "Two" }, new Action { Label = "Three" } };

      // Checking item 0 and then item 2 returns only actions[2], so one checked action comes back.
      CollectionAssert.AreEqual(new[] { actions[2] }, selectInDialog(actions, "_btnOk", 0, 2));
      // Cancel returns nothing, even with an item checked.
      CollectionAssert.IsEmpty(selectInDialog(actions, "_btnCancel", 1));
    }
  }
}

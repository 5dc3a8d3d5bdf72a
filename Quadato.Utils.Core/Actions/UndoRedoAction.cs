/*
 * Abstract base for undo and redo actions that acts as its own delegate: Execute reads the "undo"
 * and "redo" flags from the call's parameters and hands off to PerformUndo or PerformRedo, which
 * derived classes override and which return null here. Almost every IAction member returns a fixed
 * value and most setters ignore what they are given, so the action has no menu, toolbar or popup
 * path, no shortcut and no pull items. All instances share one group id, while each gets its own
 * id from a static counter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;

namespace Quadato.Utils.Core.Actions
{
  public abstract class UndoRedoAction : Disposable, IAction, IActionDelegate
  {
    protected UndoRedoAction()
    {
      // The static counter gives each instance its own id, e.g. the first becomes "UndoRedo.1" and
      // the next "UndoRedo.2".
      _id = new Identifier(String.Format(_idFormat, _counter++));
    }

    #region IAction interface
    public Identifier GroupId
    {
      get { return _groupId; }
    }

    public int DisablesForCount
    {
      get { return Int32.MaxValue; }
    }

    public string Category
    {
      get { return _category;  }
      set { _category = value; }
    }

    public virtual string Label
    {
      get { return String.Empty; }
    }

    public Identifier Editor
    {
      get { return null; }
    }

    public string MenubarPath
    {
      get { return String.Empty; }
    }

    public string ToolbarPath
    {
      get { return String.Empty; }
    }

    public string PopupPath
    {
      get { return String.Empty; }
    }

    public virtual string Tooltip
    {
      get { return String.Empty; }
    }

    public string HelpContextId
    {
      get { return String.Empty; }
    }

    public Shortcut Shortcut
    {
      get { return Shortcut.None; }
    }

    public int OrderId
    {
      get { return 0; }
    }

    public int EnablesForCount
    {
      get { return 0; }
    }

    public Identifier EnablesForClass
    {
      get { return null; }
    }

    public Identifier EnablesForContext
    {
      get { return null; }
    }

    public virtual Type AccessibleThroughService
    {
      get { return null; }			
    }

    public virtual bool OnServiceStarted(object service)
    {
      return false;
    }
    
    public virtual bool OnServiceStopped(object service)
    {
      return false;
    }

    public virtual void OnLayoutReloaded()
    {
    }

    // Returns this or different Action Delegate.
    public virtual IActionDelegate ActionDelegate
    {
      get { return this; }
    }

    // Action representation

    public ActionStyle Style
    {
      get { return ActionStyle.Default; }
    }

    public virtual Image Picture
    {
      get { return null; }
    }

    public virtual bool CanCustomize
    {
      get { return false; }
      // The setter discards the value, so CanCustomize stays false; IsEnabled, IsHandled and
      // IsVisible below likewise stay true whatever is assigned.
      set {}
    }

    public virtual bool IsEnabled
    {
      get { return true; }
      set {}
    }

    public virtual bool IsHandled
    {
      get { return true; }
      set {}
    }

    public virtual bool IsVisible
    {
      get { return true; }
      set {}
    }

    public virtual bool RegardRecentUsage
    {
      get { return _regardRecentUsage; }
      set { _regardRecentUsage = value; }
    }

    // Radio button managment

    public bool IsDefault
    {
      get { return false; }
    }

    public bool IsChecked
    {
      get { return false; }
      set {}
    }

    public IEnumerator PullItems
    {
      get { return null; }
    }

    public IActionPullItem GetPullItem(int index)
    {
      return null;
    }

    public int GetPullItemCount()
    {
      return 0;
    }

    // Listeners managment

    public void AddListener(IActionListener listener)
    {
    }

    /// <summary>
    /// Like AddListener, ignores the listener: none are stored or notified.
    /// </summary>
    public void RemoveListener(IActionListener listener)
    {			
    }
    #endregion

    #region IIdentifiable interface
    public virtual Identifier Id
    {
      get { return _id; }
    }
    #endregion

    #region IActionDelegate interface
    /// <summary>
    /// Undo is checked first, so when both flags are true only PerformUndo runs. A flag that is
    /// present but false counts as absent, and a value that is not a bool fails the cast with
    /// InvalidCastException. With neither flag true, the call throws ArgumentException.
    /// </summary>
    public virtual object Execute(ExecutionEventArgs arguments)
    {
      if (arguments.Parameters.Contains("undo") && (bool) arguments.Parameters["undo"])
        return PerformUndo(arguments);

      if (arguments.Parameters.Contains("redo") && (bool) arguments.Parameters["redo"])
        return PerformRedo(arguments);

      throw new ArgumentException("Neither 'undo' nor 'redo' were specified in the arguments.Parameters.");
    }
    #endregion

    protected virtual object PerformRedo(ExecutionEventArgs arguments)
    {
      return null;
    }

    protected virtual object PerformUndo(ExecutionEventArgs arguments)
    {
      return null;
    }

    private const string _idFormat = "UndoRedo.{0}";

    /// <summary>
    /// Shared by every subclass, so the numbering runs across all kinds of undo/redo action rather
    /// than per class.
    /// </summary>
    private static ulong _counter = 1;
    private static readonly Identifier _groupId = new Identifier("undo/redo");
    private Identifier _id;
    private string _category = string.Empty;
    /// <summary>
    /// Starts true; unlike the other representation flags, RegardRecentUsage keeps what it is set
    /// to.
    /// </summary>
    private bool _regardRecentUsage = true;
  }
}

// Stand-in for the platform's action interfaces (menu, toolbar and undo/redo actions): the members
// that the utility library's actions implement and that the platform calls on them.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Quadato.Api.Core.Actions
{
  public enum ActionStyle
  {
    Normal,
    Default,
    Check,
    Radio
  }

  /// <summary>What a run of an action is given; undo/redo steps read "undo" or "redo" here.</summary>
  public class ExecutionEventArgs : EventArgs
  {
    public IDictionary Parameters { get; } = new Hashtable();
  }

  public interface IActionDelegate
  {
    object Execute(ExecutionEventArgs arguments);
  }

  public interface IActionListener
  {
    void PropertyChangedEvent(IAction action);
  }

  public interface IActionPullItem
  {
    string ParamName { get; }
    object ParamValue { get; }
    string Label { get; }
    string Tooltip { get; }
    Image Picture { get; }
    bool IsEnabled { get; }
    bool IsChecked { get; }
    bool IsOwnerDrawn { get; }
    ActionStyle Style { get; }
    void MeasureItem(DrawItemEventArgs e);
    void DrawItem(MeasureItemEventArgs e);
  }

  public interface IAction : IIdentifiable
  {
    Identifier GroupId { get; }
    int DisablesForCount { get; }
    string Category { get; }
    string Label { get; }
    Identifier Editor { get; }
    string MenubarPath { get; }
    string ToolbarPath { get; }
    string PopupPath { get; }
    string Tooltip { get; }
    string HelpContextId { get; }
    Shortcut Shortcut { get; }
    int OrderId { get; }
    int EnablesForCount { get; }
    Identifier EnablesForClass { get; }
    Identifier EnablesForContext { get; }
    Type AccessibleThroughService { get; }
    bool OnServiceStarted(object service);
    bool OnServiceStopped(object service);
    void OnLayoutReloaded();
    IActionDelegate ActionDelegate { get; }
    ActionStyle Style { get; }
    bool CanCustomize { get; }
    bool IsEnabled { get; }
    bool IsHandled { get; }
    bool IsVisible { get; }
    bool RegardRecentUsage { get; }
    bool IsDefault { get; }
    bool IsChecked { get; }
    IEnumerator PullItems { get; }
    IActionPullItem GetPullItem(int index);
    int GetPullItemCount();
    void AddListener(IActionListener listener);
    void RemoveListener(IActionListener listener);
  }

  /// <summary>The platform's register of actions (snap-ins are handed it).</summary>
  public interface IActionManager
  {
  }
}

namespace Quadato.Api.Core.Commandline
{
  /// <summary>The named arguments a command-line action requires.</summary>
  public class RequiredArgs
  {
  }

  public interface ICmdlineActionDelegate
  {
  }

  public interface ICmdlineAction
  {
    string Label { get; }
    Type AccessibleThroughService { get; }
    bool OnServiceStarted(object service);
    bool OnServiceStopped(object service);
    ICmdlineActionDelegate ActionDelegate { get; }
    RequiredArgs Qualifier { get; }
  }

  /// <summary>The platform's register of command-line actions (snap-ins are handed it).</summary>
  public interface ICmdlineActionManager
  {
  }
}

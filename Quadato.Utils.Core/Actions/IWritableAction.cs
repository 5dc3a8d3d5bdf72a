using System;

using System.Windows.Forms;

using Quadato.Api.Core;
using Quadato.Api.Core.Actions;

namespace Quadato.Utils.Core.Actions
{
  /// <summary>
  /// Extends the Action-class with setter-method.
  /// </summary>
  public interface IWritableAction : IAction
  {
    #region Writeable Properties (implementing dito defined in IActionInfo)
    /// <summary>
    /// Goliat Id of the Action.
    /// </summary>
    Quadato.Api.Core.Identifier Id { get; set; }

    /// <summary>
    /// Id of group the Action belongs to.
    /// </summary>
    Quadato.Api.Core.Identifier GroupId { get; set; }

    /// <summary>
    /// Some description what this action is doing.
    /// Rarely used. May be useful for help reasons.
    /// Not used for display purposes.
    /// </summary>
    string Category { get; set; }


    /// <summary>
    /// Displayname for the action.
    /// </summary>
    string Label { get; set; }


    /// <summary>
    /// Path to the Actions Position in the Menubar (if exists) in the form maincategory\firstsublist\secondsublist\...
    /// Empty String does no harm but
    /// will not display the Action in Menubar context menu.
    /// </summary>
    string MenubarPath { get; set; }


    /// <summary>
    /// Path to where the Action is shown within the Toolbar context menu.
    /// Empty String does no harm but
    /// is useless since no menu will be displayed.
    /// </summary>
    string ToolbarPath { get; set; }


    /// <summary>
    /// Path to which the Action is located within Popup context menus.
    /// Empty String does no harm but
    /// is will lead to any place within an arbitrary menu.
    /// </summary>
    string PopupPath { get; set; }

    /// <summary>
    /// Tooltip which will be displayed when the user moves the mouse cursor
    /// above the Toolbar-Button (if any).
    /// </summary>
    string Tooltip { get; set; }


    /// <summary>
    /// Identifier of the help topic (message in dml File)
    /// which will be displayed when users asks for help by pressing F1.
    /// </summary>
    string HelpContextId { get; set; }


    /// <summary>
    /// Keyboard Shortcut.
    /// </summary>
    System.Windows.Forms.Shortcut Shortcut { get; set; }


    /// <summary>
    /// May be used to control the order the actions are displayed in an menu or toolbar.
    /// </summary>
    int OrderId { get; set; }


    /// <summary>
    /// Number of operations the action can be disabled for. Normally zero disables that action is disabled for nothing.
    /// Currently only the value zero is supported.
    /// </summary>
    int DisablesForCount { get; set; }


    /// <summary>
    /// Number of operations the action can be enabled for.
    /// Normally it is zero cause the the action will remain disabled until a ContextManager enables it.
    /// If this value is one
    /// the action will be enabled for an operation (if classes are empty) or for an class operation combination
    /// (if classes are not empty). If the context is "COMEXECUTE" the
    /// action is enabled for no operation but for command execution only.
    /// Command execution is implicit and should not be checked while
    /// ContextManager registration.
    /// </summary>
    int EnablesForCount { get; set; }


    /// <summary>
    /// Defines for which class this action is enabled for. Parameters EnablesForClass and
    /// EnablesForContext work as free AND filter. If an action is called from elswhere than gui context on
    /// an object with a context checks will not be executed.
    /// </summary>
    Quadato.Api.Core.Identifier EnablesForClass { get; set; }


    /// <summary>
    /// If not empty action will be enabled for gui context only inside a certain operation. May be 'PLACE-ENTITY' or 'SETPARAMETER' for example.
    /// In this case syntax has to be a dot seperated list of operations:
    /// ENTITY.SETPARAMETER.PLACE-ENTITY.COMEXECUTE
    /// </summary>
    Quadato.Api.Core.Identifier EnablesForContext { get; set; }


    /// <summary>
    /// Delegate object handling all specialized action stuff...
    /// </summary>
    Quadato.Api.Core.Actions.IActionDelegate ActionDelegate { get; set; }


    /// <summary>
    /// Button/Menu style of action
    /// </summary>
    Quadato.Api.Core.Actions.ActionStyle Style { get; set; }


    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool IsEnabled { get; set; }


    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool IsHandled { get; set; }

    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool IsVisible { get; set; }

    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool IsDefault { get; set; }

    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool IsChecked { get; set; }


    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool CanCustomize { get; set; }


    /// <summary>
    /// Delevered fom IAction Interface but has to be assignable.
    /// </summary>
    bool RegardRecentUsage { get; set; }
    #endregion Writeable Properties

  }
}

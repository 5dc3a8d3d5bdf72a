// Stand-in for the platform's undo/redo manager: keeps the steps it is given per model, undoes the
// last done step and redoes the last undone one by running the step's delegate with "undo" or
// "redo" set; a new step drops the model's undone steps.
using System.Collections.Generic;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Model;

namespace Quadato.Api.Core.UndoRedo
{
  public interface IUndoRedoManager
  {
    void Add(IModel model, IAction action);
  }
}

namespace Quadato.Api.Core.Host
{
  using Quadato.Api.Core.UndoRedo;

  public class UndoRedoManager : IUndoRedoManager
  {
    private readonly Dictionary<IModel, Stack<IAction>> _done = new Dictionary<IModel, Stack<IAction>>();
    private readonly Dictionary<IModel, Stack<IAction>> _undone = new Dictionary<IModel, Stack<IAction>>();

    public void Add(IModel model, IAction action)
    {
      steps(_done, model).Push(action);
      steps(_undone, model).Clear();
    }

    /// <summary>The model's steps that can be undone, the last one first.</summary>
    public IAction[] GetUndoSteps(IModel model)
    {
      return steps(_done, model).ToArray();
    }

    /// <summary>Undoes the model's last step; false when there is none.</summary>
    public bool Undo(IModel model)
    {
      return move(model, _done, _undone, "undo");
    }

    /// <summary>Redoes the model's last undone step; false when there is none.</summary>
    public bool Redo(IModel model)
    {
      return move(model, _undone, _done, "redo");
    }

    private static bool move(IModel model, Dictionary<IModel, Stack<IAction>> from, Dictionary<IModel, Stack<IAction>> to, string parameter)
    {
      Stack<IAction> source = steps(from, model);
      if (source.Count == 0)
        return false;
      IAction action = source.Pop();
      ExecutionEventArgs arguments = new ExecutionEventArgs();
      arguments.Parameters[parameter] = true;
      action.ActionDelegate.Execute(arguments);
      steps(to, model).Push(action);
      return true;
    }

    private static Stack<IAction> steps(Dictionary<IModel, Stack<IAction>> all, IModel model)
    {
      Stack<IAction> result;
      if (!all.TryGetValue(model, out result))
        all[model] = result = new Stack<IAction>();
      return result;
    }
  }
}

using System;
using System.Collections;
using Quadato.Api.Core.Actions;
using Quadato.Utils.Core.Actions;
using Quadato.Utils.Core.Attributes;

namespace Quadato.Utils.Core.Collections.Actions
{
  #region UndoRedoAddAction implementation

  /// <summary>
  /// Undo/Redo action for adding an object to an <see cref="ArrayList"/>.
  /// </summary>
  public class UndoRedoAddAction : UndoRedoAction
  {
    private UndoRedoArrayList _list;
    private object _element;
    private readonly int _index;


    /// <summary>
    /// Initializes a new instance of the <see cref="UndoRedoAddAction"/> class.
    /// </summary>
    /// <param name="list">ArrayList the action will operate on</param>
    /// <param name="index">Index where new element is added, -1 if added at the end</param>
    /// <param name="element">Element to add</param>
    public UndoRedoAddAction(UndoRedoArrayList list, int index, object element)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      if (element == null)
        throw new ArgumentNullException("element");

      _list = list;
      _element = element;
      _index = index;
    }


    /// <summary>
    /// Label of the action.
    /// </summary>
    public override string Label
    {
      get
      {
        return "Add Element";
      }
    }


    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      // Every edit is bracketed by BeginUndoRedo/EndUndoRedo. The finally block closes the bracket
      // even when the edit throws.
      _list.BeginUndoRedo();
      try
      {
        // -1 means append. Any other value is used as the insert position.
        if (_index != -1)
          _list.Insert(_index, _element);
        else
          _list.Add(_element);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override object PerformUndo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        // Undo removes by value, not at _index.
        _list.Remove(_element);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    /// <summary>
    /// The list belongs to its owner and to the other actions on it, so the action only drops its
    /// references and leaves the list alone.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      _list = null;
      _element = null;
    }
  }
  #endregion


  #region UndoRedoAddRangeAction implementation

  /// <summary>
  /// Undo/Redo action for inserting elements to an <see cref="ArrayList"/>.
  /// </summary>
  public class UndoRedoAddRangeAction : UndoRedoAction
  {
    private UndoRedoArrayList _list;
    private ICollection _elements;
    private readonly int _index;


    /// <summary>
    /// Initializes a new instance of the <see cref="UndoRedoAddRangeAction"/> class.
    /// </summary>
    /// <param name="list">ArrayList the action will operate on</param>
    /// <param name="index">Index where new elements are added, -1 if added at the end</param>
    /// <param name="elements">Elements to add</param>
    public UndoRedoAddRangeAction(UndoRedoArrayList list, int index, ICollection elements)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      if (elements == null)
        throw new ArgumentNullException("elements");

      _list = list;
      _elements = elements;
      _index = index;
    }


    /// <summary>
    /// Label of the action.
    /// </summary>
    public override string Label
    {
      get
      {
        return "Add Elements";
      }
    }


    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        if (_index != -1)
          _list.InsertRange(_index, _elements);
        else
          _list.AddRange(_elements);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override object PerformUndo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        if (_index != -1)
        {
          // Assumes the elements still sit at _index. For example, index 2 with 3 elements removes
          // positions 2, 3 and 4.
          _list.RemoveRange(_index, _elements.Count);
        }
        else
        {
          // In a loop because of unknown handling of sorted lists.

          foreach (object o in _elements)
          {
            _list.Remove(o);
          }
        }
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override void Dispose(bool disposing)
    {
      _list = null;
      _elements = null;
    }
  }
  #endregion


  #region UndoRedoRemoveAction implementation

  /// <summary>
  /// Undo/Redo action for removing an object from an <see cref="ArrayList"/>.
  /// </summary>
  public class UndoRedoRemoveAction : UndoRedoAction
  {
    private UndoRedoArrayList _list;
    private object _element;
    private readonly int _index;


    /// <summary>
    /// Initializes a new instance of the <see cref="UndoRedoRemoveAction"/> class.
    /// </summary>
    /// <param name="list">ArrayList the action will operate on</param>
    /// <param name="index">index in the list where element is removed, -1 if removed from the end</param>
    /// <param name="element">Element to remove</param>
    public UndoRedoRemoveAction(UndoRedoArrayList list, int index, object element)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      if (element == null)
        throw new ArgumentNullException("element");

      _list = list;
      _element = element;
      _index = index;
    }


    /// <summary>
    /// Label of the action.
    /// </summary>
    public override string Label
    {
      get
      {
        return "Remove Element";
      }
    }


    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        // Redo removes by value. _index is used only when undo puts the element back.
        _list.Remove(_element);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override object PerformUndo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        // For example, an element removed at index 3 is reinserted at 3. With -1, it is appended
        // at the end.
        if (_index != -1)
          _list.Insert(_index, _element);
        else
          _list.Add(_element);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override void Dispose(bool disposing)
    {
      _list = null;
      _element = null;
    }
  }
  #endregion


  #region UndoRedoRemoveRangeAction implementation

  /// <summary>
  /// Undo/Redo action for removing ranges of elements from an <see cref="ArrayList"/>.
  /// </summary>
  public class UndoRedoRemoveRangeAction : UndoRedoAction
  {
    private UndoRedoArrayList _list;
    private ICollection _elements;
    private readonly int _index;


    /// <summary>
    /// Initializes a new instance of the <see cref="UndoRedoRemoveRangeAction"/> class.
    /// </summary>
    /// <param name="list">ArrayList the action will operate on</param>
    /// <param name="index">index in the list where element is removed, -1 if removed at the end</param>
    /// <param name="elements">Elements to remove</param>
    public UndoRedoRemoveRangeAction(UndoRedoArrayList list, int index, ICollection elements)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      if (elements == null)
        throw new ArgumentNullException("elements");

      _list = list;
      _elements = elements;
      _index = index;
    }


    /// <summary>
    /// Label of the action.
    /// </summary>
    public override string Label
    {
      get
      {
        return "Remove Elements";
      }
    }


    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        if (_index != -1)
        {
          // Removes _elements.Count items from _index. For example, index 5 with 2 elements
          // removes positions 5 and 6.
          _list.RemoveRange(_index, _elements.Count);
        }
        else
        {
          // In a loop because of unknown handling of sorted lists.

          foreach (object o in _elements)
          {
            _list.Remove(o);
          }
        }
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override object PerformUndo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        // Restores the removed elements at _index, or at the end when _index is -1.
        if (_index != -1)
          _list.InsertRange(_index, _elements);
        else
          _list.AddRange(_elements);
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override void Dispose(bool disposing)
    {
      _list = null;
      _elements = null;
    }
  }
  #endregion


  #region UndoRedoSetAction implementation

  /// <summary>
  /// Undo/Redo action for setting an element in an <see cref="ArrayList"/>.
  /// </summary>
  public class UndoRedoSetAction : UndoRedoAction
  {
    private UndoRedoArrayList _list;
    private object _old;
    private object _new;
    private readonly int _index;


    /// <summary>
    /// Initializes a new instance of the <see cref="UndoRedoSetAction"/> class.
    /// </summary>
    /// <param name="list">ArrayList the action will operate on</param>
    /// <param name="index">Index where element is set</param>
    /// <param name="old">Old element</param>
    /// <param name="aNew">New element</param>
    public UndoRedoSetAction(UndoRedoArrayList list, int index, object old, object aNew)
    {
      // old and aNew are not checked, so a null slot can be set and restored.
      if (list == null)
        throw new ArgumentNullException("list");

      _list = list;
      _old = old;
      _new = aNew;
      _index = index;
    }


    /// <summary>
    /// Label of the action.
    /// </summary>
    public override string Label
    {
      get
      {
        return "Set Element";
      }
    }


    protected override object PerformRedo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        // _index must still be within the list's current range when redo or undo runs.
        _list[_index] = _new;
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override object PerformUndo(ExecutionEventArgs arguments)
    {
      _list.BeginUndoRedo();
      try
      {
        _list[_index] = _old;
      }
      finally
      {
        _list.EndUndoRedo();
      }

      return true;
    }


    protected override void Dispose(bool disposing)
    {
      _list = null;
      _new = null;
      _old = null;
    }
  }
  #endregion
}

using System;

namespace Quadato.Utils.Core.Events
{
  #region ValueEventArgs<T>
  /// <summary>
  /// EventArgs type for Change-Events
  /// </summary>
  /// <typeparam name="T">Type of the property that has been changed</typeparam>
  public class ValueEventArgs<T> : EventArgs
  {
    #region Properties
    /// <summary>
    /// The old value. Nice to have if you have to revert a change under certain circumstances processing an event
    /// </summary>
    public T OldValue { get; set; }    

    /// <summary>
    /// The value that has been changed
    /// </summary>
    public T Value { get; set; }
    #endregion Properties

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueEventArgs&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="value">The value that has been changed.</param>
    public ValueEventArgs(T value)
    {
      // OldValue keeps the default of T here, which is null for reference types and zero for
      // numbers.
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueEventArgs&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="oldValue">The old value - may be returned if the value changing gets cancelled.</param>
    /// <param name="value">The (new) value.</param>
    public ValueEventArgs(T oldValue, T value)
    {
      // The old value is kept so a handler can restore it if it decides to reject the change.
      OldValue = oldValue;
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueEventArgs&lt;T&gt;"/> class.
    /// </summary>
    public ValueEventArgs()
    {
    }
    #endregion Construction
  }
  #endregion ValueEventArgs
}

using System.Collections;
using System.Collections.Generic;


namespace Quadato.Utils.Core.Collections
{
  #region IOrderedDictionary
  /// <summary>
  /// General Interface for a ordered dictionaries
  /// </summary>
  /// <typeparam name="TKey">Key type</typeparam>
  /// <typeparam name="TValue">Value type</typeparam>
  public interface IOrderedDictionary<TKey,TValue> : IDictionary<TKey, TValue>
  {
    #region Methods
    /// <summary>
    /// Inserts the specified <paramref name="key"></paramref> and <paramref name="value"></paramref> to the collection at the specified <paramref name="index"></paramref>.
    /// </summary>
    /// <param name="index">The zero-based index at which the <paramref name="key"></paramref>
    ///     and <paramref name="value"></paramref> should be inserted.</param>
    /// <param name="key">The key of the entry to insert. It can be <see langword="null"></see>.</param>
    /// <param name="value">The value of the entry to insert. The value can be <see langword="null"></see>.</param>
    void Insert(int index, TKey key, TValue value);

    /// <summary>
    /// Removes the entry at the specified index of the <see cref="IOrderedDictionary&lt;TKey,TValue&gt;"/>.
    /// </summary>
    /// <param name="index">The zero-based index of the entry to remove. </param>
    void RemoveAt(int index);
    #endregion Methods

    #region Properties
    /// <summary>
    /// Gets the value of the entry at the specified index of the <see cref="IOrderedDictionary&lt;TKey,TValue&gt;"/>.
    /// </summary>
    /// <param name="index">The zero-based index of the entry to locate in the <see cref="IOrderedDictionary&lt;TKey,TValue&gt;"/>.</param>
    /// <value>The value of the entry at the specified index of the <see cref="IOrderedDictionary&lt;TKey,TValue&gt;"/>.</value>
    TValue this[int index]{ get; set; }
    #endregion Properties
  }
  #endregion IOrderedDictionary
}

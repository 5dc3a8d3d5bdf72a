using System.Collections.ObjectModel;
using Quadato.Api.Core.Model;

namespace Quadato.Utils.Core.Collections.Generic
{
  /// <summary>
  /// Represents an keyed collection of model items. The key of the collection is the InstanceId of the object.
  /// </summary>
  /// <typeparam name="TValue">The type of the elements in the collection.
  /// TValue shall be derived from IModelItem.</typeparam>
  public class ModelItemsKeyedCollection<TValue>
    : KeyedCollection<ulong, TValue> where TValue : IModelItem
  {
    /// <summary>
    /// Instance ids come from a static counter shared by all collections of this type.
    /// </summary>
    private static int s_instanceCounter;
    private int _revision;
    private int _instanceId;

    /// <summary>
    /// Initializes a new instance of the ModelItemsKeyedCollection class.
    /// </summary>
    public ModelItemsKeyedCollection()
    {
      s_instanceCounter++;
      _instanceId = s_instanceCounter;
    }

    /// <summary>
    /// Items are keyed by InstanceId, so adding two items with the same InstanceId throws
    /// ArgumentException.
    /// </summary>
    protected override ulong GetKeyForItem(TValue item)
    {
      return item.InstanceId;
    }

    protected override void InsertItem(int index, TValue item)
    {
      // Every insert, remove, replace or clear raises the revision by one, so callers can tell
      // whether the contents changed by comparing revisions.
      _revision++;
      base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
      _revision++;
      base.RemoveItem(index);
    }

    protected override void SetItem(int index, TValue item)
    {
      _revision++;
      base.SetItem(index, item);
    }

    protected override void ClearItems()
    {
      _revision++;
      base.ClearItems();
    }

    /// <summary>
    /// Gets the current change number.
    /// </summary>
    /// <value>The current change number.</value>
    public int Revision
    {
      get { return _revision; }
    }

    /// <summary>
    /// Gets the instance ID of this collection.
    /// </summary>
    /// <value>The instance ID.</value>
    public int InstanceId
    {
      get { return _instanceId; }
    }
  }
}

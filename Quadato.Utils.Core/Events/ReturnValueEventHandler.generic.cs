using System;

namespace Quadato.Utils.Core.Events
{
  #region ReturnValueEventHandler
  /// <summary>
  /// Declaration of the Event Handler for return value events
  /// </summary>
  /// <typeparam name="T">Type of the return value</typeparam>
  /// <typeparam name="K">Type of the event specific event argument</typeparam>
  /// <param name="sender">The object that raised the event.</param>
  /// <param name="e">Event specific argument</param>
  public delegate T ReturnValueEventHandler<T,K>(object sender, K e) where K:EventArgs;
  #endregion ReturnValueEventHandler  
}

using System;

namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// The sender that the lemming callbacks (begin, end, abort, error, cancellation) name.
  /// </summary>
  public class Lemming
  {
  }

  /// <summary>
  /// Arguments of the lemming error callback.
  /// </summary>
  public class HandleErrorEventArgs : EventArgs
  {
  }
}

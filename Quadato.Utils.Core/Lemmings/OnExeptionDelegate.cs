namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// Declaration of an OnError callback methods
  /// </summary>
  public delegate void OnExeptionDelegate(Lemming sender, HandleErrorEventArgs e);
}

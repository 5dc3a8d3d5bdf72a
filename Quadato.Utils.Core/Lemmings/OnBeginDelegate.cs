namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// Declaration for an OnStart callback methods.
  /// </summary>
  public delegate void OnBeginDelegate(Lemming sender);
}

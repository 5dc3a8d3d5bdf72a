namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// Declaration of OnAbortion callback methods.
  /// </summary>
  public delegate void OnAbortDelegate(Lemming sender);
}

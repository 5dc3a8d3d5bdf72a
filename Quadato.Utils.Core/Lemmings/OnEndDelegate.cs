namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// Declaration of an OnFinish callback methods.
  /// </summary>
  /// <param name="aResult">Parameter set by event producer</param>
  public delegate void OnEndDelegate(Lemming sender, object aResult);
}

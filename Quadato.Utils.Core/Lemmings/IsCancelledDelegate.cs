namespace Quadato.Utils.Core.Lemmings
{
  /// <summary>
  /// Declaration of the Event Handler for the OnCancellationRequest Event
  /// </summary>
  public delegate bool IsCancelledDelegate(Lemming sender);
}

using System.Diagnostics;


namespace Quadato.Utils.Core.Diagnostics
  {
  /// <summary>Trace infromation class.</summary>
  public static class QuadatoTraceInfo
    {
    // Available trace levels.
    ///////////////////////////////////////////////////////////////////////////////////////////
    //<summary>General diagnostic switch. Use for console tracing.</summary>
    public readonly static TraceSwitch TraceLevel = new TraceSwitch("TraceLevelSwitch", string.Empty);
    }
  }

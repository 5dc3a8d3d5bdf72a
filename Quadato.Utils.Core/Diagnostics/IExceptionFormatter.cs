using System;

namespace Quadato.Utils.Core.Diagnostics
{
  /// <summary>
  /// An Exception Formatter transforms Exceptions into a String representation
  /// </summary>
  public interface IExceptionFormatter
  {

    #region Formatting Methods

    /// <summary>
    /// Transforms in Exception into a String representation
    /// </summary>
    /// <param name="e">Exception to Format</param>
    /// <returns>Textual Representation</returns>
    string FormatException(Exception e);

    #endregion
  }
}

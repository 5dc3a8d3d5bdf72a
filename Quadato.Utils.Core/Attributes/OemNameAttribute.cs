using System;
using Quadato.Utils.Resources;

namespace Quadato.Utils.Core.Attributes
{
  /// <summary>
  /// Allows for providing reusable resource strings.
  /// </summary>
  public sealed class OemNameAttribute : System.Attribute
  {
    private ResourceString _string;

    public OemNameAttribute(string id, string defaultValue)
    {
      if (id == null)
        throw new ArgumentNullException("id");

      // Only id is checked. defaultValue may be null.
      _string = new ResourceString(id, defaultValue);
    }


    /// <summary>
    /// Resource string containing a localized string.
    /// </summary>
    public string Caption
    {
      // The ResourceString is converted to string on every read.
      get { return _string; }
    }
  }
}

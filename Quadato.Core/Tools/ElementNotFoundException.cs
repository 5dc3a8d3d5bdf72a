using System;

namespace Quadato.Core.Tools
{
    /// <summary>
    /// Thrown when a worksheet element (a comment or a named cell) is not found; the message
    /// embeds the name in quotes.
    /// </summary>
    public class ElementNotFoundException : Exception
    {
        public ElementNotFoundException(string name)
            : base(string.Format("Element not found: '{0}'", name))
        {
        }

        public ElementNotFoundException(string name, Exception innerException)
            : base(string.Format("Element not found: '{0}'", name), innerException)
        {
        }
    }
}

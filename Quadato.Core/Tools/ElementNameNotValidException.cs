/*
 * Puts an invalid element name into the message as Element name: 'x', and can wrap the exception
 * that caused it.
 */
using System;

namespace Quadato.Core.Tools
{
    public class ElementNameNotValidException : Exception
    {
        public ElementNameNotValidException(string name)
            : base(string.Format("Element name: '{0}'", name))
        {
        }

        public ElementNameNotValidException(string name, Exception innerException)
            : base(string.Format("Element name: '{0}'", name), innerException)
        {
        }
    }
}

using System;

namespace Quadato.Utils.Core.Diagnostics
{
    public static class Tracer
    {
        /// <summary>
        /// Text of an exception for a log or a message: its type, message and stack trace, and
        /// those of its inner exceptions.
        /// </summary>
        public static string FormatException(Exception e)
        {
            return e == null ? string.Empty : e.ToString();
        }
    }
}

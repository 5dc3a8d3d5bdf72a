using System;

namespace QPin.Api.P8Addin.Tools
{
    /// <summary>
    /// Makes text safe to send as a value in the configurator's URL.
    /// </summary>
    public static class StringConverterForCommunication
    {
        /// <summary>
        /// Escapes every character that is not unreserved in a URL, e.g. "=A1+K1" gives "%3DA1%2BK1";
        /// null gives an empty string.
        /// </summary>
        public static string ConvertForSending(string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }
    }
}

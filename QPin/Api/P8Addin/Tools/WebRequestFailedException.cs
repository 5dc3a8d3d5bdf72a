using System;

namespace QPin.Api.P8Addin.Tools
{
    /// <summary>
    /// A call to one of the add-in's web services failed or gave an answer that can't be read.
    /// </summary>
    [Serializable]
    public class WebRequestFailedException : Exception
    {
        public WebRequestFailedException(string message) : base(message)
        {
        }

        public WebRequestFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

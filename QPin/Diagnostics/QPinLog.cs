using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;

namespace QPin.Diagnostics
{
    /// <summary>
    /// The maker's logging facade, handed on to log4net.
    /// </summary>
    public static class QPinLog
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(QPinLog));

        /// <summary>Configures the logging from a log4net configuration file.</summary>
        public static void Configure(FileInfo settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(QPinLog).Assembly), settings);
        }

        public static void General(string format, params object[] args)
        {
            Log.Info(Format(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            Log.Warn(Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            Log.Error(Format(format, args));
        }

        /// <summary>Logs the message with the exception (its type, message and stack trace).</summary>
        public static void Error(string message, Exception exception)
        {
            Log.Error(message, exception);
        }

        /// <summary>Logs a message with the place that it comes from (the first frame of the trace).</summary>
        public static void ForLocation(StackTrace stackTrace, string message)
        {
            StackFrame frame = stackTrace == null ? null : stackTrace.GetFrame(0);
            string location = frame == null || frame.GetMethod() == null
                                  ? "unknown location"
                                  : frame.GetMethod().DeclaringType + "." + frame.GetMethod().Name;
            Log.Warn(location + ": " + message);
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}

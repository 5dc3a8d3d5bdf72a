using System;
using System.Diagnostics;

namespace QPin.Diagnostics
{
    /// <summary>
    /// Measures the time a piece of work takes and writes it to the log: at each LogCurrentState
    /// and when disposed. The clock can be suspended and resumed to add up several stretches.
    /// </summary>
    public class QPinLogTimeSpan : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private bool _disposed;

        public QPinLogTimeSpan(string format, params object[] args) : this(string.Format(format, args), true)
        {
        }

        public QPinLogTimeSpan(string name, bool running)
        {
            _name = name;
            if (running) _stopwatch.Start();
        }

        public TimeSpan Elapsed
        {
            get { return _stopwatch.Elapsed; }
        }

        public void Resume()
        {
            _stopwatch.Start();
        }

        public void Suspend()
        {
            _stopwatch.Stop();
        }

        public void Clear()
        {
            _stopwatch.Reset();
        }

        public void LogCurrentState(string state)
        {
            QPinLog.General("{0} - {1}: {2} ms", _name, state, _stopwatch.ElapsedMilliseconds);
        }

        public void LogCurrentState(string format, params object[] args)
        {
            LogCurrentState(string.Format(format, args));
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _stopwatch.Stop();
            QPinLog.General("{0}: {1} ms", _name, _stopwatch.ElapsedMilliseconds);
        }
    }
}

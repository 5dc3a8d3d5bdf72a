/*
 * Runs a periodic check on a background thread. After each snooze interval, or at once when Stop
 * wakes it, the loop raises OnCheckNow unless the status is paused. Start blocks until the thread
 * has set its status. Pause and Resume only change the shared status, which is read through
 * Interlocked. Check handlers run under _lock, so Stop waits for a check in progress to finish.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using QPin.Diagnostics;

namespace Quadato.QuariLio.QuickPin.Infrastructure.Persistence
{
    public sealed class CableConfigurationRetrievingThread : IDisposable
    {
        /// <summary>
        /// While IS_PAUSED the thread stays alive but skips checks.
        /// </summary>
        public const long IS_STOPPED = 0;
        public const long IS_RUNNING = 1;
        public const long IS_PAUSED = 2;
        private readonly object _startLock = new object();
        private readonly object _lock = new object();

        private long _status;
        private bool _wasCheckNowInvokedAfterResume;

        private Thread _checkingThread;
        private bool _isDisposed;
        private bool _isDisposing;
        private readonly int _numberOfMillisecondsToSnooze = 10000; // snooze for 10 seconds

        public CableConfigurationRetrievingThread(int numberOfMillisecondsToSnooze)
        {
            _numberOfMillisecondsToSnooze = numberOfMillisecondsToSnooze;
        }

        /// <summary>
        /// Start is called while _startLock is held, and Monitor.Wait releases it. The new thread
        /// can pulse only after taking that lock, so the pulse cannot arrive before the wait.
        /// </summary>
        private void waitForThreadToStart()
        {
            lock (_startLock)
            {
                _checkingThread.Start();
                Monitor.Wait(_startLock);
            }
        }

        private void releaseMainThread()
        {
            lock (_startLock)
            {
                Monitor.Pulse(_startLock);
            }
        }

        /// <summary>
        /// The first check runs right after start, and each later pass waits up to the snooze time.
        /// An exception that escapes is logged and ends the thread.
        /// </summary>
        private void threadedLoop()
        {
            Status = IS_RUNNING;
            releaseMainThread();
            try
            {
                InvokeCheckNow();
                while (true)
                {
                    lock (_lock)
                    {
                        Monitor.Wait(_lock, _numberOfMillisecondsToSnooze);
                        if (Status == IS_STOPPED)
                        {
                            break;
                        }
                        if (Status == IS_RUNNING)
                        {
                            InvokeCheckNow();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                QPinLog.Error(this.GetType().Name, exception);
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// The loop also calls this while holding _lock. Monitor is re-entrant, so the nested lock
        /// does not block.
        /// </summary>
        public void InvokeCheckNow()
        {
            checkDisposed();
            lock (_lock)
            {
                var methodInvoker = OnCheckNow;
                try
                {
                    if (methodInvoker != null) methodInvoker();
                }
                catch (Exception exception)
                {
                    // A failed check is logged, and the loop goes on with the next one.
                    QPinLog.Error(this.GetType().Name, exception);
                }
                _wasCheckNowInvokedAfterResume = true;
            }
        }

        public long Status
        {
            get { return Interlocked.Read(ref _status); }
            // Writes are ignored while there is no thread, so Pause or Resume before Start or
            // after Stop leaves the status unchanged. For the same reason, Stop sets the status
            // before clearing the thread.
            private set
            {
                checkDisposed();
                if (_checkingThread != null) 
                    Interlocked.Exchange(ref _status, value);
            }
        }

        public event MethodInvoker OnCheckNow;

        public void Start()
        {
            checkDisposed();
            // A second Start on a running instance does nothing.
            if (_checkingThread != null)
                return;

            lock (_lock)
            {
                _checkingThread = new Thread(threadedLoop);
                _checkingThread.IsBackground = true;
                _checkingThread.Priority = ThreadPriority.BelowNormal;
                _checkingThread.Name = GetType().Name;

                waitForThreadToStart();
            }
        }

        public void Stop()
        {
            checkDisposed();
            lock (_lock)
            {
                Status = IS_STOPPED;
                _checkingThread = null;
                Monitor.Pulse(_lock);
            }
        }

        public void Pause()
        {
            Status = IS_PAUSED;
        }

        public void Resume()
        {
            if (Status == IS_RUNNING)
                return;

            Status = IS_RUNNING;

            waitForInvokingOnCheckNowEvent();
        }

        /// <summary>
        /// Polls every 100 ms, 250 times (up to 25 seconds), and returns as soon as a check has
        /// been recorded.
        /// </summary>
        private void waitForInvokingOnCheckNowEvent()
        {
            int numberOfTimesToCheck = 250; // wait for 25 seconds
            for (int i = 0; i < numberOfTimesToCheck; ++i)
            {
                if (_wasCheckNowInvokedAfterResume)
                    return;

                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed()
        {
            return _isDisposed;
        }

        /// <summary>
        /// Lets Stop run during Dispose, which has already set _isDisposed.
        /// </summary>
        private void checkDisposed()
        {
            if (_isDisposing)
                return;

            if (_isDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        private void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            if (disposing)
            {
                _isDisposing = true;
                try
                {
                    Stop();
                }
                finally
                {
                    _isDisposing = false;
                }
            }
        }
    }
}

/*
 * Base class that routes both Dispose and the finalizer through SafeDispose, so a derived class's
 * Dispose(bool) runs at most once, with disposing true only on an explicit call.
 */
using System;
using System.Threading;

namespace Quadato.Utils.Core
{
  public abstract class Disposable : IDisposable
  {
    private int _isDisposing;

    protected Disposable()
    {
    }

    protected abstract void Dispose(bool disposing);

    ~Disposable()
    {
      this.SafeDispose(false);
    }

    public void Dispose()
    {
      this.SafeDispose(true);
      GC.SuppressFinalize(this);
    }

    private const int DISPOSING_IN_PROGRESS = 1;
    private const int DISPOSING_NOT_STARTED = 0;

    private void SafeDispose(bool disposing)
    {
      // A call arriving while another is running, on another thread or reentrantly, returns at
      // once.
      if (Interlocked.Exchange(ref this._isDisposing, DISPOSING_IN_PROGRESS) != DISPOSING_NOT_STARTED)
        return;
      try
      {
        if (!IsDisposed)
          this.Dispose(disposing);
      }
      finally
      {
        // Set even if Dispose(bool) throws, so it is never retried.
        _isDisposed = true;
        Interlocked.Exchange(ref this._isDisposing, DISPOSING_NOT_STARTED);
      }
    }

    private bool _isDisposed;

    protected bool IsDisposed
	  {
      get { return _isDisposed; }
	  }

    protected void CheckNotDisposed()
    {
      if (_isDisposed)
        throw new ObjectDisposedException(GetType().FullName);
    }
  }
}

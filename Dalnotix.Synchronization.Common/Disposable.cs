using System;
using System.Threading;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Base of the disposable classes: Dispose runs doCleanup once.
  /// </summary>
  public abstract class Disposable : IDisposable
  {
    /// <summary>
    /// 0 until Dispose first runs, then 1 for good.
    /// </summary>
    private int _isDisposed;

    public bool IsDisposed { get { return _isDisposed != 0; } }

    public void Dispose()
    {
      // Exchange lets only the first caller, on any thread, run doCleanup.
      if (Interlocked.Exchange(ref _isDisposed, 1) != 0)
        return;

      doCleanup();
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// releases the resources held by the derived class
    /// </summary>
    protected abstract void doCleanup();

    /// <summary>
    /// disposes the object (if any) and sets the reference to null
    /// </summary>
    protected static void SafeDispose<T>(ref T obj) where T : class
    {
      // The field is cleared before Dispose, so a repeat call finds null; objects that are not
      // IDisposable are only cleared.
      IDisposable disposable = Interlocked.Exchange(ref obj, null) as IDisposable;
      if (disposable != null)
        disposable.Dispose();
    }
  }
}

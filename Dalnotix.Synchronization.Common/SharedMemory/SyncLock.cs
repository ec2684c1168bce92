/*
 * Holds a shared memory mutex from construction until Dispose; use it in a using block on the
 * thread that acquired it, as Mutex requires.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  /// <summary>
  /// Holds the mutex (when asked to) until disposed.
  /// </summary>
  internal sealed class SyncLock : IDisposable
  {
    private Mutex _mutex;

    public SyncLock(bool useLock, Mutex mutex) : this(useLock, mutex, Timeout.Infinite) { }

    public SyncLock(bool useLock, Mutex mutex, int timeOutInMS)
    {
      if (!useLock || mutex == null)
        return;

      try
      {
        // On timeout _mutex stays null, so Dispose releases nothing and the caller runs without
        // the lock.
        if (mutex.WaitOne(timeOutInMS))
          _mutex = mutex;
        else
          Trace.TraceWarning("Timeout [{0}ms] occured while waiting for Shared Memory lock!", timeOutInMS);
      }
      catch (AbandonedMutexException)
      {
        // The wait still acquires an abandoned mutex, so it is kept and released later.
        _mutex = mutex;
      }
    }

    public void Dispose()
    {
      if (_mutex == null)
        return;

      _mutex.ReleaseMutex();
      _mutex = null;
    }
  }
}

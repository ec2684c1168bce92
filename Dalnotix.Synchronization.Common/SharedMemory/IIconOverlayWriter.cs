/*
 * Disposable server side of overlay lookups: started with a callback that computes a status per
 * path, then stopped.
 */
using System;
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  public interface IIconOverlayWriter : IDisposable
  {
    bool StartServer(Func<string, bool, IconOvlStatus> resultCalculator);

    bool Stop();
    KeyValuePair<float, long> GetOpMetrics();
  }
}

/*
 * Disposable reader that answers the overlay status for a file or directory path.
 */
using System;

namespace Dalnotix.Synchronization.Common.SharedMemory
{
  public interface IIconOverlayReader : IDisposable
  {
    IconOvlStatus GetAnswer(string path, bool isDirectory);
  }
}

/*
 * Tells EventManager.OnSyncRootAvailabilityChanged handlers whether the sync root folder is now
 * available; the flag is fixed at construction.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.OnSyncRootAvailabilityChanged
  /// </summary>
  public class SyncRootAvailabilityChangedEventArgs : EventArgs
  {
    public SyncRootAvailabilityChangedEventArgs(bool isAvailable)
    {
      IsAvailable = isAvailable;
    }

    public bool IsAvailable { get; private set; }
  }
}

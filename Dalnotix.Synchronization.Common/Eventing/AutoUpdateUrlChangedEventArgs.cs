/*
 * Carries the new auto-update URL that NotifyAutoUpdateUrlChanged hands to onAutoUpdateUrlChanged
 * subscribers.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.onAutoUpdateUrlChanged
  /// </summary>
  public class AutoUpdateUrlChangedEventArgs : EventArgs
  {
    public AutoUpdateUrlChangedEventArgs(string newUrl)
    {
      NewUrl = newUrl;
    }

    public string NewUrl { get; private set; }
  }
}

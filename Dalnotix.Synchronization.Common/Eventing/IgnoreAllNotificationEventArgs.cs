/*
 * Carries the container ids of an ignore-all request to EventManager.NotificationsIgnored
 * handlers. The sequence is kept as passed, so a lazy sequence is enumerated by each handler that
 * reads it.
 */
using System;
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.NotificationsIgnored
  /// </summary>
  public class IgnoreAllNotificationEventArgs : EventArgs
  {
    public IgnoreAllNotificationEventArgs(IEnumerable<long> containerIdList)
    {
      ContainerIdList = containerIdList;
    }

    public IEnumerable<long> ContainerIdList { get; private set; }
  }
}

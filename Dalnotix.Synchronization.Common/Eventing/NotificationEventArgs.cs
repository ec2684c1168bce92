/*
 * Immutable bundle of one notification's data for EventManager's notification events: its id, job
 * and container ids, message, numeric type, reason, file name and paths, display flag, retry count
 * and removal flag. Every value is set once by the constructor, and the private setters leave no
 * other way to change it.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of the notification events of EventManager
  /// </summary>
  public class NotificationEventArgs : EventArgs
  {
    /// <summary>
    /// Thirteen positional arguments, several of them strings in a row, so swapping fileName,
    /// sourcePath and destinationPath compiles unnoticed; callers must keep this order.
    /// </summary>
    public NotificationEventArgs(long notificationId, long jobId, long containerId, string notificationMessage, int notificationType, string reasonPhrase, string fileName, string sourcePath, string destinationPath, string messageSuffix, bool showNotification, long retryCount, bool isNotificationRemoved)
    {
      NotificationId = notificationId;
      JobId = jobId;
      ContainerId = containerId;
      NotificationMessage = notificationMessage;
      NotificationType = notificationType;
      ReasonPhrase = reasonPhrase;
      FileName = fileName;
      SourcePath = sourcePath;
      DestinationPath = destinationPath;
      MessageSuffix = messageSuffix;
      ShowNotification = showNotification;
      RetryCount = retryCount;
      IsNotificationRemoved = isNotificationRemoved;
    }

    public long NotificationId { get; private set; }
    public long JobId { get; private set; }
    public long ContainerId { get; private set; }
    public string NotificationMessage { get; private set; }
    public int NotificationType { get; private set; }
    public string ReasonPhrase { get; private set; }
    public string FileName { get; private set; }
    public string SourcePath { get; private set; }
    public string DestinationPath { get; private set; }
    public string MessageSuffix { get; private set; }
    public bool ShowNotification { get; private set; }
    public long RetryCount { get; private set; }
    public bool IsNotificationRemoved { get; private set; }
  }
}

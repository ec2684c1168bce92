namespace Dalnotix.Synchronization.Notification.Controls
{
  /// <summary>
  /// One notification (conflict, failure, activity) shown by the AppTaskbarNotifier.
  /// </summary>
  public class NotifyObject
  {
    /// <summary>
    /// The values are stored exactly as given, and none of them is checked.
    /// </summary>
    public NotifyObject(long notificationId, long jobId, string message, int notificationType, string reasonPhrase, string sourcePath, string destinationPath, string messageSuffix)
    {
      NotificationId = notificationId;
      JobId = jobId;
      Message = message;
      NotificationType = notificationType;
      ReasonPhrase = reasonPhrase;
      SourcePath = sourcePath;
      DestinationPath = destinationPath;
      MessageSuffix = messageSuffix;
    }

    public long NotificationId { get; private set; }
    public long JobId { get; private set; }
    public string Message { get; private set; }
    public int NotificationType { get; private set; }
    public string ReasonPhrase { get; private set; }
    public string SourcePath { get; private set; }
    public string DestinationPath { get; private set; }
    public string MessageSuffix { get; private set; }

    /// <summary>
    /// True for a conflict: the user may keep the local or the server version right away.
    /// </summary>
    public bool IsConflict
    {
      // NotificationType is a plain int, compared with the enum value.
      get { return NotificationType == (int)Dalnotix.Synchronization.Common.Models.NotificationStatus.Conflicted; }
    }

    /// <summary>
    /// The text shown: message, suffix and reason.
    /// </summary>
    public string Text
    {
      get
      {
        // A null Message counts as empty. For example, Message "File changed", suffix "report.txt"
        // and reason "Access denied" give "File changed report.txt", a newline, then "Access
        // denied".
        string text = (Message ?? string.Empty) + (string.IsNullOrEmpty(MessageSuffix) ? string.Empty : " " + MessageSuffix);
        return string.IsNullOrEmpty(ReasonPhrase) ? text : text + System.Environment.NewLine + ReasonPhrase;
      }
    }
  }
}

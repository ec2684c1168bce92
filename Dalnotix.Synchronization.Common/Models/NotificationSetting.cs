namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// UserSetting.Notification: 0 shows all notifications, 2 conflicts only, 4 none
  /// </summary>
  public enum NotificationSetting
  {
    /// <summary>
    /// Only 0 has a member; the other settings in the summary have none.
    /// </summary>
    Notify = 0,
  }
}

/*
 * Lists the icon kinds a balloon tip can show; None is the default.
 */
namespace Dalnotix.Synchronization.Notification
{
  public enum BalloonTipIcon
  {
    None,
    Info,
    Warning,
    Error,
  }
}

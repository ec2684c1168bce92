/*
 * Shell-level sync states; None aliases Any, the default zero value.
 */
namespace Dalnotix.Synchronization.Common.Models
{
  public enum ShellSyncStatus
  {
    Any,
    Queued,
    Syncing,
    Synced,

    None = Any,
  }
}

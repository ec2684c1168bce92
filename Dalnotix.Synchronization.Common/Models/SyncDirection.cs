/*
 * Sync direction: Upload aliases Remote (1), Download aliases Local (2).
 */
namespace Dalnotix.Synchronization.Common.Models
{
  public enum SyncDirection
  {
    None,
    Remote,
    Local,

    Upload = Remote,
    Download = Local
  }
}

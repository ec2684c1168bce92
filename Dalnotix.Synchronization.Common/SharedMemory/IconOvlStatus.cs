/*
 * Overlay states a reader can report; Undefined is the default zero value.
 */
namespace Dalnotix.Synchronization.Common.SharedMemory
{
  public enum IconOvlStatus
  {
    Undefined,
    NotInScope,
    Syncing,
    Synced,
    NotDetectedYet,
  }
}

using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum ContainerSyncStatus
  {
    Paused, 
    PreProcessing,
    Processing,
    Success,
    Conflict,
    Unsynced
  }
}

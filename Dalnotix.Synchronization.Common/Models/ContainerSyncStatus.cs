using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum ContainerSyncStatus
  {
    /// <summary>
    /// Paused is zero, so a default status reads as Paused.
    /// </summary>
    Paused, 
    PreProcessing,
    Processing,
    Success,
    Conflict,
    Unsynced,
    Initializing,//not in the local database yet

    ReadyToSync = PreProcessing,
    Syncing = Processing,
    Synced = Success,
    Waiting = Conflict,//synced, conflicts wait for the user
    NotSynced = Unsynced
  }
}

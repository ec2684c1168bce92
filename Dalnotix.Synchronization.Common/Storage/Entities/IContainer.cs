namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainer
  {
    int ContainerId { get; }
    int ContainerType { get; }//14-ENUM_LIBRARY_TYPE

    string ContainerName { get; }
    string ContainerNumber { get; }
    bool IsArchived { get; }
    bool IsCabinet { get; }

    /// <summary>
    /// Null counts are distinct from zero, so check HasValue before summing.
    /// </summary>
    int? FolderCount { get; }
    int? DocumentCount { get; }

    /// <summary>
    /// IsLocal is tri-state and settable, and null is not the same as false.
    /// </summary>
    bool? IsLocal { get; set; }

    /// <summary>
    /// Container sync status { paused = 0, preprocessing = 1, processing = 2, success = 3, conflict = 4, unsynced = 5 };
    /// </summary>
    int SyncStatus { get; set; }

    IContainerOwner OwnerInfo { get; set; }
  }
}

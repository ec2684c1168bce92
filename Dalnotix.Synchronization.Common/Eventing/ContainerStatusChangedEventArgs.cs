using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.ContainerStatusChanged
  /// </summary>
  public class ContainerStatusChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Status given for a container removed from sync
    /// </summary>
    public const int DeletedStatus = -2;

    /// <summary>
    /// EventManager passes 0 status and percentage for JobExecState and name changes; only
    /// SyncStatus changes carry real values.
    /// </summary>
    public ContainerStatusChangedEventArgs(long containerId, string containerName, ContainerStatusUpdateType changeType, int status, int percentage, bool isContainerAdded)
    {
      ContainerId = containerId;
      ContainerName = containerName;
      ChangeType = changeType;
      Status = status;
      Percentage = percentage;
      IsContainerAdded = isContainerAdded;
    }

    public long ContainerId { get; private set; }
    public string ContainerName { get; private set; }
    public ContainerStatusUpdateType ChangeType { get; private set; }

    /// <summary>
    /// the container's SyncStatus (see <see cref="Models.ContainerSyncStatus"/>); <see cref="DeletedStatus"/> when removed
    /// </summary>
    public int Status { get; private set; }
    public int Percentage { get; private set; }
    /// <summary>
    /// True only from the ContainerChanged overload for a newly added container.
    /// </summary>
    public bool IsContainerAdded { get; private set; }
    /// <summary>
    /// -2 counts as a deletion only for a SyncStatus change, since other types do not carry a sync
    /// status.
    /// </summary>
    public bool IsContainerDeleted { get { return ChangeType == ContainerStatusUpdateType.SyncStatus && Status == DeletedStatus; } }
  }
}

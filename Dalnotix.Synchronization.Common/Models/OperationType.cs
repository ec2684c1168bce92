namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Operation reported with a container's progress; the value is the container status shown meanwhile
  /// </summary>
  public enum OperationType
  {
    /// <summary>
    /// Equals Processing's value, since Syncing is an alias of it.
    /// </summary>
    upload = ContainerSyncStatus.Syncing,
  }
}

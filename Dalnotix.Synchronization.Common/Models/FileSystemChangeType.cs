namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Kind of difference found between the local file system and the local database
  /// </summary>
  public enum FileSystemChangeType
  {
    /// <summary>
    /// Created is zero, so an unset value reads as Created.
    /// </summary>
    Created,
    Deleted,
    Modified,
    Renamed,
    Moved,
  }
}

namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Direction of a job (Job.ChangeDirection); same numbering as <see cref="SyncDirection"/>
  /// </summary>
  public enum ChangeDirection
  {
    None,
    Upload,
    Download,

    /// <summary>
    /// These aliases share Upload's value, so stored numbers cannot tell them apart.
    /// </summary>
    LocalToRemote = Upload,
    LocalToProject = Upload,
  }
}

namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Folder.SelectionState as chosen by the user
  /// </summary>
  public enum SyncSelectionState
  {
    /// <summary>
    /// Numbering starts at 1, so zero is neither synced nor excluded.
    /// </summary>
    SYNCED = 1,
    EXPLICIT_NOT_SYNCED = 2,
  }
}

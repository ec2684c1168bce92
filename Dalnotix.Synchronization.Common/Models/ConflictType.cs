/*
 * Conflict kinds numbered from 1, so the default zero matches no named member.
 */
namespace Dalnotix.Synchronization.Common.Models
{
  public enum ConflictType
  {
    UploadPermissionDenied = 1,
    RenamePermissionDenied = 2,
    MovePermissionDenied = 3,
    DeletePermissionDenied = 4,
    UpdatePermissionDenied = 5,
    SelectiveSyncConflict = 6,
    RemoteFolderAlreadyExisted = 7,

    /// <summary>
    /// Aliases share values, so Upload and RemotePermissionDenied both equal 1 and compare equal.
    /// </summary>
    Upload = UploadPermissionDenied,
    RemotePermissionDenied = UploadPermissionDenied,
    Rename = RenamePermissionDenied,
    Move = MovePermissionDenied,
    SelectiveSync = SelectiveSyncConflict,
  }  
}

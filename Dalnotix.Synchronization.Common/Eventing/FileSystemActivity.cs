namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// enumeration which lists file system activity we are interested in
  /// </summary>
  public enum FileSystemActivity
  {
    None,
    SyncRootFolderChanging,
    FolderCreation,
    FolderRenamed,
    FolderMoved,
    FolderDeletion,
    FileCreation,
    FileDeletion,
    FileMoved,
    FileRenamed,

    /// <summary>
    /// Aliases share the value of the member they name, so one switch cannot list both as cases.
    /// </summary>
    CreateFolder = FolderCreation,
    RenameFolder = FolderRenamed,
    MoveFolder = FolderMoved,
    DeleteFolder = FolderDeletion
  }
}

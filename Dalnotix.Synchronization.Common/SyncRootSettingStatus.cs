namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Result of setting (or moving) the local sync root folder
  /// </summary>
  public enum SyncRootSettingStatus
  {
    /// <summary>
    /// Successfull is zero, so an unset status reads as success.
    /// </summary>
    Successfull,
    UnknownError,
    NullPath,
    NullFolderName,
    InvalidPath,
    AttemptedSettingRootAsApplicationRoot,
    SameFolderNameAsOld,
    SameFolderNameAsDefault,
    SameParentFolderAsOld,
    TargetPathNetworkPath,
    TargetPathRemovableDrive,
    NoDiscSpace,
    FailedToCopyDirectory,
    FailedToClearDirectory,

    /// <summary>
    /// Success is an alias of Successfull. Both compare equal, and which name ToString returns is
    /// not fixed.
    /// </summary>
    Success = Successfull,
  }
}

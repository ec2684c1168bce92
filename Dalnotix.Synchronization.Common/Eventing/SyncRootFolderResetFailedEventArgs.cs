using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.OnSyncRootFolderResetFailed: the sync root folder kept
  /// </summary>
  public class SyncRootFolderResetFailedEventArgs : EventArgs
  {
    /// <summary>
    /// Only the old path is carried; there is no new folder to report.
    /// </summary>
    public SyncRootFolderResetFailedEventArgs(string lastSyncRootFolder)
    {
      LastSyncRootFolder = lastSyncRootFolder;
    }

    public string LastSyncRootFolder { get; private set; }
  }
}

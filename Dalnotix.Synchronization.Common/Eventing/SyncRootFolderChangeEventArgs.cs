/*
 * Carries the previous and the new sync root folder paths to EventManager.OnSyncRootFolderChanged
 * handlers; both are stored exactly as passed, and null or empty paths are not rejected.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.OnSyncRootFolderChanged
  /// </summary>
  public class SyncRootFolderChangeEventArgs : EventArgs
  {
    public SyncRootFolderChangeEventArgs(string lastSyncRootFolder, string newlySetSyncRootFolder)
    {
      LastSyncRootFolder = lastSyncRootFolder;
      NewlySetSyncRootFolder = newlySetSyncRootFolder;
    }

    public string LastSyncRootFolder { get; private set; }
    public string NewlySetSyncRootFolder { get; private set; }
  }
}

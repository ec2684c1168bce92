/*
 * Describes one finished upload for EventManager.FileUploadCompleted: container, folder and file
 * ids, the version and the local path. These ids are int, while the other event data here hold
 * container ids as long.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.FileUploadCompleted
  /// </summary>
  public class UploadCompletionEventArgs : EventArgs
  {
    public UploadCompletionEventArgs(int containerId, int folderId, int fileId, int version, string filePath)
    {
      ContainerId = containerId;
      FolderId = folderId;
      FileId = fileId;
      Version = version;
      FilePath = filePath;
    }

    public int ContainerId { get; private set; }
    public int FolderId { get; private set; }
    public int FileId { get; private set; }
    public int Version { get; private set; }
    public string FilePath { get; private set; }
  }
}

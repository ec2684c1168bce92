using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.InternalFileSystemActivity: a change the framework itself makes in the local file system, raised when it starts and when it ends
  /// </summary>
  public class InternalFileSystemActivityEventArgs : EventArgs
  {
    /// <summary>
    /// NewPath is null from the overloads that take no new path. ContainerId is 0 when the sync
    /// root itself moves.
    /// </summary>
    public InternalFileSystemActivityEventArgs(long containerId, string path, string newPath, FileSystemActivity activity, bool isStarting)
    {
      ContainerId = containerId;
      Path = path;
      NewPath = newPath;
      Activity = activity;
      IsStarting = isStarting;
    }

    public long ContainerId { get; private set; }
    public string Path { get; private set; }
    public string NewPath { get; private set; }
    public FileSystemActivity Activity { get; private set; }
    /// <summary>
    /// The same activity is raised twice, true at the start and false at the end.
    /// </summary>
    public bool IsStarting { get; private set; }
  }
}

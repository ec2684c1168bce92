/*
 * Gives EventManager.OnUploadJobFilePathChanged handlers an upload job's new and old file path;
 * the constructor takes the new path first, so mind the argument order.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.OnUploadJobFilePathChanged
  /// </summary>
  public class UploadJobFilePathChangedEventArgs : EventArgs
  {
    public UploadJobFilePathChangedEventArgs(string newFilePath, string oldFilePath)
    {
      NewFilePath = newFilePath;
      OldFilePath = oldFilePath;
    }

    public string NewFilePath { get; private set; }
    public string OldFilePath { get; private set; }
  }
}

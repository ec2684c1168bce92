using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// A folder with the same name already exists on the server.
  /// </summary>
  public class FolderAlreadyExistsInRemoteException : Exception
  {
    /// <summary>
    /// Carries only the message; no folder name or id is kept separately.
    /// </summary>
    public FolderAlreadyExistsInRemoteException(string message)
      : base(message)
    {
    }
  }
}

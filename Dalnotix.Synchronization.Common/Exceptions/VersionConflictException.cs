using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The server's version of the file is newer than the local one.
  /// </summary>
  public class VersionConflictException : Exception
  {
    /// <summary>
    /// Carries only the message; neither version number is kept.
    /// </summary>
    public VersionConflictException(string message)
      : base(message)
    {
    }
  }
}

using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// A file is in use by another process.
  /// </summary>
  public class FileInUseException : Exception
  {
    /// <summary>
    /// Carries only the message; no path or id is kept separately.
    /// </summary>
    public FileInUseException(string message)
      : base(message)
    {
    }
  }
}

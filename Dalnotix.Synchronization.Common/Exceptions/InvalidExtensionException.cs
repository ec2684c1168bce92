using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The file has an extension that is not synced.
  /// </summary>
  public class InvalidExtensionException : Exception
  {
    /// <summary>
    /// Carries only the message; the extension itself is not kept separately.
    /// </summary>
    public InvalidExtensionException(string message)
      : base(message)
    {
    }
  }
}

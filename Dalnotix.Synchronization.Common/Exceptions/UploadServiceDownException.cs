using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The upload service cannot be reached.
  /// </summary>
  public class UploadServiceDownException : Exception
  {
    /// <summary>
    /// Carries only the message; no service address or status is kept.
    /// </summary>
    public UploadServiceDownException(string message)
      : base(message)
    {
    }
  }
}

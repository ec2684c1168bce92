using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// A document supposed to be on the server is not found there.
  /// </summary>
  public class NotPresentinServerException : Exception
  {
    /// <summary>
    /// Carries only the message; no document id is kept separately.
    /// </summary>
    public NotPresentinServerException(string message)
      : base(message)
    {
    }
  }
}

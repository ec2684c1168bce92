using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// A conflict the user's conflict setting resolves by skipping the job.
  /// </summary>
  public class NotRecommendedConflictException : Exception
  {
    /// <summary>
    /// Carries only the message; the conflict setting is not kept.
    /// </summary>
    public NotRecommendedConflictException(string message)
      : base(message)
    {
    }
  }
}

using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The object of a job no longer exists.
  /// </summary>
  public class DoesNotExistException : Exception
  {
    /// <summary>
    /// Only the id is kept; whether it names a container, folder or document is not recorded.
    /// </summary>
    public DoesNotExistException(string message, int objectId)
      : base(message)
    {
      ObjectId = objectId;
    }

    /// <summary>
    /// id of the container, folder or document concerned
    /// </summary>
    public int ObjectId { get; private set; }
  }
}

using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The user has no permission for the operation on the object.
  /// </summary>
  public class PermissionDeniedException : Exception
  {
    /// <summary>
    /// The id is kept apart from the message so handlers can read it without parsing text.
    /// </summary>
    public PermissionDeniedException(string message, int objectId)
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

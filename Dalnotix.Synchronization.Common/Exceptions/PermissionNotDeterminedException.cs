using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The server could not tell whether the user may do the operation on the object.
  /// </summary>
  public class PermissionNotDeterminedException : Exception
  {
    /// <summary>
    /// The id is kept apart from the message so handlers can read it without parsing text.
    /// </summary>
    public PermissionNotDeterminedException(string message, int objectId)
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

using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The object of a job is not present where it is expected.
  /// </summary>
  public class ObjectNotPresentException : Exception
  {
    /// <summary>
    /// The id is kept apart from the message so handlers can read it without parsing text.
    /// </summary>
    public ObjectNotPresentException(string message, int objectId)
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

using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The item is already recorded in the local database.
  /// </summary>
  public class AlreadyPresentinLocalDBException : Exception
  {
    /// <summary>
    /// Carries only a message, with no id of the item already present.
    /// </summary>
    public AlreadyPresentinLocalDBException(string message)
      : base(message)
    {
    }
  }
}

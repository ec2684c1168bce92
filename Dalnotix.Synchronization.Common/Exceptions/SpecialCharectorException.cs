using System;

namespace Dalnotix.Synchronization.Common.Exceptions
{
  /// <summary>
  /// The server refused a name for its special characters.
  /// </summary>
  public class SpecialCharectorException : Exception
  {
    /// <summary>
    /// The message reads "operation: message", e.g. "Rename: bad name".
    /// </summary>
    public SpecialCharectorException(string operation, string message)
      : base(string.Format("{0}: {1}", operation, message))
    {
    }
  }
}

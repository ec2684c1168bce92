using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.FrameWorkInitProgressChanged (a negative percentage is a failure)
  /// </summary>
  public class FrameWorkInitProgressEventArgs : EventArgs
  {
    /// <summary>
    /// Percentage is stored unchecked, so values above 100 reach subscribers as given.
    /// </summary>
    public FrameWorkInitProgressEventArgs(int percentage, string message)
    {
      Percentage = percentage;
      Message = message;
    }

    public int Percentage { get; private set; }
    public string Message { get; private set; }
  }
}

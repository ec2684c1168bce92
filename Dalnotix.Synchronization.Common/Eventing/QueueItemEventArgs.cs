using System;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.JobAdded, JobUpdated and JobDeleted: the job and the change made to the queue (Create, Update or Delete)
  /// </summary>
  public class QueueItemEventArgs : EventArgs
  {
    /// <summary>
    /// ChangeType picks the event: Create goes to JobAdded, Delete to JobDeleted, anything else to
    /// JobUpdated.
    /// </summary>
    public QueueItemEventArgs(Job job, ChangeType changeType)
    {
      Job = job;
      ChangeType = changeType;
    }

    public Job Job { get; private set; }
    public ChangeType ChangeType { get; private set; }
  }
}

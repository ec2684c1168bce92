using System;

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Executes the pending jobs of one project/container, one after the other.
    /// </summary>
    internal interface IProjectJobExecutor : IDisposable
    {
        /// <summary>
        /// Raised once the executor has no more job to execute (or was aborted).
        /// </summary>
        event EventHandler OnProjectExecutionOver;

        /// <summary>
        /// This is the project/container whose jobs this executor runs.
        /// </summary>
        long ProjectId { get; }

        void Start();

        /// <summary>
        /// Asks the executor not to start any further job.
        /// </summary>
        void Abort();

        /// <summary>
        /// Blocks until the job in execution (if any) is over.
        /// </summary>
        void WaitForPendingWorkToComplete();
    }
}

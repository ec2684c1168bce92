namespace Dalnotix.Synchronization.Framework.Common
{
    /// <summary>
    /// A worker executes one job of the queue (see WorkerFactory).
    /// </summary>
    public interface IWorker
    {
        /// <summary>
        /// Whether the job is valid for this worker; a job that cannot be done is dismissed.
        /// </summary>
        bool CanDoWork();

        void DoPreWork();

        void DoWork();

        void DoPostWork();

        /// <summary>
        /// The job runs on a thread of its own.
        /// </summary>
        bool IsParallel { get; }

        /// <summary>
        /// Result of DoWork.
        /// </summary>
        bool Success { get; }
    }
}

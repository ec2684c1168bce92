using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Framework.Workers
{
    /// <summary>
    /// Common part of the workers: the job, its extra parameters (the upload tracker) and the job status.
    /// </summary>
    public abstract class BaseWorker
    {
        /// <summary>
        /// extraParameters stays untyped. NewRemoteFileWorker casts it to IUploadTracker.
        /// </summary>
        protected BaseWorker(Job job, object extraParameters)
        {
            CurrentJob = job;
            ExtraParameters = extraParameters;
        }

        protected Job CurrentJob { get; private set; }

        protected object ExtraParameters { get; private set; }

        public bool Success { get; protected set; }

        public bool IsParallel
        {
            // The job's IsAsync flag decides whether the worker may run in parallel.
            get { return CurrentJob.IsAsync; }
        }

        public virtual void DoPreWork()
        {
            Log.WriteLog(string.Format("Job {0}: {1} starts", CurrentJob.JobId, GetType().Name), Severity.Debug);
        }

        /// <summary>
        /// Marks the job as started; false when the job is no more in the queue.
        /// </summary>
        protected bool startJob()
        {
            // Zero updated rows means the job row was no longer there, so the work must be
            // skipped.
            return SyncFrameworkInitializer.DbHelper.JobRepository.UpdateJobStatus(CurrentJob.JobId, JobStatus.Started) > 0;
        }

        public virtual void DoPostWork()
        {
            if (Success)
            {
                // The in-memory job and its stored row move to PostWork only on success. A failed
                // job keeps its status.
                CurrentJob.Status = (long)JobStatus.PostWork;
                SyncFrameworkInitializer.DbHelper.JobRepository.UpdateJobStatus(CurrentJob.JobId, JobStatus.PostWork);
            }
            Log.WriteLog(string.Format("Job {0}: {1} ends, success: {2}", CurrentJob.JobId, GetType().Name, Success), Severity.Debug);
        }
    }
}

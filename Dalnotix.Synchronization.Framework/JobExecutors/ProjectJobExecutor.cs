using System;
using System.Linq;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Common;

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Executes the pending jobs of one project/container one after the other, in the order they were queued.
    /// </summary>
    internal sealed class ProjectJobExecutor : Disposable, IProjectJobExecutor
    {
        #region Consts definitions
        /// <summary>
        /// WaitForPendingWorkToComplete gives up after 60 s with only a warning, and the job may
        /// still be running.
        /// </summary>
        private const int m_maxWaitingTimeInMSForPendingWork = 60000;
        #endregion

        #region Private members
        private readonly IUploadTracker m_uploadTracker;
        private readonly long m_projectId;
        private readonly Job[] m_jobs;
        private readonly DuplicateDownloadJobNeutralizer m_duplicateDownloadJobNeutralizer;
        private readonly Action<long> m_funcToMakeContainerSynced;
        private volatile bool m_isAborted;
        private Task m_task;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Instantiates the executor for the given pending jobs of a project.
        /// </summary>
        /// <param name="uploadTracker">tracker of the upload requests, handed to the workers.</param>
        /// <param name="projectId">project/container whose jobs are executed.</param>
        /// <param name="jobs">pending jobs of the project.</param>
        internal ProjectJobExecutor(IUploadTracker uploadTracker, long projectId, Job[] jobs, DuplicateDownloadJobNeutralizer duplicateDownloadJobNeutralizer, Action<long> funcToMakeContainerSynced)
        {
            m_uploadTracker = uploadTracker;
            m_projectId = projectId;
            // A null job array counts as empty: run ends at once and still raises
            // OnProjectExecutionOver.
            m_jobs = jobs ?? new Job[0];
            m_duplicateDownloadJobNeutralizer = duplicateDownloadJobNeutralizer;
            m_funcToMakeContainerSynced = funcToMakeContainerSynced;
        }
        #endregion

        public event EventHandler OnProjectExecutionOver;

        public long ProjectId
        {
            get { return m_projectId; }
        }

        #region IProjectJobExecutor implementation
        public void Start()
        {
            // Returns at once, and the jobs run on a thread-pool task.
            m_task = Task.Run(() => run());
        }

        public void Abort()
        {
            // Abort is checked only between jobs, so a job already started finishes.
            m_isAborted = true;
        }

        public void WaitForPendingWorkToComplete()
        {
            var task = m_task;
            // Not from the executor's own thread (e.g. a job that pauses its own project)
            if (task == null || Task.CurrentId == task.Id)
                return;
            if (!task.Wait(m_maxWaitingTimeInMSForPendingWork))
            {
                System.Diagnostics.Trace.TraceWarning("ProjectJobExecutor [Container:{0}]: pending work not completed within {1} ms!", m_projectId, m_maxWaitingTimeInMSForPendingWork);
            }
        }
        #endregion

        #region Private methods
        private void run()
        {
            try
            {
                var jobRepository = SyncFrameworkInitializer.DbHelper.JobRepository;
                // Only the first jobs array returned by GetJobsById is checked, and only if it is
                // still Pending.
                foreach (var queuedJob in m_jobs.OrderBy(x => x.JobId))
                {
                    if (m_isAborted)
                        break;

                    // The job may have been deleted or taken up meanwhile.
                    var jobs = jobRepository.GetJobsById(queuedJob.JobId);
                    if (jobs == null || jobs[0].Status != (long)JobStatus.Pending)
                        continue;

                    var job = jobs[0];
                    // Marking the job Started before processing makes a later pass skip it at the
                    // Pending check above.
                    jobRepository.UpdateJobStatus(job.JobId, JobStatus.Started);
                    // This keeps the in-memory copy in step with the stored status for
                    // SingleJobExecutor.
                    job.Status = (long)JobStatus.Started;

                    var result = new SingleJobExecutor(job, m_duplicateDownloadJobNeutralizer, m_funcToMakeContainerSynced, m_uploadTracker).Process();
                    // A non-negative result leaves the status to whatever the worker set.
                    if (result.Value < 0)
                    {
                        // Not executed (e.g. network unavailable): JobQueueMonitor.RetryFailedJobs puts it back in the queue.
                        jobRepository.UpdateJobStatus(job.JobId, JobStatus.ErrorRetriable);
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception ends the whole run; the untouched jobs stay Pending.
                Log.WriteLog(exception, Severity.Error);
            }
            finally
            {
                // Raised once per run, whether it ended by completion, abort or exception. Copying
                // the handler guards against doCleanup clearing it between the check and the call.
                var handler = OnProjectExecutionOver;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Overrides
        protected override void doCleanup()
        {
            // This does not wait for the task; run stops after the current job, and clearing
            // subscribers means its end goes unreported.
            m_isAborted = true;
            OnProjectExecutionOver = null;
        }
        #endregion
    }
}

using System.Diagnostics;
using System.Linq;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.JobExecutors;

namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    /// Starts and stops the execution of the job queue (the workers) for the active user.
    /// </summary>
    public sealed class WorkerQueueManager
    {
        #region Consts definitions
        /// <summary>
        /// Maximum number of projects whose jobs are executed at a given instance.
        /// </summary>
        private const int m_projectConcurrency = 4;
        #endregion

        #region Private members
        /// <summary>
        /// Built on type initialization. The private constructor keeps it the only instance.
        /// </summary>
        private static readonly WorkerQueueManager instance = new WorkerQueueManager();
        private readonly object m_lock = new object();
        private DuplicateDownloadJobNeutralizer m_duplicateDownloadJobNeutralizer;
        private ProjectQueueManager m_queueManager;
        #endregion

        /// <summary>
        /// Implements singleton pattern
        /// </summary>
        private WorkerQueueManager()
        {
        }

        public static WorkerQueueManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets the queue manager executing the jobs; null until started.
        /// </summary>
        public IProjectQueueManager QueueManager
        {
            get { return m_queueManager; }
        }

        /// <summary>
        /// (Re)creates the queue manager for the current provider and starts the job execution.
        /// </summary>
        public void Start()
        {
            // Start and Stop take the same lock, so the queue manager is not replaced while
            // another thread stops it.
            lock (m_lock)
            {
                // A restart first stops and disposes the previous queue manager, so its jobs do
                // not run alongside the new one.
                if (m_queueManager != null)
                {
                    m_queueManager.Stop();
                    m_queueManager.Dispose();
                }

                // The neutralizer is recreated together with the queue manager, and both get
                // makeContainerSynced as their callback.
                m_duplicateDownloadJobNeutralizer = new DuplicateDownloadJobNeutralizer(makeContainerSynced);
                // Provider is read now. It is null when the framework is not started, and a later
                // provider change needs another Start.
                m_queueManager = new ProjectQueueManager(SyncFrameworkInitializer.Provider, m_duplicateDownloadJobNeutralizer, m_projectConcurrency, makeContainerSynced);
                m_queueManager.Start();
            }
        }

        /// <summary>
        /// Stops the job execution.
        /// </summary>
        public void Stop()
        {
            lock (m_lock)
            {
                if (m_queueManager != null)
                {
                    // Stop keeps the queue manager and the neutralizer. The next Start disposes
                    // the queue manager.
                    m_queueManager.Stop();
                }
            }
        }

        /// <summary>
        /// Completes the job of an upload (or download) that ended outside the job execution, see <see cref="DuplicateDownloadJobNeutralizer.CheckUpJobs"/>.
        /// </summary>
        public void CheckUpJobs(int itemId, int containerId, int parentId, ItemType itemType, ChangeType changeType, string pathInLocalFS, bool success = true, bool canRetry = true, string reason = null)
        {
            // Read once into a local, because Start can replace the field under its lock while
            // this method takes none.
            var neutralizer = m_duplicateDownloadJobNeutralizer;
            if (neutralizer == null)
            {
                Trace.TraceWarning("WorkerQueueManager not started yet, job for {0} not checked up!", pathInLocalFS);
                return;
            }
            neutralizer.CheckUpJobs(itemId, containerId, parentId, itemType, changeType, pathInLocalFS, success, canRetry, reason);
        }

        /// <summary>
        /// Sets the sync status of the container from its jobs: Paused, Syncing while jobs are queued, else Synced.
        /// </summary>
        private void makeContainerSynced(long containerId)
        {
            var dbHelper = SyncFrameworkInitializer.DbHelper;
            var container = dbHelper.ContainerRepository.GetById(containerId);
            if (container == null)
            {
                return;
            }

            // Pause wins over queued jobs, so a paused container stays Paused even with jobs left.
            var status = container.IsJobExecPaused == 1 ? ContainerSyncStatus.Paused
                : dbHelper.JobRepository.GetJobsByContainerId(containerId).Any() ? ContainerSyncStatus.Syncing : ContainerSyncStatus.Synced;
            // The database is written only when the status changes, but the event below is raised
            // on every call.
            if (container.SyncStatus != (long)status)
            {
                dbHelper.ContainerRepository.ChangeContainerStatus(containerId, (int)status);
            }
            // Progress is always reported as 100.
            EventManager.ContainerChanged(this, containerId, container.ContainerName, (int)status, 100);
        }
    }
}

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Runs the jobs of the job queue, project by project, and lets the job execution of a project be paused or resumed.
    /// </summary>
    public interface IProjectQueueManager
    {
        /// <summary>
        /// Starts picking projects with pending jobs for execution.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the execution of all projects.
        /// </summary>
        void Stop();

        /// <summary>
        /// Pauses the job execution of the given project/container.
        /// </summary>
        void Pause(long projectId);

        /// <summary>
        /// Resumes the job execution of the given project/container.
        /// </summary>
        void Resume(long projectId);

        /// <summary>
        /// True while the project's job execution is paused.
        /// </summary>
        bool IsProjectPaused(long projectId);

        /// <summary>
        /// False while a job that must not be interrupted (e.g. 'Folder Creation') is present for the project.
        /// </summary>
        bool CanProjectExecutionBePaused(long projectId);

        /// <summary>
        /// 0=Paused, 2=In-Progress, 3=Completed, -1 when no user is active.
        /// </summary>
        int GetProjectSyncStatus(long containerId);

        /// <summary>
        /// Updates the sync status of the project from its jobs in the queue.
        /// </summary>
        void RefreshProjectSyncState(long projectId);
    }
}

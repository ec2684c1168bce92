namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// State of the execution of a project queue manager; 'Completed' until it is started.
    /// </summary>
    public enum ProjectExecutionState
    {
        /// <summary>
        /// This is the first member, so a default value reads as Completed.
        /// </summary>
        Completed,
        Running,
        Paused,
        Cancelled,
        Faulted
    }
}

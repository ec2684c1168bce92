namespace Dalnotix.Synchronization.DAL.Common
{
    /// <summary>
    /// Sync status of a container as stored in the containers table.
    /// </summary>
    public enum SyncStatus
    {
        /// <summary>
        /// Stored as numbers, and repositories also use these values as literals in SQL, so they
        /// must not be renumbered.
        /// </summary>
        None = 0,
        LocalOnly = 1,
        InProgress = 2,
        Error = 3,
        AllSynced = 4,
        Deleted = 5
    }
}

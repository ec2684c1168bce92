namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// Storage contract for Synced records; the generic members come from
    /// IRepository&lt;Synced&gt;.
    /// </summary>
    public interface ISyncRepository : IRepository<Synced>
    {
        Synced DeletebyPath(string path);

        /// <summary>
        /// The new path comes before the old path.
        /// </summary>
        bool UpdateSyncRootForAll(string newPath, string oldPath);

        Synced DeleteByJobId(long jobId);
        /// <summary>
        /// The status is a raw int here, while UpdateStatus takes ShellSyncStatus.
        /// </summary>
        int Update(int syncstatus, string path);
        Synced GetByJobId(long jobId);

        /// <summary>
        /// Updates the status of the synced entry for the job.
        /// </summary>
        /// <param name="jobId">The id of the job whose status is to be updated</param>
        /// <param name="statusToSet">The status value which is to be updated</param>
        Synced UpdateStatus(long jobId, ShellSyncStatus statusToSet);
        bool IsSyncInProgressForPath(string absolutePath, bool searchForFile, ShellSyncStatus statusToMatch);
        int GetCountOfMatchingRecords(string absolutePath, ShellSyncStatus statusToMatch);
    }
}

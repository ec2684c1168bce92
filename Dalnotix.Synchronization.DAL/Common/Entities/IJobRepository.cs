namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using System.Collections.Generic;
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// Storage contract for Job records; the generic members come from IRepository&lt;Job&gt;.
    /// </summary>
    public interface IJobRepository : IRepository<Job>
    {
        int DeleteAll();
        /// <summary>
        /// Container and user ids are int here, while most other members take long container ids;
        /// the job ids come back as long.
        /// </summary>
        long[] FlushJobs(IEnumerable<int> containerIds, int userid);
        int DeleteJobsFromContainer(long containerid);
        IEnumerable<Job> GetJobsByContainerId(long containerid);
        /// <summary>
        /// Returns a sequence of jobs rather than a flag, so the caller decides from what comes
        /// back.
        /// </summary>
        IEnumerable<Job> ShouldSyncStopForContainerId(long containerid);
        Job GetNextJob();
        void RetryFailedJobs();
        int UpdateJobStatus(long queueitemid, JobStatus status);
        bool IsAllJobPending();
        /// <summary>
        /// Returns the Job itself rather than a bool.
        /// </summary>
        Job IsPathExisting(string path);
        /// <summary>
        /// The delegate takes a long and an int and returns an int; CreateJobsInBatch takes the
        /// same delegate type.
        /// </summary>
        int Create(Job job, System.Func<long, int, int> containerStatusChanger);
        /// <summary>
        /// Jobs are grouped as a list of lists.
        /// </summary>
        int CreateJobsInBatch(IList<List<Job>> jobs, System.Func<long, int, int> containerStatusChanger);
        /// <summary>
        /// params lets callers pass one id, several ids or an array.
        /// </summary>
        Job[] GetJobsById(params long[] jobIds);
        Job[] GetMatchingJobs(JobStatus statusToMatch);
        
        /// <summary>
        /// This method returns all the jobs associated with a container provided.
        /// </summary>
        /// <param name="containerId">The container Id for which associated jobs need to be returned</param>
        /// <param name="sd">The sync direction</param>
        /// <param name="ct">The change type</param>
        /// <param name="rootFolderId">The Id of the root folder for a container</param>
        /// <returns>An Array with jobs associated with a container</returns>
        Job[] GetMatchingJobs(long containerId, SyncDirection sd, ChangeType ct, long rootFolderId);

        /// <summary>
        /// This method returns all the jobs associated with a container provided for a given Parent and ItemId
        /// </summary>
        Job[] GetMatchingJobs(long containerId, SyncDirection sd, List<ChangeType> ct, long ParentId, ItemType itemType, long ItemId);

        /// <summary>
        /// The ids are params, so they must come last; the status comes first here, unlike the
        /// other UpdateJobStatus overload.
        /// </summary>
        int UpdateJobStatus(JobStatus status, params long[] jobIds);
        IEnumerable<long> GetWorkableContainerIds();
        IEnumerable<long> GetWorkableContainerIds(long[] allContainerIdsArg);
        bool JobExistByDocumentID(int documentid, int userid);

        /// <summary>
        /// Model is <container id, List of ready/pending/running Jobs Ids> for the N oldest jobs and associated containers
        /// </summary>
        /// <param name="maxNoOfProjectsToRetrieve">No. of jobs to return</param>
        /// <param name="containersToIgnore">The containers we must skip when assigning the new job.</param>
        Dictionary<long, Job[]> GetTopNContainersWithJobsForExecution(int maxNoOfProjectsToRetrieve, long[] containersToIgnore);

        /// <synopsis>Method to check whether folder creation job is to be performed on a container or not.</synopsis>
        /// <return>true or false</return>

        bool IsFolderCreationJobExist(long containerId);
        bool IsFolderCreationJobExist();
        bool CanContainerbePaused(long containerId);
        /// <summary>
        /// Jobs whose ids appear in jobIdsToExclude are left in place.
        /// </summary>
        int DeleteJobsForContainerExcept(long containerId, long[] jobIdsToExclude);
        void DeleteJobsRelatedToFolderID(IEnumerable<int> folderids);
    }
}

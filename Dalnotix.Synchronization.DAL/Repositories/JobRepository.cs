/*
 * Keeps the jobqueue table and an in-memory cache of Job objects, keyed by container id, in step.
 * Each write runs its SQL first and changes the cache only when the statement reports affected
 * rows, while other reads are answered from the cache alone. A ReaderWriterLockSlim, wrapped in
 * disposable read and write scopes, guards the cache, and most writes hold the write lock across
 * both the SQL and the cache change. After a successful change, JobStatusChanged events are raised
 * through EventManager for the affected jobs, some after the lock is released and others inside
 * it. Creation checks the cache for a similar job first and, on success, may ask a caller-supplied
 * delegate to set the container's status to 2, while the scheduling helpers rank containers by the
 * lowest JobId among their pending jobs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    /// <summary>
    /// Most public members begin with enforceUsageOfCache, so an instance built with a null cache
    /// can only load initial rows through GetDefaultDataForCache.
    /// </summary>
    internal sealed class JobRepository: IJobRepository
    {
        #region Private Members
        /// <summary>
        /// Non-recursive by default, so a thread holding one of its locks must not enter another
        /// through enforceReadLock or enforceWriteLock; this is why duplicate checks and
        /// top-container lookups run before the caller takes its own lock.
        /// </summary>
        private readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim();
        /// <summary>
        /// Jobs grouped under their ContainerId as root key; it is supplied by the caller and may
        /// be null, in which case enforceUsageOfCache throws.
        /// </summary>
        private readonly ConcurrentMappedCollection<long, Job>  _cache = null;
        /// <summary>
        /// Runs the SQL text; a row count above zero is taken as success before the cache is
        /// touched.
        /// </summary>
        private readonly DBbase _jobdbContext = null;
        #endregion

        /// <summary>
        /// Looks up a container by id after job creation; a null result skips the container status
        /// change.
        /// </summary>
        private System.Func<long, Container> _containerFinder = null;

        #region ctors
        /// <summary>
        /// Stores the collaborators as given; none is checked for null here.
        /// </summary>
        internal JobRepository(ConcurrentMappedCollection<long, Job> cache, Func<long, Container> containerFinder, DBbase jobdbContext)
        {
            _cache = cache;
            _containerFinder = containerFinder;
            _jobdbContext = jobdbContext;
        }
        #endregion

        /// <summary>
        /// Reads every row straight from the table without touching the cache or its lock, which is
        /// why it works even when the cache is null.
        /// </summary>
        public Job[] GetDefaultDataForCache()
        {
            var jobs = _jobdbContext.GetData<Job>("SELECT * FROM jobqueue ORDER BY ContainerId, JobId");
            // Returns null rather than an empty array when no rows come back.
            if (jobs != null && jobs.Count() > 0)
            return jobs.ToArray();
            return null;
        }

        public int DeleteAll()
        {
            enforceUsageOfCache();
            int affectedRows = 0;
            var sqlQuery = string.Format("delete from JobQueue");
            using (enforceWriteLock)
            {
                // delete all records from DB table
                affectedRows = _jobdbContext.ExecuteNonQuery(sqlQuery, CommandType.Text);
                // When the table was already empty the count is zero and the cache keeps whatever
                // it held.
                if (affectedRows > 0)
                {
                    // delete all cached data since table has been entirely deleted as a whole
                    _cache.Clear();
                }
            }
            return affectedRows;
        }

        public Job GetById(long id)
        {
            enforceUsageOfCache();
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the cached jobs of one container, or a new empty list when there are none, never
        /// null.
        /// </summary>
        public IEnumerable<Job> GetJobsByContainerId(long containerid)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var jobs = _cache.GetDataElements(containerid);
                if (jobs != null && jobs.Length > 0)
                    return jobs;
            }
            return new List<Job>();
        }

        /// <summary>
        /// Scans every cached job and keeps those whose JobId appears in jobIds; unknown ids are
        /// ignored, and null is returned when none match.
        /// </summary>
        public Job[] GetJobsById(params long[] jobIds)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                // Membership test run once per cached job, so its cost grows with both the cache
                // size and the number of ids.
                Predicate<long> isPresentInArray = x => Array.Exists(jobIds, y => y == x);

                var jobs = _cache.GetDataElements(x => isPresentInArray(x.JobId));
                return (jobs != null && jobs.Length > 0) ? jobs : null;
            }
        }

        /// <summary>
        /// Compares as ints because Status is stored as a number; returns null when no cached job
        /// has that status.
        /// </summary>
        public Job[] GetMatchingJobs(JobStatus statusToMatch)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var jobs = _cache.GetDataElements(x => (int)statusToMatch == (int)x.Status);
                return (jobs != null && jobs.Length > 0) ? jobs : null;
            }
        }

        /// <summary>
        /// Searches only the given container, requiring direction, change type and root folder to
        /// match together; null when nothing does.
        /// </summary>
        public Job[] GetMatchingJobs(long containerId, SyncDirection sd, ChangeType ct, long rootFolderId)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var jobs = _cache.GetDataElements(containerId,
                                                    x =>
                                                    ((int)sd == (int)x.ChangeDirection &&
                                                        (int)ct == (int)x.ChangeType &&
                                                        rootFolderId  == x.RootFolderId));
                return (jobs != null && jobs.Length > 0) ? jobs : null;
            }
        }

        /// <summary>
        /// Like the overload above, but accepts any change type listed in ct and matches on parent
        /// id, item type and item id instead of root folder. Example: ct holding Insert and Update
        /// matches a job of either type whose other fields agree.
        /// </summary>
        public Job[] GetMatchingJobs(
                                                            long containerId,
                                                            SyncDirection sd,
                                                            List<ChangeType> ct,
                                                            long ParentId,
                                                            ItemType itemType, long ItemId)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var jobs = _cache.GetDataElements(containerId,
                                                    x =>
                                                    (
                                                        (int)sd == (int)x.ChangeDirection &&
                                                        ct.Contains((ChangeType)(int)x.ChangeType) &&
                                                        ParentId == x.ParentId &&
                                                        (int)itemType == x.ItemType &&
                                                        ItemId == x.ItemId));
                return (jobs != null && jobs.Length > 0) ? jobs : null;
            }
        }

        /// <summary>
        /// Returns the container's pending jobs with change direction 2, or an empty list when
        /// there are none, never null.
        /// </summary>
        public IEnumerable<Job> ShouldSyncStopForContainerId(long containerid)
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var jobs = _cache.GetDataElements(containerid, x => x.Status == (long)JobStatus.Pending &&
                    x.ChangeDirection == 2);
                if (jobs != null && jobs.Length > 0)
                    return jobs;
            }
            return new List<Job>();
        }

        public int Create(Job job)
        {
            throw new NotSupportedException("JobRepository.Create");
        }

        /// <summary>
        /// Rejects a job that already has a match in the cache with a return of 0 and no SQL.
        /// Otherwise it inserts the job, copies the new row id into job.JobId and adds the same
        /// object to the cache under its container, all under the write lock.
        /// </summary>
        public int Create(Job job, Func<long, int, int> containerStatusChanger)
        {
            enforceUsageOfCache();
            // Runs before the write lock is taken because the check takes the read lock itself,
            // which the lock does not allow while writing.
            if (!isJobValidForCreation(job))
                return 0;

            int resultCode = -1;
            string query;
            long jobIdOfInsertedJob;
            using (enforceWriteLock)
            {
                // Values are formatted straight into the statement: text columns are wrapped in
                // single quotes, ActionDetails goes through ReplaceSingleQuote, CreateDate through
                // ToSqlLiteDateTimeString, and cancelled is always written as '0'.
                query = string.Format("INSERT INTO jobqueue(containerId,containertype,RootFolderId,ParentId,ItemType,ChangeType,Status,ChangeDirection,cancelled,userid,isasync,actiondetails,itemid,createdate,retrycount) VALUES({0},{1},{2},{3},{4},{5},{6},{7},'0','{8}','{9}','{10}',{11},'{12}',{13})",
                                                    job.ContainerId, job.ContainerType, job.RootFolderId, job.ParentId, job.ItemType, job.ChangeType, job.Status, job.ChangeDirection, job.UserId, job.IsAsync ? "1" : "0",
                                                    job.ActionDetails.ReplaceSingleQuote(), job.ItemId, job.CreateDate.ToSqlLiteDateTimeString(), job.RetryCount);

                // The out value is the id of the inserted row; it is used only when the result is
                // above zero.
                resultCode = _jobdbContext.ExecuteNonQuery(query, out jobIdOfInsertedJob, CommandType.Text);
                if (resultCode > 0)
                {
                    // Set the JobId/PK of inserted record as the Id of the current Job dto
                    job.JobId = jobIdOfInsertedJob;

                    // Add to cache
                    _cache.Add(job.ContainerId, job);
                }
            }
            // The event and the container lookup run after the lock is released, so handlers see
            // the job already cached and with its JobId set.
            if (resultCode > 0)
            {
                EventManager.JobStatusChanged(this, job, ChangeType.Insert);
                var c = _containerFinder(job.ContainerId);
                // Only a found container whose SyncStatus is not 2 and whose IsJobExecPaused is
                // not 1 gets containerStatusChanger(id, 2); the delegate's return value is
                // discarded.
                if (c != null &&
                    c.SyncStatus != 2 &&
                    c.IsJobExecPaused != 1)                
                {
                    containerStatusChanger(job.ContainerId, 2);
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Builds one multi-row INSERT per inner list, leaving out jobs that match a cached job,
        /// and runs all statements in one ExecuteMultipleNonQuery call under the write lock. The
        /// check looks only at the cache, so two equal jobs within the same call both pass, since
        /// neither is cached until after the insert.
        /// </summary>
        public int CreateJobsInBatch(IList<List<Job>> jobs, Func<long,int,int> containerStatusChanger)
        {
            enforceUsageOfCache();
            int resultCode = -1;

            IList<Job> jobsCreated = new List<Job>();

            IList<string> queryPerContainer = new List<string>();
            foreach (List<Job> jobbatch in jobs)
            {
                // To skip those records which exist in cache
                StringBuilder queryForJobsInBatch = new StringBuilder("INSERT INTO jobqueue(containerId,containertype,RootFolderId,ParentId,ItemType,ChangeType,Status,ChangeDirection,cancelled,userid,isasync,actiondetails,itemid,createdate,retrycount) VALUES");
                // Tracks whether the first VALUES tuple has been written, so later tuples get a
                // leading comma and a list whose jobs were all rejected adds no statement.
                bool hasValues = false;
                foreach (Job job in jobbatch)
                {
                    if (isJobValidForCreation(job))
                    {
                        // Collected in insert order across all lists; this order later decides
                        // which JobId each job receives.
                        jobsCreated.Add(job);
                        if (!hasValues)
                        {
                            queryForJobsInBatch.Append(string.Format("({0},{1},{2},{3},{4},{5},{6},{7},'0','{8}','{9}','{10}',{11},'{12}',{13})",
                                               job.ContainerId, job.ContainerType, job.RootFolderId, job.ParentId, job.ItemType, job.ChangeType, job.Status,
                                               job.ChangeDirection, job.UserId, job.IsAsync ? "1" : "0", job.ActionDetails.ReplaceSingleQuote(), job.ItemId, job.CreateDate.ToSqlLiteDateTimeString(), job.RetryCount));
                            hasValues = true;
                        }
                        else
                        {
                            queryForJobsInBatch.Append(string.Format(",({0},{1},{2},{3},{4},{5},{6},{7},'0','{8}','{9}','{10}',{11},'{12}',{13})",
                                                job.ContainerId, job.ContainerType, job.RootFolderId, job.ParentId, job.ItemType, job.ChangeType, job.Status,
                                                job.ChangeDirection, job.UserId, job.IsAsync ? "1" : "0", job.ActionDetails.ReplaceSingleQuote(), job.ItemId, job.CreateDate.ToSqlLiteDateTimeString(), job.RetryCount));

                        }
                    }
                }
                if (hasValues)
                {
                    string jobQuery = queryForJobsInBatch.ToString();
                    queryPerContainer.Add(jobQuery);
                }
        }

            long lastJobIdAfterInsertingVoluminousBatch;

            using (enforceWriteLock)
            {
            resultCode = _jobdbContext.ExecuteMultipleNonQuery(queryPerContainer, out lastJobIdAfterInsertingVoluminousBatch, CommandType.Text);
            if (resultCode > 0)
            {
                var numberOfjobsInserted = jobsCreated.Count;
                // JobIds are derived, not read back: they are taken to be consecutive and to end
                // at the id reported for the last insert. Example: 3 jobs and a last id of 57 give
                // 55, 56 and 57, in jobsCreated order.
                long jobId = lastJobIdAfterInsertingVoluminousBatch - numberOfjobsInserted + 1;
                foreach (Job job in jobsCreated)
                {
                    job.JobId = jobId;
                    // Add to cache
                    _cache.Add(job.ContainerId, job);
                    jobId += (long)1;
                }
            }
            }
            // Events go out per job after the lock is released, then each distinct container is
            // checked once with the same rule as in Create.
            if (resultCode > 0)
            {
                foreach (Job jbwest in jobsCreated)
                {
                EventManager.JobStatusChanged(this, jbwest, ChangeType.Insert);
            }
                foreach (var createdContainerId in jobsCreated.Select(x => x.ContainerId).Distinct())
                {
                var c = _containerFinder(createdContainerId);
                if (c != null &&
                    c.SyncStatus != 2 &&
                    c.IsJobExecPaused != 1)
                {
                    containerStatusChanger(createdContainerId, 2);
                }
                }
            }
            return resultCode;


        }

        public int Update(Job item)
        {
            enforceUsageOfCache();
            throw new NotSupportedException();
        }

        /// <summary>
        /// The cached job is read before the delete so it can still be passed to the Remove event
        /// after it has left the cache. The event is raised only when the row was deleted and a
        /// cached copy was found, and only for the first match.
        /// </summary>
        public int Delete(long id)
        {
            enforceUsageOfCache();
            Job[] jobs = null;
            int resultCode = -1;
            using (enforceWriteLock)
            {
                jobs = _cache.GetDataElements(x => x.JobId == id);

                resultCode = _jobdbContext.ExecuteNonQuery(string.Format("delete from jobqueue where jobid={0}", id), CommandType.Text);
                if(resultCode>0)
                {
                    _cache.Remove(x => x.JobId == id, false);
                }
            }
            if (resultCode > 0)
            {
                if (jobs != null && jobs.Length > 0)
                {
                    EventManager.JobStatusChanged(this, jobs[0], ChangeType.Remove);
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Picks the container whose first pending job has the lowest JobId, then returns that
        /// container's first pending job, or null when no container has one. The container lookup
        /// takes and releases the read lock before this method takes it again.
        /// </summary>
        public Job GetNextJob()
        {
            enforceUsageOfCache();
            long[] containerIds = getTopNContainerIdsWithOldestPendingJobs(1, null);
            if (containerIds == null || containerIds.Length <= 0)
                return null;
            using (enforceReadLock)
            {
                var topcontainerid = containerIds[0];
                bool match;
                var jobwest = _cache.GetFirstMatchingDataElement(topcontainerid, x => x.Status == (long)JobStatus.Pending, out match);

                // match is false when the container has no pending job left, which can happen if
                // the cache changed between the two lock scopes.
                return !match ? null : jobwest;
            }
        }

        /// <summary>
        /// Picks up to maxNoOfProjectsToRetrieve containers not in containersToIgnore, ranked by
        /// their lowest pending JobId, and returns all of their pending jobs keyed by container id;
        /// null when none qualify.
        /// </summary>
        public Dictionary<long, Job[]> GetTopNContainersWithJobsForExecution(int maxNoOfProjectsToRetrieve, long[] containersToIgnore)
        {
            // Get container-ids of top 'n' containers with oldest job with status 'pending'
            enforceUsageOfCache();
            long[] containerIds = getTopNContainerIdsWithOldestPendingJobs(maxNoOfProjectsToRetrieve, containersToIgnore);

            if (containerIds == null || containerIds.Length <= 0)
                return null;

            // For every container in the collection given, retrieve all jobs 
            // with 'pending' status
            var jobsInContainers = new Dictionary<long, Job[]>(containerIds.Length);

            foreach (var containerId in containerIds)
            {
                var oldestPendingJobs = _cache.GetDataElements(containerId, x => x.Status == (long)JobStatus.Pending);

                // containerId exists in collection 'containerIds' retrieved from cache which cannot be NULL.
                // So oldestPendingJobs cannot be NULL too (only count may be zero).
                // So, need not check for oldestPendingJobs to be NULL
                if (containerIds != null && containerIds.Length > 0)
                {
                    jobsInContainers.Add(containerId, oldestPendingJobs);
                }
            }

            // Return the collection of container-ids with all 'pending' jobs
            return jobsInContainers.Count > 0 ? jobsInContainers : null;
        }

        /// <summary>
        /// Wraps the single id into the params overload.
        /// </summary>
        public int UpdateJobStatus(long jobid, JobStatus status)
        {
            return UpdateJobStatus(status, new long[] { jobid });
        }

        /// <summary>
        /// Returns the database row count when no cached job matched, and 1 when at least one did,
        /// whatever the row count was. Example: 3 rows updated and found in the cache give 1.
        /// </summary>
        public int UpdateJobStatus(JobStatus status, params long[] jobIds)
        {
            enforceUsageOfCache();
            int resultCode = _jobdbContext.ExecuteNonQuery(string.Format("UPDATE JobQueue SET Status={0} WHERE JobId IN({1})",
                (int)status, string.Join(",", jobIds)), CommandType.Text);

            if (resultCode > 0)
            {
                Predicate<Job> filterPredicate = x => jobIds.Contains(x.JobId);
                var matchFound = _cache.Update(filterPredicate,
                                                    x => x.Status = (long)status,
                                                    false);
            if(matchFound)
                {
                    // Events are raised only for Pending, reported as Insert, and for ErrorFinal,
                    // reported as Update; other statuses change the cache without events.
                    if (status == JobStatus.Pending || status == JobStatus.ErrorFinal)
                    {
                        var changeTypeToNotify = status == JobStatus.Pending
                                                    ? ChangeType.Insert
                                                    : ChangeType.Update;
                        Predicate<long> isPresentInArray = x => Array.Exists(jobIds, y => y == x);
                        // Re-read after the update so each event carries the job with its new
                        // status.
                        var successfulJobs = _cache.GetDataElements(x => isPresentInArray(x.JobId));

                        Array.ForEach(successfulJobs, x => EventManager.JobStatusChanged(this, x, changeTypeToNotify));
                    }
                }
                if (!matchFound)
                    return resultCode;
                return 1;
            }

            return resultCode;
        }
        
        /// <summary>
        /// Returns the first cached job whose ActionDetails equals actionDetail ignoring case, or
        /// null.
        /// </summary>
        public Job IsPathExisting(string actionDetail)
        {
            enforceUsageOfCache();
            var item = _cache.GetDataElements(x => string.Compare(x.ActionDetails, actionDetail, true ) == 0);
            if (item != null && item.Length > 0)
                return item[0];
            return null;
        }
        
        /// <summary>
        /// The SQL rewrites status 1 to 2, and on success the cache sets every ErrorRetriable job
        /// to Pending and an Update event is raised for each of those jobs.
        /// </summary>
        public void RetryFailedJobs()
        {
            enforceUsageOfCache();

            using (enforceWriteLock)
            {
                int resultCode = _jobdbContext.ExecuteNonQuery(string.Format("update jobqueue set status=2 where status=1"), CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> predicate = item => item.Status == (long)JobStatus.ErrorRetriable;
                    Func<Predicate<Job>, bool> cacheUpdater = m => _cache.Update(m, x => x.Status = (long)JobStatus.Pending, false);
                    // -1 makes the helper search all containers rather than one.
                    updateJobsAndRaiseStatusChangeEvent(-1, predicate, cacheUpdater, ChangeType.Update);
                }
            }
        }

        /// <summary>
        /// Deletes every job of the container; the cache updater ignores its predicate and drops
        /// the whole container key, while the predicate is still used beforehand to collect the
        /// jobs for the Remove events.
        /// </summary>
        public int DeleteJobsFromContainer(long containerid)
        {
            enforceUsageOfCache();
            int resultCode = -1;

            using (enforceWriteLock)
            {
                resultCode = _jobdbContext.ExecuteNonQuery(string.Format("delete from jobqueue where containerid={0}", containerid),
                                                    CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> predicate = x => x.ContainerId == containerid;
                    Func<Predicate<Job>, bool> cacheUpdater = x => _cache.Remove(containerid);

                    updateJobsAndRaiseStatusChangeEvent(containerid, predicate, cacheUpdater, ChangeType.Remove);
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Refuses a null or empty exclusion list with -1 and a trace error before any database or
        /// cache access, so this method never deletes a whole container. Otherwise it deletes the
        /// container's other jobs and removes the same set from that container in the cache.
        /// </summary>
        public int DeleteJobsForContainerExcept(long containerId, long[] jobIdsToExclude)
        {
            if (jobIdsToExclude == null || jobIdsToExclude.Length <= 0)
            {
                System.Diagnostics.Trace.TraceError("No Job IDs provided to exclude from deletion of jobs from JobQueue for container:{0}!", containerId);
                return -1;
            }

            enforceUsageOfCache();
            int resultCode = -1;
            using (enforceWriteLock)
            {
                var jobIds = string.Join(",", jobIdsToExclude);
                resultCode = _jobdbContext.ExecuteNonQuery(string.Format("DELETE FROM JobQueue WHERE ContainerId={0} AND JobId NOT IN ({1})", containerId, jobIds),
                                                    CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> predicate = x => !jobIdsToExclude.Contains(x.JobId);
                    // Scoped to containerId, so the exclusion predicate only touches that
                    // container's cached jobs.
                    Func<Predicate<Job>, bool> cacheUpdater = x => _cache.Remove(containerId, x, false);

                    updateJobsAndRaiseStatusChangeEvent(containerId, predicate, cacheUpdater, ChangeType.Remove);
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Sets status 2 in the table for the user's jobs, limited to containerIds when any are
        /// given, and sets the matching cached jobs to Pending. ChangeType.None makes the helper
        /// update the cache without raising events.
        /// </summary>
        public long[] FlushJobs(IEnumerable<int> containerIds, int userid)
        {
            string query;
            enforceUsageOfCache();
            if (containerIds == null || containerIds.Count() <= 0)
            {
                query = string.Format("UPDATE jobqueue SET status=2 WHERE userid={0}", userid);
            }
            else
            {
                query = string.Format("UPDATE jobqueue SET status=2 WHERE containerid IN ({0}) AND userid={1}", string.Join(",", containerIds.ToArray()), userid);
            }

            using (enforceWriteLock)
            {
                int resultCode = _jobdbContext.ExecuteNonQuery(query,
                                                    CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> predicate = null;
                    Func<Predicate<Job>, bool> cacheUpdater = null; 

                    if (containerIds == null || containerIds.Count() <= 0)
                    {
                        predicate = x => x.UserId == userid;
                        
                        cacheUpdater = x => _cache.Update(x, y => y.Status = (int)JobStatus.Pending ,  false);
                    }
                    else
                    {
                        // Container ids arrive as ints here, so each cached ContainerId is cast to
                        // int before the lookup.
                        predicate = x => x.UserId == userid && containerIds.Contains((int)x.ContainerId);
                        cacheUpdater = x => _cache.Update(x, y => y.Status = (int)JobStatus.Pending, false);
                    }
                    long[] results = updateJobsAndRaiseStatusChangeEvent(-1, predicate, cacheUpdater, ChangeType.None);

                    return results;
                }
            }

            return null;
        }

        /// <summary>
        /// False for an empty cache; true only when there is at least one cached job and none has a
        /// status other than Pending.
        /// </summary>
        public bool IsAllJobPending()
        {
            enforceUsageOfCache();
            if (_cache.IsEmpty)
                return false;
            var allJobs = _cache.GetAllDataElements();

            var notPendingItems = _cache.GetDataElements(item => item.Status != (long)JobStatus.Pending);
            var all = (allJobs != null && allJobs.Length > 0) && (notPendingItems == null || notPendingItems.Length <= 0);
            return all;
        }

        /// <summary>
        /// Runs two deletes under one write lock: folder jobs whose ItemId is in folderids, then
        /// file jobs whose ParentId is in folderids. Each cache removal and its Remove events
        /// follow only when that statement reported rows. Example: folderids of 5 removes the
        /// folder job with ItemId 5 and file jobs with ParentId 5, but not folder jobs whose parent
        /// is 5.
        /// </summary>
        public void DeleteJobsRelatedToFolderID(IEnumerable<int> folderids)
        {
            enforceUsageOfCache();

            string query = string.Format("DELETE FROM jobqueue WHERE ItemType={0} AND ItemID IN ({1})",
                (int)ItemType.Folder, string.Join(",", folderids.Select(n => n.ToString()).ToArray()));

            using (enforceWriteLock)
            {
                int resultCode = _jobdbContext.ExecuteNonQuery(query,
                                                    CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> predicate = item => item.ItemType == (long)ItemType.Folder && folderids.Contains((int)item.ItemId);
                    // Removes matching jobs from all containers.
                    Func<Predicate<Job>, bool> cacheUpdater = x => _cache.Remove(x, false);
                    updateJobsAndRaiseStatusChangeEvent(-1, predicate, cacheUpdater, ChangeType.Remove);
                }

                query = string.Format("DELETE FROM jobqueue WHERE ItemType={0} AND ParentID IN ({1})",
                    (int)ItemType.File, string.Join(",", folderids.Select(n => n.ToString()).ToArray()));

                resultCode = _jobdbContext.ExecuteNonQuery(query,
                                                    CommandType.Text);
                if (resultCode > 0)
                {
                    Predicate<Job> filterPredicate = x => (x.ItemType == (long)ItemType.File && folderids.Contains((int)x.ParentId));
                    Func<Predicate<Job>, bool> cacheUpdater = x => _cache.Remove(x, false);
                    updateJobsAndRaiseStatusChangeEvent(-1, filterPredicate, cacheUpdater, ChangeType.Remove);
                }
            }
        }

        /// <summary>
        /// Returns the distinct container ids of all cached jobs, minus any container holding at
        /// least one job with change direction 2. Example: jobs in containers 4, 7 and 9, with a
        /// direction-2 job in 7, give 4 and 9. Returns null when the cache is empty or every
        /// container is excluded.
        /// </summary>
        public IEnumerable<long> GetWorkableContainerIds()
        {
            Job[] changeDir2Items = null;
            HashSet<long> uniqueContainerIds = new HashSet<long>();
            using (enforceReadLock)
            {
                var allJobs = _cache.GetAllDataElements();
                if (allJobs == null || allJobs.Length <= 0)
                    return null;

                Array.ForEach(allJobs, x => uniqueContainerIds.Add(x.ContainerId));

                changeDir2Items = _cache.GetDataElements(x => x.ChangeDirection == 2);
                if (changeDir2Items == null || changeDir2Items.Length <= 0)
                {
                    return uniqueContainerIds.ToArray();
                }
            }

            // Now check whether any container-id has any job with change direction 2
            // If 1 or more jobs with change direction 2 is present, exclude it from
            // the collection to be passed to DocSystem for file system event synconization

            HashSet<long> containerIdsWithChangeDir2 = new HashSet<long>();
            Array.ForEach(changeDir2Items, x => containerIdsWithChangeDir2.Add(x.ContainerId));

            var uniqueContainerIdsWithNoJobsWithChangeDir2 = uniqueContainerIds.Except(containerIdsWithChangeDir2);

            return (uniqueContainerIdsWithNoJobsWithChangeDir2 != null &&
                    uniqueContainerIdsWithNoJobsWithChangeDir2.Count() > 0)
                    ? uniqueContainerIdsWithNoJobsWithChangeDir2.ToList()
                    : null;
        }

        /// <summary>
        /// Like the overload above, but also draws on allContainerIdsArg. With an empty cache the
        /// argument is returned as is, possibly null; with no direction-2 jobs the cache's
        /// container keys are unioned with the argument.
        /// </summary>
        public IEnumerable<long> GetWorkableContainerIds(long[] allContainerIdsArg)
        {
            Job[] changeDir2Items = null;
            HashSet<long> cacheRootKeyConatinerIdsUniqueValues = null;
            using (enforceReadLock)
            {
                var allJobs = _cache.GetAllDataElements();
                //return only args as job queue is empty
                if (allJobs == null || allJobs.Length <= 0)
                    return allContainerIdsArg;
                // Root keys are the container ids that have cached entries.
                cacheRootKeyConatinerIdsUniqueValues = new HashSet<long>(_cache.RootKeys);                

                changeDir2Items = _cache.GetDataElements(x => x.ChangeDirection == 2);
            }

            if (changeDir2Items == null || changeDir2Items.Length <= 0)
            {
                if (allContainerIdsArg == null) // if all passed arg array and cahche rootkey handles are null
                return cacheRootKeyConatinerIdsUniqueValues.ToArray();
                return cacheRootKeyConatinerIdsUniqueValues.Union(allContainerIdsArg).ToArray(); // combine the collection
                
            }

            // Now check whether any container-id has any job with change direction 2
            // If 1 or more jobs with change direction 2 is present, exclude it from
            // the collection to be passed to DocSystem for file system event synconization

            var containerIdsWithChangeDir2 = new HashSet<long>();
            Array.ForEach(changeDir2Items, x => containerIdsWithChangeDir2.Add(x.ContainerId));

            var uniqueContainerIdsToSearch = new HashSet<long>();
            if (allContainerIdsArg != null && allContainerIdsArg.Count() > 0)
            {
                var allcontainerIds = new HashSet<long>(allContainerIdsArg);
                // Only argument ids that have no cached jobs are kept, so a cached container with
                // a direction-2 job stays excluded even if the argument lists it.
                uniqueContainerIdsToSearch = new HashSet<long>(allcontainerIds.Except(cacheRootKeyConatinerIdsUniqueValues));                
            }

            var uniqueContainerIdsWithNoJobsWithChangeDir2 = cacheRootKeyConatinerIdsUniqueValues.Except(containerIdsWithChangeDir2);
            if (uniqueContainerIdsWithNoJobsWithChangeDir2 == null || uniqueContainerIdsWithNoJobsWithChangeDir2.Count() <= 0)
            {
                if (uniqueContainerIdsToSearch != null && uniqueContainerIdsToSearch.Count() > 0)
                {
                    return uniqueContainerIdsToSearch.ToArray();
                }

                return null;
            }
            else
            {
                if (uniqueContainerIdsToSearch == null || uniqueContainerIdsToSearch.Count() <= 0)
                {
                    return uniqueContainerIdsWithNoJobsWithChangeDir2.ToArray();
                }

                // Example: cache keys 4 and 7, a direction-2 job in 7, and an argument of 7 and 8
                // give 8 from the argument plus 4 from the cache.
                var combinedReturnList = uniqueContainerIdsToSearch.Union(uniqueContainerIdsWithNoJobsWithChangeDir2);
                return combinedReturnList != null &&
                    combinedReturnList.Count() > 0
                    ? combinedReturnList.ToList()
                    : null;
            }
            
        }

        /// <summary>
        /// True when a cached job has this ItemId, this UserId and ItemType 3.
        /// </summary>
        public bool JobExistByDocumentID(int documentid, int userid)
        {
            Job[] jobs = null;
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                jobs = _cache.GetDataElements(x => x.ItemId == documentid && x.UserId == userid && x.ItemType == 3);
            }
            return jobs != null && jobs.Length > 0;
        }

        /// <summary>
        /// True when the container has a cached job with ItemType 1, ChangeType 1 and Status 3 or
        /// 4.
        /// </summary>
        public bool IsFolderCreationJobExist(long containerId)
        {
            enforceUsageOfCache();
            Job[] jobs = null;
            using (enforceReadLock)
            {
                jobs = _cache.GetDataElements(containerId, x => x.ItemType == 1 && x.ChangeType == 1 && (x.Status == 3 || x.Status == 4));
            }
            return jobs != null && jobs.Length > 0;
        }

        /// <summary>
        /// Same test across all containers.
        /// </summary>
        public bool IsFolderCreationJobExist()
        {
            enforceUsageOfCache();
            Job[] jobs = null;
            using (enforceReadLock)
            {
                jobs = _cache.GetDataElements(x => x.ItemType == 1 && x.ChangeType == 1 && (x.Status == 3 || x.Status == 4));
            }
            return jobs != null && jobs.Length > 0;
        }

        /// <summary>
        /// Uses the same predicate as IsFolderCreationJobExist(long), so both return the same
        /// result for the same container.
        /// </summary>
        public bool CanContainerbePaused(long containerId)
        { 
            enforceUsageOfCache();
            Job[] jobs = null;
            using (enforceReadLock)
            {
                jobs = _cache.GetDataElements(containerId, x => x.ItemType == 1 && x.ChangeType == 1 && (x.Status == 3 || x.Status == 4));
            }
            return jobs != null && jobs.Length > 0;
        }
        #region Private Methods
        /// <summary>
        /// Called first by the cache-backed members so a repository built without a cache fails
        /// before any SQL runs.
        /// </summary>
        private void enforceUsageOfCache()
        {
            if ((this._cache != null))
                return;
            throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on JobRepository object is not possible as the Cached collection object set is NULL!");
        }

        /// <summary>
        /// Collects the first pending job of each container key and sorts them by JobId; null when
        /// the cache has no keys or no container has a pending job. Which job counts as first is
        /// decided by GetFirstMatchingDataElement.
        /// </summary>
        private Job[] getFirstPendingJobFromEachContainer()
        {
            enforceUsageOfCache();
            using (enforceReadLock)
            {
                var containerIds = _cache.RootKeys; // collection of container-ids being monitored in cache
                if (containerIds == null)
                    return null;

                var jobsPendingExecution = new List<Job>(containerIds.Length);
                foreach (var containerId in containerIds)
                {
                    bool match;
                    var pendingJob = _cache.GetFirstMatchingDataElement(containerId, x => x.Status == (long)JobStatus.Pending, out match);
                    if (pendingJob != null)
                        jobsPendingExecution.Add(pendingJob);
                }

                if (jobsPendingExecution.Count <= 0)
                    return null;

                // Sort the jobs ascending by creation date in DB
                jobsPendingExecution.Sort((x, y) => x.JobId.CompareTo(y.JobId));

                return jobsPendingExecution.ToArray();
            }
        }

        /// <summary>
        /// Drops jobs whose container is in containersToIgnore, then takes at most
        /// maxNoOfProjectsToRetrieve from the JobId-sorted list. Example: first pending jobs 12 in
        /// container 5, 20 in container 3 and 31 in container 8, ignoring 3 with a maximum of 1,
        /// give container 5. A maximum of zero or less gives an empty array rather than null.
        /// </summary>
        private long[] getTopNContainerIdsWithOldestPendingJobs(int maxNoOfProjectsToRetrieve, long[] containersToIgnore)
        {
            enforceUsageOfCache();

            var jobs = getFirstPendingJobFromEachContainer();
            if (jobs == null || jobs.Length <= 0)
                return null;

            if (containersToIgnore != null)
            {
                var filteredJobs = new List<Job>();
                Array.ForEach(jobs, x =>
                { var index = Array.FindIndex(containersToIgnore, y => y == x.ContainerId);
                    if (index < 0)
                    {
                        filteredJobs.Add(x);
                    }
                });
                if (filteredJobs.Count <= 0)
                    return null;
                jobs = filteredJobs.ToArray();
            }
            
            var limitedNumOfContainerIdsRecords = maxNoOfProjectsToRetrieve < jobs.Length
                ? maxNoOfProjectsToRetrieve
                : jobs.Length;

            var topN = jobs.Take(limitedNumOfContainerIdsRecords);

            var containerIds = Array.ConvertAll(topN.ToArray(), x => x.ContainerId);
            return containerIds;
        }

        /// <summary>
        /// Shared tail of the bulk writes: collects matching jobs, in one container or in all when
        /// containerId is negative, then runs the cache updater with the same predicate. Jobs are
        /// gathered before the update so removed jobs can still be reported; for other change types
        /// they are re-read by id afterwards so events show the new state. Returns the reported
        /// JobIds, or null when the updater returns false, the change type is None, or nothing
        /// matched.
        /// </summary>
        private long[] updateJobsAndRaiseStatusChangeEvent(long containerId, Predicate<Job> match, Func<Predicate<Job> , bool> jobCacheUpdater, ChangeType notificationTypeToRaise)
        {
            Job[] jobs = null;

            if (containerId >= 0)
                jobs = _cache.GetDataElements(containerId, match);
            else
                jobs = _cache.GetDataElements(match);


            // A null updater counts as success.
            var hasInflictedCacheWithItemUpdates = jobCacheUpdater != null ? jobCacheUpdater(match) : true;
            if (!hasInflictedCacheWithItemUpdates)
            {
                return null;
            }

            if (notificationTypeToRaise == ChangeType.None)
                return null;
            if (jobs != null && jobs.Length > 0)
            {
                var jobIds = jobs.Select(x => x.JobId).ToArray();
                Predicate<long> isPresentInArray = x => Array.Exists(jobIds, y => y == x);
                if (notificationTypeToRaise != ChangeType.Remove)
                    jobs = _cache.GetDataElements(x => isPresentInArray(x.JobId));

                if (jobs != null && jobs.Length > 0)
                {
                    // For each job updated in cache, create event
                    Array.ForEach(jobs, x => EventManager.JobStatusChanged(this, x, notificationTypeToRaise));
                    return jobs.Select(x => x.JobId).ToArray();
                }
            }
            return null;
        }


        /// <summary>
        /// Logs a warning with the existing job's details and returns false when
        /// getFirstMatchingJob finds a cached job like this one.
        /// </summary>
        private bool isJobValidForCreation(Job job)
        {
            var existingJob = getFirstMatchingJob(job, ChangeType.Insert);
            if(existingJob != null)
            {
                var jobDetails = string.Format("Container:{0}; Sync Direction:{1}; Change Type:{2}; ItemType:{3}; ParentId:{4}", 
                                                    existingJob.ContainerId, (SyncDirection)existingJob.ChangeDirection,
                                                    (ChangeType)existingJob.ChangeType, (ItemType)existingJob.ItemType, existingJob.ParentId);
                var message = string.Format("Ignoring attempt to create a new Job! Duplicate or simmilar job [ID:{0}; {1}] is already present in Job Queue!",
                                                existingJob.JobId, jobDetails);
                System.Diagnostics.Trace.TraceWarning(message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches within the job's container on change direction, parent id, change type, item
        /// type and ActionDetails ignoring case. The first term compares changeType with the new
        /// job's own ChangeType, so a new job of any other type matches nothing and is always
        /// accepted.
        /// </summary>
        private Job getFirstMatchingJob(Job j, ChangeType changeType)
        {
            Job[] jobs = null;
            using (enforceReadLock)
            {
                jobs = _cache.GetDataElements(j.ContainerId, x =>
                                    ((int)changeType == j.ChangeType) && (x.ChangeDirection == j.ChangeDirection) && (x.ParentId == j.ParentId) && (x.ChangeType == j.ChangeType) && (x.ItemType == j.ItemType) && string.Compare(x.ActionDetails, j.ActionDetails, true) == 0);
            }
            if (jobs == null || jobs.Length <= 0)
                return null;

            return jobs[0];
        }

        #endregion Private Methods

        #region Locking methods
        /// <summary>
        /// Each access creates a new scope object built from EnterReadLock and ExitReadLock, for
        /// use in a using block that bounds the locked section.
        /// </summary>
        private IDisposable enforceReadLock
        {
            get
            {
                return new AutoExecuteStartFinishTasks(() => _locker.EnterReadLock(), () => _locker.ExitReadLock());
            }
        }

        /// <summary>
        /// Same for the write lock, which excludes readers and other writers while held.
        /// </summary>
        private IDisposable enforceWriteLock
        {
            get
            {
                return new AutoExecuteStartFinishTasks(() => _locker.EnterWriteLock(), () => _locker.ExitWriteLock());
            }
        }
        #endregion
    }
}

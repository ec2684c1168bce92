/*
 * Tracks jobs on both sides of a download so that the file-system activity a download causes can
 * be matched against jobs already known. It keeps two stores: a map from local path to job, used
 * before and while a job runs, and a collection keyed by item id, which holds jobs after they have
 * run. CheckUpJobs is the main path. It takes a path out of the first store, reports the outcome
 * through NotificationManager and calls the container-synced callback. Then, on success, it
 * records a job in the second store unless an entry with the same item id, item type and change
 * type is already there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Keeps track of downloaded jobs. Useful for neutralizing the spurious upload jobs
    /// that might crop up as a result of NOTIFY events triggerd by the WRITE operation
    /// happening as part of download to Drive
    /// </summary>
    internal sealed class DuplicateDownloadJobNeutralizer
    {
        // Object that stores jobs that have downloaded...to keep track of them
        // this is supplied by the caller directly, hence this data is not persisted
        private readonly ConcurrentMappedCollection<long, Job> _uploadJobsAfterExecution;
        /// <summary>
        /// Keyed by local path. AddPathForTracking fills it, and RemoveJobForLocalPath,
        /// UpdatePathForTracking and CheckUpJobs drain it.
        /// </summary>
        private readonly ConcurrentDictionary<string, Job> _uploadJobsBeforeExecution;
        /// <summary>
        /// Called with the job's container id after each notification CheckUpJobs sends for a
        /// tracked path; only the single-argument constructor sets it.
        /// </summary>
        private readonly Action<long> m_funcToMakeContainerSynced;

        /// <summary>
        /// Chains to the two-argument constructor with nulls, so both stores start out new and
        /// empty.
        /// </summary>
        internal DuplicateDownloadJobNeutralizer(Action<long> funcToMakeContainerSynced) : this(null, null) 
        {
            m_funcToMakeContainerSynced = funcToMakeContainerSynced;
        }

        internal DuplicateDownloadJobNeutralizer(ConcurrentDictionary<string, Job> jobsBeforeExecution, ConcurrentMappedCollection<long, Job> jobsAfterExecution)
        {
            // A null argument gets a new empty store, so both fields are non-null after
            // construction.
            if (jobsAfterExecution == null)
                jobsAfterExecution = new ConcurrentMappedCollection<long, Job>(x => new Job(x));
            _uploadJobsAfterExecution = jobsAfterExecution;

            if (jobsBeforeExecution == null)
                jobsBeforeExecution = new ConcurrentDictionary<string, Job>();
            _uploadJobsBeforeExecution = jobsBeforeExecution;
        }

        /// <summary>
        /// Gets the entries stored under the item id, then keeps only those whose item type and
        /// change type match. Returns null when none match; with more than one match it logs a
        /// warning and returns the first.
        /// </summary>
        public Job FindJob(long itemId, long itemType, long changeType)
        {
            Job[] items = _uploadJobsAfterExecution.GetDataElements(itemId, x => (x.ItemType == itemType) && (x.ChangeType == changeType));
            if ((items == null) || (items.Length <= 0))
                return null;

            if (items.Length != 1)
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.FindInUploadList() More # of elements are encountered than expected!");

            return items[0];
        }

        /// <summary>
        /// Refuses a second entry with the same item id, item type and change type, and returns
        /// false instead of adding.
        /// </summary>
        public bool AddJob(Job job)
        {
            var dupJob = FindJob(job.ItemId, job.ItemType, job.ChangeType);
            if (dupJob != null)
            {
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.AddToUploadList() Job already exists matching itemId:{0}, itemType:{1}, changeType:{2}!", job.ItemId, job.ItemType, job.ChangeType);
                return false;
            }

            _uploadJobsAfterExecution.Add(job.ItemId, job);
            return true;
        }

        public Job RemoveJob(long itemId, long itemType, long changeType)
        {
            var dupJob = FindJob(itemId, itemType, changeType);
            if (dupJob == null)
            {
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.RemoveFromUploadList() Job matching itemId:{0}, itemType:{1} doesn't exist!", itemId, itemType);
                return null;
            }

            // The removal predicate checks item type only, while the lookup above also checked
            // change type; the job found by the lookup is what is returned.
            _uploadJobsAfterExecution.Remove(itemId, x => (x.ItemType == itemType), false);
            return dupJob;
        }

        public bool AddPathForTracking(string pathInLocalFS, Job job)
        {
            // TryAdd below still returns false if another thread adds the same key between this
            // check and the add.
            if (_uploadJobsBeforeExecution.ContainsKey(pathInLocalFS))
            {
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.AddPathForTracking: The key:{0} already exists!", pathInLocalFS);
                return false;
            }
             
            return _uploadJobsBeforeExecution.TryAdd(pathInLocalFS, job);
        }

        /// <summary>
        /// Moves a tracked job from the old path key to the new one. Returns false when the old
        /// path is not tracked, and also when the new path is already tracked, in which case the
        /// job has already been taken off the old key.
        /// </summary>
        public bool UpdatePathForTracking(string newPathInLocalFS, string oldPathInLocalFS)
        {
            Log.WriteLog(string.Format("Updating upload track from old file path : {0} to new file path : {1}", oldPathInLocalFS, newPathInLocalFS), Severity.Verbose, false);
            var currDownloadJob = RemoveJobForLocalPath(oldPathInLocalFS);
            if (currDownloadJob != null)
                return AddPathForTracking(newPathInLocalFS, currDownloadJob);

            return false;
        }

        public Job GetJobForLocalPath(string pathInLocalFS)
        {
            Job job = null;
            if (_uploadJobsBeforeExecution.TryGetValue(pathInLocalFS, out job))
                return job;

            return null;
        }

        /// <summary>
        /// Logs a warning and returns null when the path is not tracked.
        /// </summary>
        public Job RemoveJobForLocalPath(string pathInLocalFS)
        {
            Job job = null;
            if (_uploadJobsBeforeExecution.TryRemove(pathInLocalFS, out job))
                return job;
            
            System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.RemoveJobForLocalPath: The key:{0} doesn't exist!", pathInLocalFS);
            return null;
        }

        /// <summary>
        /// Ends a job for a local path in two phases: first it reports the outcome of a tracked or
        /// stored job, then on success it records the item in the post-execution store.
        /// </summary>
        public void CheckUpJobs(int itemId, int containerId, int parentId, ItemType itemType, ChangeType changeType, string pathInLocalFS, bool success = true, bool canRetry = true, string reason = null)
        {
            try
            {
                var foundPathInBeforeList = _uploadJobsBeforeExecution.ContainsKey(pathInLocalFS);
                // Checked before the tracking entry is removed; a path that no longer exists turns
                // the status into JobCancelledByUser whatever success says.
                var foundFileInLocalFs = File.Exists(pathInLocalFS) || Directory.Exists(pathInLocalFS);
                Job dbJob = null;
                if (foundPathInBeforeList)
                {
                    dbJob = RemoveJobForLocalPath(pathInLocalFS);
                    if(dbJob != null)
                    {
                        dbJob.SourcePath = pathInLocalFS;
                        // The caller's id replaces the job's only when the caller's id is positive
                        // and the job has none; for example, 42 replaces 0, but 42 does not
                        // replace 17.
                        if(itemId > 0 && dbJob.ItemId <= 0)
                            dbJob.ItemId = itemId;

                        // A final failure sets the retry count above
                        // NotificationManager.MaxRetryCount.
                        if (!success && !canRetry)
                            dbJob.RetryCount = NotificationManager.MaxRetryCount+2;

                        // For an enum, GetHashCode gives its underlying integer, so the status is
                        // the numeric value of JobCancelledByUser, Succeeded or Failed, tested in
                        // that order.
                        int status = !foundFileInLocalFs ? NotificationStatus.JobCancelledByUser.GetHashCode() : success ? NotificationStatus.Succeeded.GetHashCode() : NotificationStatus.Failed.GetHashCode();
                        NotificationManager.HandleNotification(dbJob.JobId, new Notification(dbJob, status, reason));
                        m_funcToMakeContainerSynced.Invoke(dbJob.ContainerId);
                    }
                    
                }
                else if (itemType == ItemType.File)
                {
                    //Deals with requirement to mark project explicitly as synced having job not in state 6 but in state 1
                    Log.WriteLog("Cannot find job for " + pathInLocalFS + ". Forcing to mark project as synced", Severity.Verbose, false);
                    // Only untracked files reach this lookup, which asks the job repository for a
                    // job stored under this path; untracked folders skip it.
                    var jobWithNoState = SyncFrameworkInitializer.DbHelper.JobRepository.IsPathExisting(pathInLocalFS);
                    if (jobWithNoState != null)
                    {
                        if(jobWithNoState.SourcePath == null)
                            jobWithNoState.SourcePath = pathInLocalFS;
                        NotificationManager.HandleNotification(jobWithNoState.JobId, new Notification(jobWithNoState, success ? NotificationStatus.Succeeded.GetHashCode() : NotificationStatus.Failed.GetHashCode(), null));
                    }
                    else
                    {
                        Log.WriteLog("Job for " + pathInLocalFS + " remaining in queue with state 6. Needs probable restart", Severity.Verbose, false);
                    }
                }
                

                // Runs whether or not the path was tracked; it needs success, the item still on
                // disk and no matching entry in the post-execution store.
                if (itemType == ItemType.File)
                {
                    if (success && File.Exists(pathInLocalFS) && FindJob(itemId, (int)itemType, (int)changeType) == null)
                    {
                        if (dbJob != null)
                        {
                            addToUploadList(dbJob);
                        }
                        else
                        {
                            // With no tracked job, a new one is built from the caller's arguments.
                            addToUploadList(itemId, containerId, parentId, itemType, changeType, pathInLocalFS);
                        }
                    }
                }
                else if(itemType == ItemType.Folder)
                {
                    // Same rule as for files, using Directory.Exists.
                    if (success && Directory.Exists(pathInLocalFS) && FindJob(itemId, (int)itemType, (int)changeType) == null)
                    {
                        if (dbJob != null)
                        {
                            addToUploadList(dbJob);
                        }
                        else
                        {
                            addToUploadList(itemId, containerId, parentId, itemType, changeType, pathInLocalFS);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so the caller gets no signal that the
                // step failed.
                Log.WriteLog(ex, Severity.Error, false);
                Log.WriteLog(pathInLocalFS + " Upjobs failed....", Severity.Verbose, false);
            }
        }

        /// <summary>
        /// Repeats the duplicate check and returns null on a match. Otherwise it builds a
        /// LocalToProject job with the path in ActionDetails and the current provider user's id.
        /// </summary>
        private Job addToUploadList(int itemId, int containerId, int parentId, ItemType itemType, ChangeType changeType, string pathInLocalFS)
        {
            var dupJob = FindJob(itemId, (int)itemType, (int)changeType);
            if (dupJob != null)
            {
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.AddToUploadList() Job already exists matching itemId:{0}, itemType:{1}, changeType:{2}!", itemId, itemType, changeType);
                return null;
            }

            dupJob = new Job()
            {
                ActionDetails = pathInLocalFS,
                ChangeType = (long)changeType,
                ChangeDirection = (long)ChangeDirection.LocalToProject,
                ItemType = (long)itemType,
                ParentId = parentId,
                ContainerId = containerId,
                ItemId = itemId,
                UserId = (long)SyncFrameworkInitializer.Provider.User.UserId
            };
            _uploadJobsAfterExecution.Add(itemId, dupJob);

            return dupJob;
        }

        /// <summary>
        /// Stores the given job as is under its own item id, after the same duplicate check;
        /// returns null on a match.
        /// </summary>
        private Job addToUploadList(Job job)
        {
            var dupJob = FindJob(job.ItemId, job.ItemType, job.ChangeType);
            if (dupJob != null)
            {
                System.Diagnostics.Trace.TraceWarning("NeutralizeDummyDownloadJob.AddToUploadList() Job already exists matching itemId:{0}, itemType:{1}, changeType:{2}!", dupJob.ItemId, dupJob.ItemType, dupJob.ChangeType);
                return null;
            }

            _uploadJobsAfterExecution.Add(job.ItemId, job);

            return job;
        }

    }
}

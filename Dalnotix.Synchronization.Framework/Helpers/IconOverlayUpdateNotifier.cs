using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    internal sealed class IconOverlayUpdateNotifier : Disposable, IIconOverlayUpdateNotifier, IDisposable
    {
        /// <summary>
        /// The database is fetched through this function on each use rather than held.
        /// </summary>
        private readonly Func<IDataBaseIO> _dbFinder;

        /// <summary>
        /// Constructor
        /// </summary>
        internal IconOverlayUpdateNotifier(Func<IDataBaseIO> dbFinder)
        {
            _dbFinder = dbFinder;
            Trace.TraceInformation("Instantiating 'IconOverlayUpdateNotifier', Hash:{0}.", GetHashCode());
        }

        /// <summary>
        /// Starts the IconOverlayUpdateNotifier in separate task.
        /// </summary>
        /// <remarks>This should be started only after the default SyncRootFolder has been set, 
        /// since explorer notification would use 'SyncRootFolder'</remarks>
        public bool Start()
        {
            // Bulk registration runs in the background, alongside the handlers attached below.
            // Start returns before it finishes.
            Task.Factory.StartNew(() =>
            {
                Trace.TraceInformation("Starting 'IconOverlayUpdateNotifier' execution. Hash:{0}...", GetHashCode());

                #region Bulk Registration
                Trace.TraceInformation("Bulk Registering Icon Overlay States from Pending Jobs. Hash:{0}...", GetHashCode());
                bulkRegisterPendingJobs(_dbFinder());
                Trace.TraceInformation("Bulk Registration done for Icon Overlay States. Hash:{0}...", GetHashCode());
                #endregion
            });

            EventManager.JobAdded += onJobAdded;
            EventManager.JobDeleted += onJobDeleted;
            EventManager.JobUpdated += onJobUpdated;
            EventManager.OnSyncRootFolderChanged += onSyncRootfolderChanged;
            return true;
        }

        /// <summary>
        /// Stops the current IconOverlayUpdateNotifier
        /// </summary>
        public void Stop()
        {
            EventManager.JobAdded -= onJobAdded;
            EventManager.JobDeleted -= onJobDeleted;
            EventManager.JobUpdated -= onJobUpdated;
            EventManager.OnSyncRootFolderChanged -= onSyncRootfolderChanged;
            Trace.TraceInformation("Stopped 'IconOverlayUpdateNotifier' execution. Hash:{0}...", GetHashCode());
        }

        #region Events
        private void onSyncRootfolderChanged(object sender, SyncRootFolderChangeEventArgs e)
        {
            var db = _dbFinder();
            // Rewrites the sync root of every ShellSyncRepository record from the old folder to
            // the new one.
            db.ShellSyncRepository.UpdateSyncRootForAll(e.LastSyncRootFolder, e.NewlySetSyncRootFolder);
        }

        private void onJobAdded(object sender, EventArgs e)
        {
            var newJobArgs = e as QueueItemEventArgs;
            // Events without QueueItemEventArgs are ignored.
            if (newJobArgs == null || !isJobAffectingShellObjects(newJobArgs.Job))
                return;//No need to do anything for the event

            var ssrRecord = registerInShellSyncRepo(newJobArgs.Job);//Create a record in ShellSyncRepository
            if (ssrRecord != null)//If successfully got added
                notifyExplorerToUpdateParentFolders(_dbFinder(), ssrRecord);
        }

        private void onJobUpdated(object sender, EventArgs e)
        {
            var newJobArgs = e as QueueItemEventArgs;
            if (newJobArgs == null || !isJobAffectingShellObjects(newJobArgs.Job))
                return;//No need to do anything for the event

            var ssrRecord = updateShellSyncRepo(newJobArgs.Job);//Update a record in ShellSyncRepository
            if (ssrRecord != null)//If successfully got updated
                notifyExplorerToUpdateParentFolders(_dbFinder(), ssrRecord);
        }

        private void onJobDeleted(object sender, EventArgs e)
        {
            var newJobArgs = e as QueueItemEventArgs;
            if (newJobArgs == null || !isJobAffectingShellObjects(newJobArgs.Job))
                return;//No need to do anything for the event

            var ssrRecord = unregisterFromShellSyncRepo(newJobArgs.Job);//Delete the existing record from ShellSyncRepository
            if (ssrRecord != null)//If successfully got removed
                notifyExplorerToUpdateParentFolders(_dbFinder(), ssrRecord);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only file jobs that create or delete count, and only when their direction is not Upload.
        /// </summary>
        private bool isJobAffectingShellObjects(Job j)
        {
            //Not aFile
            if (j.ItemType != (int)ItemType.File)
                return false;

            //Get job for 'Create', 'Delete'
            switch ((ChangeType)j.ChangeType)
            {
                case ChangeType.Create:
                case ChangeType.Delete:
                    {
                        var syncDirection = (SyncDirection)j.ChangeDirection;
                        switch (syncDirection)
                        {
                            //Upload jobs don't affect the shell objects
                            case SyncDirection.Upload:
                                return false;

                            default:
                                return true;
                        }
                    }
                default:
                    return false;
            }
        }

        private string getAbsolutePath(long containerId, string relativePath, string filePath)
        {
            //Get the UserSettings and the container name
            var db = _dbFinder();
            var userSettings = db.UserSettingRepository.GetActiveUserSetting();

            if (userSettings == null)
            {
                Trace.TraceError("Failed to get Active User's 'UserSetting'!");
                return null;
            }

            var containerRepo = db.ContainerRepository;

            if (containerRepo == null)
            {
                Trace.TraceError("Failed to get instance of 'IContainerRepository'!");
                return null;
            }

            var container = containerRepo.GetById(containerId);

            if (container == null)
            {
                Trace.TraceError("No container exist for given containerId:{0}!", containerId);
                return null;
            }

            // A null filePath yields the folder path itself.
            if (filePath == null)
                return Path.Combine(userSettings.LocalPath, container.ContainerName, relativePath);
            else
                return Path.Combine(userSettings.LocalPath, container.ContainerName, relativePath, filePath);
        }

        private Synced registerInShellSyncRepo(Job job)
        {
            //Get the jobs Direction
            var direction = (SyncDirection)job.ChangeDirection;
            var db = _dbFinder();
            Synced ssrRecord = null;

            //If its 'file' the job.ActionDetails is in format 'LocalPath|DownloadPath'.
            if (direction == SyncDirection.Download)
            {
                // Only the part before the first '|' is used here.
                var filesPath = job.ActionDetails.Split('|')[0].Trim();
                ssrRecord = new Synced(job,
                                            ShellSyncStatus.Synced,
                                            filesPath.ToLower());
            }
            else //If its 'folders' the job.ActionDetails is FileName.
            {
                var folder = db.FolderRepository.GetByIdAndContainerId(job.ParentId, job.ContainerId);

                if (folder == null)
                {
                    Trace.TraceError("No Folder exist with given FolderId:{0}!", job.ParentId);
                    return null;
                }

                // ActionDetails must contain a '|' here, or the index throws.
                var fileName = job.ActionDetails.Split('|')[1].Trim();
                var absolutePath = getAbsolutePath(job.ContainerId, folder.FolderRelativePath, fileName);
                if (absolutePath == null)
                    return null;
                ssrRecord = new Synced(job,
                                            ShellSyncStatus.Synced,
                                            absolutePath.ToLower());
            }

            // A result of 0 or below is treated as a failed insert.
            var result = db.ShellSyncRepository.Create(ssrRecord);
            if (result <= 0)
            {
                Trace.TraceError("Failed to Create record  from ShellSyncRepository having JobID:{0}!", job.JobId);
                return null;
            }
            return ssrRecord;
        }

        private Synced unregisterFromShellSyncRepo(Job job)
        {
            var status = (JobStatus)job.Status;
            if (status == JobStatus.Waiting_In_Queue)//A job still waiting in the queue keeps its record in the ShellSyncRepo
                return null;

            var db = _dbFinder();
            var result = db.ShellSyncRepository.DeleteByJobId(job.JobId);

            if (result == null)
            {
                Trace.TraceWarning("Failed to delete record from ShellSyncRepository having JobID:{0}!", job.JobId);
                return null;
            }
            return result;
        }

        private Synced updateShellSyncRepo(Job job)
        {
            var status = (JobStatus)job.Status;
            // Only the move to In_Progress changes the record, setting it to Syncing. Other status
            // updates are ignored.
            if (status != JobStatus.In_Progress)//If the file download is in progress, we need to update the status in the ShellSyncRepo
                return null;

            var db = _dbFinder();
            var result = db.ShellSyncRepository.UpdateStatus(job.JobId, ShellSyncStatus.Syncing);

            if (result == null)
            {
                Trace.TraceWarning("Failed to Update record (to Syncing state) from ShellSyncRepository having JobID:{0}!", job.JobId);
                return null;
            }
            return result;
        }

        private void notifyExplorerToUpdateParentFolders(IDataBaseIO db, Synced syncedRecord)
        {
            var ssRepo = db.ShellSyncRepository;
            var userSettings = db.UserSettingRepository.GetActiveUserSetting();
            //Get all the folders unitl roots
            List<string> foldersTillRoot = new List<string>();

            string parentFolderPath;
            try
            {
                // GetDirectoryName throws on an invalid path. Explorer is then not notified.
                parentFolderPath = Path.GetDirectoryName(syncedRecord.Path);
            }
            catch (Exception) //invalid path
            {
                return;//Nothing to do
            }

            var exp = ssRepo.GetCountOfMatchingRecords(parentFolderPath, ShellSyncStatus.None);//For newly added recordsthe count would be 1, for updates the count wouldbe 2, for cases where context menu has been removed(like deletion) we would have count 0

            // Folders up to the root are refreshed only when at most one record matches under the
            // parent folder.
            if (exp <= 1)
            {
                //Get all the folders unitl roots
                var foldersTillRoots = FileDirectoryPath.GetFoldersTillRoot(userSettings.LocalPath, syncedRecord.Path);

                foreach (var fldr in foldersTillRoots)
                {
                    var exp2 = ssRepo.GetCountOfMatchingRecords(parentFolderPath, ShellSyncStatus.None);//For newly added recordsthe count would be 1, for updates the count wouldbe 2, for cases where context menu has been removed(like deletion) we would have count 0

                    if (exp2 <= 1)//Same as above, only if the directory is empty till root..
                        foldersTillRoot.Add(fldr);
                }
            }
            //                              ..Otherwise do nothing

            //remove the context menu for all folders
            if (foldersTillRoot.Count > 0)
                ShellExtension.ShellUpdateFile(foldersTillRoot.ToArray());
        }

        private void bulkRegisterPendingJobs(IDataBaseIO db)
        {
            IJobRepository jobRepo = db.JobRepository;
            //Get all the Pending Jobs from the Queue to determine the initial status of the files
            //  that will allow us to display the proper overlay icons and ContextMenu for the available files/ follders
            var allQueuedJobs = jobRepo.GetMatchingJobs(JobStatus.Waiting_In_Queue);

            // A null or empty queue leaves nothing to register.
            if (allQueuedJobs == null || allQueuedJobs.Length <= 0)
                return;//Nothing to do

            //filter only the jobs affecting shell objects
            foreach (var j in allQueuedJobs)
            {
                // Uses the same filter as the live events, so startup and runtime register the
                // same kinds of jobs.
                if (!isJobAffectingShellObjects(j))
                    continue; //Nothing to do for the file

                var ssrRecord = registerInShellSyncRepo(j);
                if (ssrRecord != null)//If successfully got added
                    notifyExplorerToUpdateParentFolders(db, ssrRecord);
            }
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Cleanup implementation
        /// </summary>
        protected override void doCleanup()
        {
            // Detaches the job events when the notifier is disposed.
            EventManager.JobAdded -= onJobAdded;
            EventManager.JobDeleted -= onJobDeleted;
            EventManager.JobUpdated -= onJobUpdated;
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Monitor;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace Dalnotix.Synchronization.Framework.JobExecutors
{
    /// <summary>
    /// Processes Job(file upload Request).
    /// </summary>
    internal sealed class SingleJobExecutor
    {
        private readonly DuplicateDownloadJobNeutralizer m_downloadJobNeutralizer;
        private readonly Job m_jobToExecute;
        private readonly Action<long> m_funcToMakeContainerSynced;
        private readonly object m_extraParameters;

        internal SingleJobExecutor(Job jobToExecute, DuplicateDownloadJobNeutralizer downloadJobNeutralizer, Action<long> funcToMakeContainerSynced, object extraParameters)
        {
            m_funcToMakeContainerSynced = funcToMakeContainerSynced;
            m_jobToExecute = jobToExecute;
            m_downloadJobNeutralizer = downloadJobNeutralizer;
            m_extraParameters = extraParameters;
        }

        public KeyValuePair<IWorker, int> Process()
        {
            if (m_jobToExecute == null || !SyncFrameworkInitializer.IsNetworkAvailable)
            {
                Trace.TraceWarning("Job could not be executed because Network connection is not available!");
                return new KeyValuePair<IWorker, int>(null, -1);
            }

            if (!SyncFrameworkInitializer.IsRootPathAvailable)
            {
                Trace.TraceWarning("Network root path is not available.");
                return new KeyValuePair<IWorker, int>(null, -1);
            }

            Log.WriteLog(string.Format("Executing Job #{0} in \"{1}\" mode.", m_jobToExecute.JobId, m_jobToExecute.IsAsync ? "Async" : "Sync"), Severity.Info, true);

            try
            {
                //- Based on change type and item type get the worker from the factory
                //- Execute the worker in specified mode(Sync or Async)
                var worker = WorkerFactory.GetWorker(m_jobToExecute, m_extraParameters);
                if (worker != null && worker.CanDoWork())
                {
                    worker.DoPreWork();

                    // A parallel worker runs on a background task and the caller gets 0 without
                    // knowing the outcome; DoPreWork has already run on the calling thread.
                    if (worker.IsParallel)
                    {
                        // if the job is an Async one moved to its separate thread.
                        Task.Factory.StartNew(() => executeWorker(worker, m_jobToExecute));
                        return new KeyValuePair<IWorker, int>(worker, 0);
                    }
                    // else execute it here only.
                    var success = executeWorker(worker, m_jobToExecute);
                    // Codes returned by Process: -1 not executed (missing job, no network or root
                    // path, worker unavailable, exception), 0 handed to a background task, 1 ran
                    // and failed, 2 succeeded.
                    return new KeyValuePair<IWorker, int>(worker, success ? 2 : 1);
                }
                Log.WriteLog(string.Format("Job {0} cannot execute : Ignored", m_jobToExecute.JobId), Severity.Error, true);
                // A job no worker can handle is dismissed as IGNORED and deleted, then the
                // container state is refreshed, so it does not stay pending in the queue.
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(new Notification(m_jobToExecute,
                    (int)NotificationStatus.Dismissed, "IGNORED"));
                SyncFrameworkInitializer.DbHelper.JobRepository.Delete(m_jobToExecute.JobId);
                m_funcToMakeContainerSynced(m_jobToExecute.ContainerId);
                return new KeyValuePair<IWorker, int>(null, -1);

            }
            catch (Exception exception)
            {
                Log.WriteLog(exception, Severity.Error);
                return new KeyValuePair<IWorker, int>(null, -1);
            }
        }
        /// <summary>
        /// Executes the job.
        /// </summary>
        /// <param name="worker">Concrete worker instance.</param>
        /// <param name="job">job to be executed</param>
        private bool executeWorker(IWorker worker, Job job)
        {
            NotificationStatus  notificationStatus = NotificationStatus.Success;
            string reasonPhrase = string.Empty;
            bool isNotRecommendedConflictON = false;
            bool jobSkipped = false;
            try
            {
                try
                {

                    Log.WriteLog(string.Format("Start Job : {0}", JsonConvert.SerializeObject(job)), Severity.Info, true);
                    /* Check for duplicate download request */
                    var activeDownloadJob = m_downloadJobNeutralizer.FindJob(job.ItemId, job.ItemType, job.ChangeType);

                    //When there are two consecutive request for downloading a
                    //file, one without version and other with version. In this
                    //scenario, there is a possibility that other than the first
                    //request, all get ignored since hash matches.
                    if (activeDownloadJob != null && activeDownloadJob.ChangeDirection != job.ChangeDirection)
                    {
                        // Starts as true, so a matching job of any other type than added-file or
                        // renamed download is dropped as a duplicate.
                        bool isJobRedundant = true;
                        if (job.ChangeType == (long)ChangeType.Added && job.ChangeDirection == (long)ChangeDirection.Download && job.ItemType == (long)ItemType.File)
                        {
                            // The revision is the third '|' field of ActionDetails, for example
                            // "a|b|7" gives 7; fewer than three fields or a non-number throws and
                            // ends in the generic Failed branch.
                            var revisionNumber = long.Parse(job.ActionDetails.Split('|')[2].Trim());
                            var doc = SyncFrameworkInitializer.DbHelper.DocumentRepository.GetByContainerIdAndId(job.ContainerId, job.ItemId);
                            if (doc != null)
                            {
                                if (doc.RevisionNumber == revisionNumber)
                                {
                                    isJobRedundant = true;
                                    // At the same revision the already active job is deleted as
                                    // well as this one below.
                                    SyncFrameworkInitializer.DbHelper.JobRepository.Delete(activeDownloadJob.JobId);
                                }
                                else
                                {
                                    isJobRedundant = false;
                                }
                            }
                            else isJobRedundant = false;
                        }

                        if (job.ChangeType == (long)ChangeType.Renamed && job.ChangeDirection == (long)ChangeDirection.Download)
                        {
                            var fileName = Path.GetFileName(activeDownloadJob.ActionDetails);
                            // Renames are compared by file name only and case-insensitively, so
                            // "Report.DOCX" matches a tracked path ending in "report.docx".
                            if (job.ActionDetails.ToLower().Equals(fileName.ToLower()))
                            {
                                isJobRedundant = true;
                            }
                            else
                                isJobRedundant = false;
                        }

                        if (isJobRedundant)
                        {
                            Log.WriteLog(string.Format("Ignoring Job : {0} - Duplicate", JsonConvert.SerializeObject(job)), Severity.Info, true);
                            SyncFrameworkInitializer.DbHelper.JobRepository.Delete(job.JobId);
                            m_downloadJobNeutralizer.RemoveJob(activeDownloadJob.ItemId, activeDownloadJob.ItemType, job.ChangeType);
                            m_funcToMakeContainerSynced(job.ContainerId);
                            jobSkipped = true;
                            // Returning from inside the try skips performOpsAfterJobExecution, so
                            // no notification is written; jobSkipped stops the finally block from
                            // unblocking a monitor that was never blocked.
                            return true;
                        }
                    }

                    bool isParent = false;
                    bool isLocalFolderExists = false;
                    bool isParentSelected = false;
                    bool isContainerSelected = false;
                    //To confirm if the parent object already exists
                    if (job.ParentId == 0)
                    {
                        isParent = true;
                        isLocalFolderExists = new LocalFolderHelper().IsLocalFolderExists(
                            job.ItemId, job.ContainerId);
                    }
                    else if (job.ParentId > 0)
                    {
                        var cacheFolder = SyncFrameworkInitializer.DbHelper.FolderRepository.GetByIdAndContainerId(job.ParentId, job.ContainerId);
                        if (cacheFolder != null)
                        {
                            isParent = true;
                            isParentSelected = cacheFolder.SelectionState == (long)SelectionState.Full;
                        }

                        isLocalFolderExists = new LocalFolderHelper().IsLocalFolderExists(job.ItemId, job.ContainerId);
                    }

                    isContainerSelected = new ContainerHelper().GetContainerById(job.ContainerId).SelectionState ==
                    (long)SelectionState.Full;

                    // Skip this job, if file and its parent folder is out of scope, or if parent doesn't exist.
                    if (job.ChangeDirection == (long)ChangeDirection.Download &&
                        job.ChangeType != (long)ChangeType.Moved && job.ItemType >= (long)ItemType.Folder)
                    {
                        // A download job that is not Moved and is at least a Folder runs only if
                        // one holds: a document directly under the container when root-level items
                        // are allowed; a document with a known parent; an existing local folder
                        // under a workspace or a known parent; or a new folder in a fully selected
                        // container or under a fully selected parent.
                        if (!((job.ItemType == (long)ItemType.Document && job.ParentId == job.ContainerId && SyncFrameworkInitializer.Provider.AllowRootLevelItems) || (job.ItemType == (long)ItemType.Document && isParent) || (job.ItemType == (long)ItemType.Folder && job.ParentId == 0 /*parent is a workspace*/ && isLocalFolderExists) || (job.ItemType == (long)ItemType.Folder && job.ParentId != 0 && isLocalFolderExists && isParent) || (job.ItemType == (long)ItemType.Folder && job.ChangeType == (long)ChangeType.Added && job.ParentId == 0 && isContainerSelected) || (job.ItemType == (long)ItemType.Folder && job.ChangeType == (long)ChangeType.Added && job.ParentId != 0 && isParentSelected)))
                        {
                            /*Skip this job as parent does not exist*/
                            Log.WriteLog(string.Format("Ignoring Job : {0} - Not Syncing", JsonConvert.SerializeObject(job)), Severity.Info, true);
                            SyncFrameworkInitializer.DbHelper.JobRepository.Delete(job.JobId);
                            SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(
                                new Notification(job, (int)NotificationStatus.Dismissed, "IGNORED"));
                            m_funcToMakeContainerSynced(job.ContainerId);
                            jobSkipped = true;
                            // The IGNORED notification is written here directly, because returning
                            // skips the common post-execution step.
                            return false;
                        }
                    }

                    // A new folder download whose local folder already exists is dropped even when
                    // the filter above allowed it.
                    if (job.ChangeDirection == (long)ChangeDirection.Download && job.ChangeType == (long)ChangeType.Added && job.ItemType == (long)ItemType.Folder)
                    {
                        if (isParent)
                        {
                            if (isLocalFolderExists)
                            {
                                Log.WriteLog(string.Format("Ignoring Job : {0} - Not Syncing", JsonConvert.SerializeObject(job)), Severity.Info, true);
                                SyncFrameworkInitializer.DbHelper.JobRepository.Delete(job.JobId);

                                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(
                                    new Notification(job, (int)NotificationStatus.Dismissed, "IGNORED"));
                                jobSkipped = true;
                                m_funcToMakeContainerSynced(job.ContainerId);
                                return false;
                            }
                        }
                    }

                    // This condition must stay identical to the one in the finally block,
                    // otherwise the monitor is blocked for a container and never unblocked.
                    if (((job.ChangeDirection == (long)ChangeDirection.Download) && ((job.ItemType == (long)ItemType.Folder) || (job.ItemType == (long)ItemType.Container))) || ((job.ChangeDirection == (long)ChangeDirection.Upload) && (job.ItemType == (long)ItemType.Folder)))
                    {
                        FileComparerMonitor.Instance.Block((long)job.ContainerId);
                    }

                    if (job.ItemType == (long)ItemType.File && job.ChangeDirection == (long)ChangeDirection.Upload && job.ChangeType == (long)ChangeType.Added)
                    {
                        // The local path is the first '|' field of ActionDetails; an empty
                        // ActionDetails tracks an empty path.
                        var droppedFilePath = string.IsNullOrEmpty(job.ActionDetails) ? string.Empty : job.ActionDetails.Split('|')[0];
                        /* We need to track, if file is getting downloaded in a parallel thread. */
                        m_downloadJobNeutralizer.AddPathForTracking(droppedFilePath, job);

                        // The handler is attached only while the event has no subscribers, so at
                        // most one executor's handler is registered this way at a time.
                        if (EventManager.OnUploadJobFilePathChanged == null)
                        {
                            EventManager.OnUploadJobFilePathChanged += UpdateFilePathOfTracker;
                        }
                    }
                    /* Execute the worker everytime before calling the post work. */
                    worker.DoWork();
                    // Calling the post work.
                    worker.DoPostWork();
                    // If the worker is not successful then write output in notification.
                    if (!worker.Success)
                    {
                        reasonPhrase = Path.GetFileName(job.SourcePath ?? job.DestinationPath) + " file synchronization failed";
                        notificationStatus = NotificationStatus.Failed;
                        Log.WriteLog(string.Format("Job {0} failed", job.JobId), Severity.Error, true);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("Job {0} executed successfully", job.JobId), Severity.Info, true);
                        //Adding the job details to the tracker, to avoid duplicate download.
                        if (job.ChangeDirection == (long)ChangeDirection.Upload && job.ItemId > 0)
                        {
                            // Only uploads of items that already have a server ID are tracked, so
                            // the next download of the same item can be recognised as a duplicate.
                            m_downloadJobNeutralizer.AddJob(job);
                        }
                    }

                }
                catch (FolderAlreadyExistsInRemoteException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.FolderAlreadyExistsInRemoteException;
                    Log.WriteLog(string.Format("Job {0} threw exception - {1}", job.JobId, exception),
                        Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (UploadServiceDownException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.UploadServiceDownException;
                    Log.WriteLog(string.Format("Job {0} threw UploadServiceDownException - {1}", job.JobId, exception),
                         Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (VersionConflictException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message ?? "There was a version conflict between server and client";
                    notificationStatus = NotificationStatus.Conflict;
                    Log.WriteLog(string.Format("Job {0} threw conflict exception - {1}", job.JobId, exception), Severity.Warning);
                    logException("executeWorker", exception);
                }
                catch (PermissionDeniedException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Dismissed;
                    Log.WriteLog(string.Format("Job {0} threw exception - {1}", job.JobId, exception), Severity.Error);
                    logException("executeWorker", exception);
                }

                catch (PermissionNotDeterminedException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.PermissionNotDeterminedException;
                    Log.WriteLog(string.Format("Job {0} threw exception - {1}", job.JobId, exception), Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (DoesNotExistException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Dismissed;
                    Log.WriteLog(string.Format("Job {0} threw exception - {1}", job.JobId, exception), Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (UnauthorizedAccessException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.UnauthorizedAccessException;
                    Log.WriteLog(string.Format("Job {0} threw UnauthorizedAccessException exception - {1}", job.JobId, exception),
                        Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (PathTooLongException exception)
                {
                    // PathTooLongException derives from IOException, so this catch must stay above
                    // the IOException catch or it becomes unreachable.
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.PathTooLongException;
                    Log.WriteLog(string.Format("Job {0} threw PathTooLongException exception - {1}", job.JobId, exception),
                        Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (NotPresentinServerException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.NotPresentinServerException;
                    Log.WriteLog(string.Format("Job {0} the server file is not present or renamed - {1}", job.JobId, exception), Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (ObjectNotPresentException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Dismissed;
                    Log.WriteLog(string.Format("Job {0} threw FileNotPresentException - {1}", job.JobId, exception),
                        Severity.Warning);
                    logException("executeWorker", exception);
                }
                catch (NotRecommendedConflictException notRecommendedConflictException)
                {
                    job.RetryCount = 3;
                    reasonPhrase = notRecommendedConflictException.Message;
                    notificationStatus = NotificationStatus.Dismissed;
                    isNotRecommendedConflictON = true;
                    Log.WriteLog(string.Format("Job {0} threw NotRecommendedConflictException - {1}", job.JobId, notRecommendedConflictException),
                        Severity.Warning);
                    logException("executeWorker", notRecommendedConflictException);
                }
                catch (InvalidExtensionException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.InvalidExtensionException;
                    Log.WriteLog(string.Format("Job {0} threw InvalidExtensionException - {1}", job.JobId, exception),
                         Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (SpecialCharectorException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.SpecialCharactarException;
                    Log.WriteLog(string.Format("Job {0} threw SpecialCharectorException - {1}", job.JobId, exception),
                        Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (IOException exception)
                {
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Failed;
                    job.Resolution = ResolutionTable.IOException;
                    Log.WriteLog(string.Format("Job {0} threw IOException - {1}", job.JobId, exception),
                        Severity.Error);
                    logException("executeWorker", exception);
                }
                catch (AlreadyPresentinLocalDBException exception)
                {
                    job.RetryCount = 3;
                    reasonPhrase = exception.Message;
                    notificationStatus = NotificationStatus.Dismissed;
                    Log.WriteLog(string.Format("Job {0} threw AlreadyPresentinLocalDBException - {1}", job.JobId, exception), Severity.Warning);
                }
                catch (Exception exception)
                {
                    reasonPhrase = "Failed";
                    notificationStatus = NotificationStatus.Failed;
                    Log.WriteLog(string.Format("Job {0} threw exception - {1}", job.JobId, exception), Severity.Error);
                    logException("executeWorker", exception);

                }
            }
            finally
            {
                if (!jobSkipped)
                {
                    if (((job.ChangeDirection == (long)ChangeDirection.Download) && ((job.ItemType == (long)ItemType.Folder) || (job.ItemType == (long)ItemType.Container))) || ((job.ChangeDirection == (long)ChangeDirection.Upload) && (job.ItemType == (long)ItemType.Folder)))
                    {
                        /*
                         * The container Monitor was blocked at the beginning 
                         * of the process method to avoid redundant calculation.
                         * Unblocking the container Monitor at the end of the process.
                         */
                        FileComparerMonitor.Instance.UnBlock((long)job.ContainerId);
                    }
                }
            }

            // Runs for every job that reached worker execution, including failures caught above,
            // but not for jobs skipped earlier, which returned already.
            performOpsAfterJobExecution(job, notificationStatus, reasonPhrase, isNotRecommendedConflictON);

            // Only Success counts as true; Conflict and Dismissed outcomes return false.
            return (notificationStatus == NotificationStatus.Success);
        }
        private void logException(string actionDescription, Exception e)
        {
            Trace.TraceError("Exception caught while performing:{0}, Error Message:{1}", actionDescription, e.Message);
            Trace.TraceError(e.StackTrace);
        }

        

        private bool isJobForContainerDeletion(Job j)
        {
            // Matches a container deleted by a download that has reached the PostWork status.
            return (j != null && j.ChangeType == (long)ChangeType.Deleted && j.ChangeDirection == (long)ChangeDirection.Download
                && j.Status == (int)JobStatus.PostWork && j.ItemType == (long)ItemType.Container);
        }

        public void performOpsAfterJobExecution(Job executedJob, NotificationStatus notificationStatus, string reasonPhrase, bool isNotRecommendedConflictON)
        {
            try
            {
                // A successful file upload of a new file gets no notification or container refresh
                // here; every other outcome is reported.
                if (notificationStatus != NotificationStatus.Success || executedJob.ItemType != (long)ItemType.File || executedJob.ChangeDirection != (long)ChangeDirection.Upload ||
                    executedJob.ChangeType != (long)ChangeType.Added)
                {
                    NotificationManager.HandleNotification(executedJob.JobId, new Notification(executedJob, (int)notificationStatus, reasonPhrase));

                    // Container-deletion jobs do not refresh the container state.
                    if (!isJobForContainerDeletion(executedJob))
                    {
                        m_funcToMakeContainerSynced(executedJob.ContainerId);
                    }
                }

                //when the job is not success, i.e. upload fails
                if (notificationStatus != NotificationStatus.Success && executedJob.ItemType == (long)ItemType.File &&
                    executedJob.ChangeDirection == (long)ChangeDirection.Upload && executedJob.ChangeType == (long)ChangeType.Added)
                {
                    // A failed new-file upload stops being tracked both by the neutralizer and in
                    // UploadingFiles, so the same path can be picked up again.
                    var newFilePath = string.IsNullOrEmpty(executedJob.ActionDetails) ? string.Empty : executedJob.ActionDetails.Split('|')[0];
                    if (m_downloadJobNeutralizer.GetJobForLocalPath(newFilePath) != null)
                    {
                        m_downloadJobNeutralizer.RemoveJobForLocalPath(newFilePath);
                    }

                    bool lockTaken = false;
                    HashSet<string> _lock = FileComparerMonitor.Instance.UploadingFiles;
                    try
                    {
                        // lockTaken ensures Exit is called only when Enter actually acquired the
                        // lock on the set.
                        System.Threading.Monitor.Enter(_lock, ref lockTaken);
                        FileComparerMonitor.Instance.UploadingFiles.Remove(newFilePath);
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(_lock);
                    }


                }

                if (notificationStatus != NotificationStatus.Success && executedJob.ItemType == (long)ItemType.File &&
                    executedJob.ChangeDirection == (long)ChangeDirection.Download && executedJob.ChangeType == (long)ChangeType.Added)
                {
                    // Only a failed added-file download flagged as a not-recommended conflict
                    // removes that document's failed notifications.
                    if (isNotRecommendedConflictON)
                    {
                        // Handling Upload/Download Dialog - related to Linked Document to provide option to User for download the same old updated linked version of document from server 
                        SyncFrameworkInitializer.DbHelper.NotificationRepository.DeleteFailedNotificationByDocumentID(
                            executedJob.ItemId,
                            executedJob.UserId);
                    }

                }

                if (notificationStatus == NotificationStatus.Conflict && executedJob.ItemType == (int)ItemType.File)
                {
                    //Handling Upload/Download Dialog - related to Linked Document to provide option to User for download the new document from server
                    SyncFrameworkInitializer.DbHelper.NotificationRepository.DeleteFailedDocumentCreateNotificationByID(executedJob.ItemId, executedJob.ContainerId);
                }
            }
            catch (Exception exception)
            {
                Log.WriteLog(exception, Severity.Error);

                // If post-processing throws for a file upload, the job is deleted and its path
                // tracking is undone in the same way as for a failed upload.
                if (executedJob.ChangeDirection == (long)ChangeDirection.Upload && executedJob.ItemType == (long)ItemType.File)
                {
                    SyncFrameworkInitializer.DbHelper.JobRepository.Delete(executedJob.JobId);
                    var newFilePath = string.IsNullOrEmpty(executedJob.ActionDetails) ? string.Empty : executedJob.ActionDetails.Split('|')[0];
                    if (m_downloadJobNeutralizer.GetJobForLocalPath(newFilePath) != null)
                    {
                        m_downloadJobNeutralizer.RemoveJobForLocalPath(newFilePath);
                    }

                    bool lockTaken = false;
                    HashSet<string> _lock = FileComparerMonitor.Instance.UploadingFiles;
                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref lockTaken);
                        FileComparerMonitor.Instance.UploadingFiles.Remove(newFilePath);
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(_lock);
                    }
                }
            }
        }

        private void UpdateFilePathOfTracker(object sender, UploadJobFilePathChangedEventArgs e)
        {
            // Moves the tracked entry from the old path to the new one; the arguments are passed
            // as new path first, then old.
            m_downloadJobNeutralizer.UpdatePathForTracking(e.NewFilePath, e.OldFilePath);
        }
    }
}

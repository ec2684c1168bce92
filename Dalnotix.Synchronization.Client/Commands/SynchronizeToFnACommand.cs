/*
 * Runs a two-way reconciliation of one container folder and its subfolders when a folder view
 * model triggers this command. Execute starts a background task. That task blocks change detection
 * for the container and calls the recursive worker. The worker first compares the server listing
 * with the local database records and queues download-side jobs. It then compares the physical
 * disk folder with the refreshed records and queues upload-side jobs. Each queued job deletes the
 * matching stored failure notifications. Between phases it polls the container sync status until
 * it reads 3, and afterwards it recurses into each child folder record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Alphaleonis.Win32.Filesystem;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Dalnotix.Synchronization.Framework.Common;


namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Command object with no state besides its CanExecuteChanged subscribers; all sync state lives
    /// in locals of the worker methods, so one instance can run several syncs at once on separate
    /// tasks.
    /// </summary>
    public class SynchronizeToFnACommand : ICommand
    {
        #region Private Data Members
        /// <summary>
        /// Backing delegate for CanExecuteChanged; only the add and remove accessors below replace
        /// it, each through a compare-and-swap loop.
        /// </summary>
        private EventHandler _canExecuteEventHandler;

        #endregion

        #region Commands
        public bool CanExecute(object parameter)
        {
            // Always true, so the command is enabled for any parameter, including null or a
            // non-folder object.
            return true;
        }

        /// <summary>
        /// Custom accessors so that subscribing and unsubscribing from several threads at once
        /// cannot lose a handler, without taking a lock.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Snapshot of the current delegate; each loop pass builds the combined delegate
                // from this snapshot.
                EventHandler initialHandler = _canExecuteEventHandler;
                EventHandler comparandHandler;
                do
                {
                    comparandHandler = initialHandler;
                    EventHandler desiredHandler = (EventHandler)Delegate.Combine(comparandHandler, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the snapshot; it returns the field's actual value, so a mismatch means
                    // another thread changed it and the loop retries with that newer value.
                    initialHandler = Interlocked.CompareExchange(ref _canExecuteEventHandler, desiredHandler, comparandHandler);
                } while (initialHandler != comparandHandler);
            }
            remove
            {
                EventHandler initialHandler = _canExecuteEventHandler;
                EventHandler comparandHandler;
                do
                {
                    comparandHandler = initialHandler;
                    // Same retry pattern as add; Delegate.Remove leaves the delegate unchanged
                    // when the handler is not subscribed, so removing an unknown handler is a
                    // no-op.
                    EventHandler desiredHandler = (EventHandler)Delegate.Remove(comparandHandler, value);
                    initialHandler = Interlocked.CompareExchange(ref _canExecuteEventHandler, desiredHandler, comparandHandler);
                } while (initialHandler != comparandHandler);
            }
        }

        /// <summary>
        /// Returns as soon as the task is started and does not wait for the sync or observe its
        /// outcome; progress is visible only through the log and the queued jobs.
        /// </summary>
        public void Execute(object parameter)
        {
            FolderViewModel foldervm = parameter as FolderViewModel;
            // The cast result is dereferenced inside the lambda, so a null or non-FolderViewModel
            // parameter raises its exception on the task thread, not in Execute.
            Task.Factory.StartNew(() => SynchronizeToFnA(foldervm.ContainerId, foldervm.FolderId));
        }

        /// <summary>
        /// Entry point on the background thread: resolves the container and the active user
        /// settings, then runs the recursive worker while detection for the container is blocked.
        /// </summary>
        private void SynchronizeToFnA(int ContainerId, int FolderId)
        {
            Log.WriteLog(string.Format("Executing SynchronizeToFnA for ContainerId: {0} FolderId: {1}", ContainerId, FolderId), Severity.Info);

            ContainerHelper _conHelper = new ContainerHelper();
            Container container = _conHelper.GetContainerById(ContainerId);

            UserSettingHelper userHelper = new UserSettingHelper();
            UserSettingsProxy userSettings = userHelper.GetActiveUserSetting();
            string localPath = userSettings.LocalPath;
            long userId = userSettings.UserId;
            // Detection stays blocked from here until the unblock call after the catch; because
            // every exception from the worker is caught, the unblock runs whether the sync
            // succeeds or throws.
            _conHelper.BlockContainerFromDetection((int)container.ContainerId);
            try
            {
                SynchronizeToFnA(container, FolderId, localPath, userSettings);
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, not rethrown, so the task always completes
                // normally once it reaches this try.
                Log.WriteLog("SynchronizeToFnA failed", Severity.Info);
                Log.WriteLog(ex, Severity.Error);
            }
            _conHelper.UnblockContainerFromDetection((int)container.ContainerId);
        }

        /// <summary>
        /// Worker for one folder. It runs server-side detection, a status wait, a record reload,
        /// local disk detection and a second wait, then either restarts itself for the same folder
        /// or recurses into each child folder record, depth first.
        /// </summary>
        private void SynchronizeToFnA(Container Container, int FolderId, string LocalPath, UserSettingsProxy userSettings)
        {
            long userId = userSettings.UserId;

            // Fresh helper instances on every call, including each recursive call; nothing is
            // shared between calls besides the container, path and settings arguments.
            ContainerHelper _conHelper = new ContainerHelper();
            LocalFileHelper _locFileHelper = new LocalFileHelper();
            LocalFolderHelper _locFolderHelper = new LocalFolderHelper();
            ContainerItemHelper _conObjHelper = new ContainerItemHelper();
            JobAndNotificationHelper _jobAndNotHelper = new JobAndNotificationHelper();
      
            // Collects server documents that must be downloaded, either new or with a changed
            // revision, so their jobs are created in one batch call.
            IList<IContainerDocument> ReadyDownloadDocuments = new List<IContainerDocument>();

            // Failure notifications are fetched once per call; DeleteFailedNotification below
            // removes them from the store only, and this in-memory list is never pruned, so later
            // lookups in the same call still see them.
            List<Common.Models.Notification> FailureNotificationsList = _jobAndNotHelper.GetFailedNotifications(Container.ContainerId);

            //New folders and documents on Server

            IContainerItems SubFolersAndDocs = _conObjHelper.GetContainerFolderItemLists(Container, FolderId);

            //Set to true when new document or folder is found
            bool TrueForChange = false;

            // Set when a document was renamed on the server and its revision also changed; at the
            // end it makes the method re-run for this same folder instead of recursing.
            bool ToRestartNodeDetection = false;

            // Set by the disk phase whenever an upload job is queued; at the end it forces a
            // reload of the child folder records before recursion.
            bool NewElementsFoundLocally = false;

            #region Detection on Server for NEW Folder & Document, found with name diff (Rename == Delete and Create)

            #region Folders

            #region New or Renamed folders down from Server side

            //Find out all the newly added or renamed folders below the folder being synced
            IEnumerable<IContainerFolder> ModifiedServerFolders = SubFolersAndDocs.Folders;


            #region Detection For REname at UI Client
            // return the immediate child
            Folder[] Local_SubFolders = _locFolderHelper.GetImmediateChildren(Container.ContainerId, FolderId);
            // Used as a 0/1 flag, reset for each outer item; 1 means a counterpart with the same
            // id, or later the same name, was found.
            int isFound;

            // Server folders are matched to local records by id, not by name, so a name mismatch
            // on a shared id counts as a rename rather than as a delete plus a create.
            if (ModifiedServerFolders != null)
            {
                foreach (IContainerFolder ServerFolder in ModifiedServerFolders)
                {
                    isFound = 0;

                    /*if child found on server then iterate all local child and found out if it is there or not*/

                    if (Local_SubFolders != null)
                    {

                        foreach (Folder LocalFolder in Local_SubFolders)
                        {
                            if (LocalFolder.FolderId == ServerFolder.ContainerFolderID)
                            {
                                // if found no need to do anything because nothing get changed
                                isFound = 1;
                                // string.Equals is ordinal and case-sensitive, so a case-only
                                // rename on the server also queues a Modify job.
                                if (!LocalFolder.FolderName.Equals(ServerFolder.FolderName))
                                {
                                    // Default direction for a rename; it stays Download unless
                                    // stored failures show that only uploads of this rename
                                    // failed.
                                    var Change_Direction = SyncDirection.Download;
                                    var FailureNotificationsToBeRemovedList = FailureNotificationsList.FindAll(x =>
                                                                                            x.ChangeType == (long)ChangeType.Modify &&
                                                                                            x.ItemId == ServerFolder.ContainerFolderID &&
                                                                                            x.ItemType == (long)ItemType.Folder);

                                    #region Send Notification if Required
                                    // Picks the direction from earlier Modify failures for this
                                    // folder id. If any failure was a download, the server name is
                                    // downloaded again. If all were uploads, the local name is
                                    // uploaded again. With no failures, the server name is
                                    // downloaded. Example: a single Upload failure leads to an
                                    // Upload job carrying LocalFolder.FolderName.
                                    if (FailureNotificationsToBeRemovedList != null && FailureNotificationsToBeRemovedList.Count > 0)
                                    {
                                        if (FailureNotificationsToBeRemovedList.Find(x => (x.ChangeDirection == (long)SyncDirection.Download)) != null)
                                        {
                                            _jobAndNotHelper.CreateandEnqueJob(ServerFolder.FolderName, ChangeType.Modify, Change_Direction,
                                                                            ItemType.Folder, FolderId, Container.ContainerId,
                                                                            Container.ContainerType, ServerFolder.ContainerFolderID, userId);
                                        }
                                        else
                                        {
                                            Change_Direction = SyncDirection.Upload;
                                            _jobAndNotHelper.CreateandEnqueJob(LocalFolder.FolderName, ChangeType.Modify, Change_Direction,
                                                                            ItemType.Folder, FolderId, Container.ContainerId,
                                                                            Container.ContainerType, ServerFolder.ContainerFolderID, userId);
                                        }
                                        // After the retry job is queued, every matched Modify
                                        // notification for this folder is deleted, whatever its
                                        // direction.
                                        foreach (var FailureNotification in FailureNotificationsToBeRemovedList)
                                        {
                                            _jobAndNotHelper.DeleteFailedNotification(FailureNotification.NotificationId, Container.ContainerId);
                                        }
                                    }
                                    else
                                    {
                                        _jobAndNotHelper.CreateandEnqueJob(ServerFolder.FolderName, ChangeType.Modify, Change_Direction,
                                                                            ItemType.Folder, FolderId, Container.ContainerId,
                                                                            Container.ContainerType, ServerFolder.ContainerFolderID, userId);
                                    }
                                    #endregion
                                    TrueForChange = true;
                                }
                                //return if founds
                                break;
                            }
                        }
                    }
                    // add in the job and notification table if client not found
                    if (isFound == 0)
                    {
                        // The server folder id has no local record, so a Create/Download job is
                        // queued; only earlier failures that were also Create/Download for the
                        // same id are cleared.
                        var FailureNotificationsToBeRemovedList = FailureNotificationsList.FindAll(x =>
                                                                                              x.ChangeType == (long)ChangeType.Create &&
                                                                                              x.ChangeDirection == (long)SyncDirection.Download &&
                                                                                              x.ItemId == ServerFolder.ContainerFolderID &&
                                                                                              x.ItemType == (long)ItemType.Folder);
                        var Change_Direction = SyncDirection.Download;
                        _jobAndNotHelper.CreateandEnqueJob(ServerFolder.FolderName, ChangeType.Create, Change_Direction,
                                                                      ItemType.Folder, FolderId, Container.ContainerId,
                                                                       Container.ContainerType, ServerFolder.ContainerFolderID, userId);
                        if (FailureNotificationsToBeRemovedList != null && FailureNotificationsToBeRemovedList.Count > 0)
                        {
                            foreach (var FailureNotification in FailureNotificationsToBeRemovedList)
                            {
                                _jobAndNotHelper.DeleteFailedNotification(FailureNotification.NotificationId, Container.ContainerId);
                            }
                        }
                        TrueForChange = true;
                    }
                }
            }
            #endregion

            #endregion

            #region Find out deleted folders and Create Jobs for deleting them locally
            // Reverse pass: a local record whose id is absent from the server listing gets a
            // Delete/Download job that removes it locally. If the server returned no folder list,
            // every local record takes this path.
            if (Local_SubFolders != null)
            {
                foreach (Folder LocalFolder in Local_SubFolders)
                {
                    isFound = 0;
                    if (ModifiedServerFolders != null)
                    {
                        foreach (IContainerFolder ServerFolder in ModifiedServerFolders)
                        {
                            if (LocalFolder.FolderId == ServerFolder.ContainerFolderID)
                            {
                                isFound = 1;
                                break;
                            }
                        }
                    }
                    if (isFound == 0)
                    {
                        var FailureNotificationsToBeRemovedList = FailureNotificationsList.FindAll(x =>
                                                                                            x.ChangeType == (long)ChangeType.Delete &&
                                                                                            x.ChangeDirection == (long)SyncDirection.Download &&
                                                                                            x.ItemId == LocalFolder.FolderId &&
                                                                                             x.ItemType == (long)ItemType.Folder);
                        var Change_Direction = SyncDirection.Download;
                        // The job is named by the local folder name and carries the local
                        // FolderId, since no server item exists to take them from.
                        _jobAndNotHelper.CreateandEnqueJob(LocalFolder.FolderName, ChangeType.Delete, Change_Direction,
                                                                      ItemType.Folder, FolderId, Container.ContainerId,
                                                                     Container.ContainerType, LocalFolder.FolderId, userId);
                        if (FailureNotificationsToBeRemovedList != null && FailureNotificationsToBeRemovedList.Count > 0)
                        {
                            foreach (var FailureNotification in FailureNotificationsToBeRemovedList)
                            {
                                _jobAndNotHelper.DeleteFailedNotification(FailureNotification.NotificationId, Container.ContainerId);
                            }
                        }
                        TrueForChange = true;
                    }

                }
            }
            #endregion

            #endregion

            #region Documents

            #region New or Renamed Documents

            //Find out all the newly added documents in the folder being synced
            IEnumerable<IContainerDocument> ModifiedServerDocuments = SubFolersAndDocs.Documents;

            // Local document records for this folder; they are reused by the reverse document pass
            // and by the disk phase unless they are reloaded after the first wait.
            var Local_Documents = _locFileHelper.GetByContainerAndFolderIds(Container.ContainerId, FolderId);
            if (ModifiedServerDocuments != null)
            {
                // Documents are matched by id, as folders are; the inner loop breaks at the first
                // match in every branch, so each server document is handled at most once.
                foreach (IContainerDocument ServerDocumnet in ModifiedServerDocuments)
                {
                    isFound = 0;
                    if (Local_Documents != null)
                    {
                        foreach (var LocalDocument in Local_Documents)
                        {
                            if (LocalDocument.DocumentId == ServerDocumnet.ContainerDocumentID)
                            {
                                isFound = 1;
                                // Rename case, handled like folder renames; a revision change on a
                                // renamed document also sets the restart flag, because this call
                                // queues only the rename job, not a download.
                                if (!LocalDocument.DocumentName.Equals(ServerDocumnet.DocumentName))
                                {
                                    if (LocalDocument.RevisionNumber != ServerDocumnet.RevisionNumber)
                                    {
                                        ToRestartNodeDetection = true;
                                    }
                                    var Change_Direction = SyncDirection.Download;
                                    var FailureNotificationsToBeRemovedList = FailureNotificationsList.FindAll(x =>
                                                                                           x.ChangeType == (long)ChangeType.Modify &&
                                                                                           x.ItemId == ServerDocumnet.ContainerDocumentID &&
                                                                                           x.ItemType == (long)ItemType.File);
                                    #region Send Notification if Required
                                    if (FailureNotificationsToBeRemovedList != null && FailureNotificationsToBeRemovedList.Count > 0)
                                    {
                                        if (FailureNotificationsToBeRemovedList.Find(x => (x.ChangeDirection == (long)SyncDirection.Download)) != null)
                                        {
                                            _jobAndNotHelper.CreateandEnqueJob(ServerDocumnet.DocumentName, ChangeType.Modify, Change_Direction,
                                                                            ItemType.File, FolderId, Container.ContainerId,
                                                                            Container.ContainerType, ServerDocumnet.ContainerDocumentID, userId);
                                        }
                                        else
                                        {
                                            Change_Direction = SyncDirection.Upload;
                                            _jobAndNotHelper.CreateandEnqueJob(LocalDocument.DocumentName, ChangeType.Modify, Change_Direction,
                                                                            ItemType.File, FolderId, Container.ContainerId,
                                                                            Container.ContainerType, ServerDocumnet.ContainerDocumentID, userId);
                                        }
                                        foreach (var FailureNotification in FailureNotificationsToBeRemovedList)
                                        {
                                            _jobAndNotHelper.DeleteFailedNotification(FailureNotification.NotificationId, Container.ContainerId);
                                        }
                                    }
                                    else
                                    {
                                        _jobAndNotHelper.CreateandEnqueJob(ServerDocumnet.DocumentName, ChangeType.Modify, Change_Direction,
                                                                          ItemType.File, FolderId, Container.ContainerId,
                                                                          Container.ContainerType, ServerDocumnet.ContainerDocumentID, userId);
                                    }
                                    #endregion
                                    TrueForChange = true;
                                    break;
                                }
                                else
                                {
                                    // Same name: the document is only batched for download when
                                    // the revision numbers differ; equal name and revision means
                                    // it is up to date and nothing is queued.
                                    if (LocalDocument.RevisionNumber != ServerDocumnet.RevisionNumber)
                                    {
                                        ReadyDownloadDocuments.Add(ServerDocumnet);
                                        TrueForChange = true;
                                    }
                                    break;
                                }

                            }

                        }
                    }
                    // No local record with this id, so the document is new and joins the download
                    // batch instead of getting an individual job.
                    if (isFound == 0)
                    {
                        ReadyDownloadDocuments.Add(ServerDocumnet);
                        TrueForChange = true;
                    }

                }
                // Runs only when the server returned a document list. CreateDownloadJobs receives
                // the whole batch in one call, and then the stale download failures for the
                // batched ids are cleared.
                if (ReadyDownloadDocuments != null && ReadyDownloadDocuments.Count > 0)
                {
                    // Create the jobs to download the renamed file if user has configured to download
                    _conObjHelper.CreateDownloadJobs(ReadyDownloadDocuments);
                    // Filtered once across all files to Create/Download failures, then narrowed
                    // per batched document by ItemId; failures for documents outside the batch are
                    // left in place.
                    var downloadCreateNotifications = FailureNotificationsList.FindAll(x =>
                                                                          x.ChangeType == (long)ChangeType.Create &&
                                                                          x.ChangeDirection == (long)SyncDirection.Download
                                                                          && x.ItemType == (long)ItemType.File);
                    if (downloadCreateNotifications != null && downloadCreateNotifications.Count > 0)
                    {
                        foreach (var documentToBeDownloaded in ReadyDownloadDocuments)
                        {
                            var documentDownloadNotifications = downloadCreateNotifications.FindAll(x =>
                                                                x.ItemId == documentToBeDownloaded.ContainerDocumentID);
                            if (documentDownloadNotifications != null && documentDownloadNotifications.Count > 0)
                            {
                                foreach (Common.Models.Notification Notif in documentDownloadNotifications)
                                {
                                    _jobAndNotHelper.DeleteFailedNotification(Notif.NotificationId, Container.ContainerId);
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region Find out deleted Documents

            // Reverse pass for documents: a local record with no server document of the same id
            // gets a Delete/Download job carrying the local DocumentId and name.
            if (Local_Documents != null)
            {
                foreach (var LocalDocument in Local_Documents)
                {
                    isFound = 0;
                    if (ModifiedServerDocuments != null)
                    {
                        foreach (IContainerDocument ServerDocumnet in ModifiedServerDocuments)
                        {
                            if (LocalDocument.DocumentId == ServerDocumnet.ContainerDocumentID)
                            {
                                isFound = 1;
                                break;
                            }
                        }
                    }
                    if (isFound == 0)
                    {
                        var FailureNotificationsToBeRemovedList = FailureNotificationsList.FindAll(x =>
                                                                      x.ChangeType == (long)ChangeType.Delete &&
                                                                      x.ChangeDirection == (long)SyncDirection.Download &&
                                                                      x.ItemId == LocalDocument.DocumentId &&
                                                                       x.ItemType == (long)ItemType.File);
                        var Change_Direction = SyncDirection.Download;
                        _jobAndNotHelper.CreateandEnqueJob(LocalDocument.DocumentName, ChangeType.Delete, Change_Direction,
                                                                      ItemType.File, FolderId, Container.ContainerId,
                                                                      Container.ContainerType, LocalDocument.DocumentId, userId);
                        if (FailureNotificationsToBeRemovedList != null && FailureNotificationsToBeRemovedList.Count > 0)
                        {
                            foreach (var FailureNotification in FailureNotificationsToBeRemovedList)
                            {
                                _jobAndNotHelper.DeleteFailedNotification(FailureNotification.NotificationId, Container.ContainerId);
                            }
                        }
                        TrueForChange = true;
                    }
                }
            }



            #endregion

            #endregion

            #endregion
            // Blocks this background thread, with no timeout, until the container sync status
            // query returns 3, polling every 10000 ms (10 s), so the jobs queued above settle
            // before the disk is compared.
            while (true) //monitoring file transfer progress, that will end when all transfer done.
            {
                if (_conHelper.GetContainerSyncStatus((int)Container.ContainerId) == 3)
                {
                    break;
                }
                Thread.Sleep(10000);
            }
            // Reloaded only if a server-side job was queued, so the disk comparison below matches
            // against records that reflect those jobs rather than the stale arrays.
            if (TrueForChange)
            {
                Local_SubFolders = null;
                Local_SubFolders = _locFolderHelper.GetImmediateChildren(Container.ContainerId, FolderId);
                Local_Documents = null;
                Local_Documents = _locFileHelper.GetByContainerAndFolderIds(Container.ContainerId, FolderId);
            }

            #region Detection NEW Folder & Document Added at UI Client


            #region Finding out New Folders
            // Disk path of this folder as resolved from the database; an empty result skips the
            // whole disk phase, though the second wait and the recursion still run.
            string Parent_Folder_Path = _locFolderHelper.LocalFolderPath(Container.ContainerId,FolderId);
            DirectoryInfo Parent_Folder = null;

            if (Parent_Folder_Path != string.Empty)
            {
                Parent_Folder = new DirectoryInfo(Parent_Folder_Path);
            }

            if (Parent_Folder != null)
            {

                #region Find new folders Created at Client

                // Immediate child directories only; deeper levels are reached through the
                // recursive calls for each child record.
                var physicalFolders = Parent_Folder.GetDirectories();
                if (physicalFolders != null)
                {

                    foreach (var LocalPhysicalFolder in physicalFolders)
                    {
                        int found = 0;
                        // Checking for all the regitesterd folder
                        if (LocalPhysicalFolder.FullName.Remove(0, userSettings.LocalPath.Length).Contains(".unsynced"))
                        {
                            found = 1;
                        }
                        else if (Local_SubFolders != null)
                        {
                            // Disk folders carry no id, so they are matched to records by exact,
                            // case-sensitive name only.
                            foreach (var LocalFolder in Local_SubFolders)
                            {
                                if (LocalFolder.FolderName.Equals(LocalPhysicalFolder.Name))
                                {
                                    found = 1;
                                    break;
                                }
                            }
                        }
                        // Unregistered disk folder: a Create/Upload job is queued with the full
                        // path as its name argument and item id 0, because it has no server id
                        // yet.
                        if (found == 0)
                        {
                            // remove Duplicat records from database.
                            var Failure_Notification_ToBe_Removed_Folder = FailureNotificationsList.FindAll
                                                                        (x => x.ChangeType == (long)ChangeType.Create
                                                                        && x.ItemId == (long)0
                                                                        && x.ItemType == (long)ItemType.Folder
                                                                        && x.ChangeDirection == (long)SyncDirection.Upload
                                                                        && x.ActionDetails.Equals(LocalPhysicalFolder.FullName));

                            _jobAndNotHelper.CreateandEnqueJob(LocalPhysicalFolder.FullName, ChangeType.Create, SyncDirection.Upload,
                                                                      ItemType.Folder, FolderId, Container.ContainerId,
                                                                      Container.ContainerType, 0, userId);
                            if (Failure_Notification_ToBe_Removed_Folder != null && Failure_Notification_ToBe_Removed_Folder.Count > 0)
                            {
                                foreach (var finalFailureNotification in Failure_Notification_ToBe_Removed_Folder)
                                {
                                    _jobAndNotHelper.DeleteFailedNotification(finalFailureNotification.NotificationId, Container.ContainerId);
                                }
                            }

                            NewElementsFoundLocally = true;
                        }
                    }
                }

                #endregion


                #region Find out locally deleted folders
                // Reverse disk pass: a folder record with no disk folder of the same name gets a
                // Delete/Upload job so the server copy is removed.
                if (Local_SubFolders != null)
                {
                    foreach (Folder LocalFolder in Local_SubFolders)
                    {
                        int found = 0;
                        if (physicalFolders != null)
                        {
                            foreach (var LocalPhysicalFolder in physicalFolders)
                            {
                                if (LocalFolder.FolderName.Equals(LocalPhysicalFolder.Name))
                                {
                                    found = 1;
                                    break;
                                }
                            }
                        }
                        if (found == 0)
                        {
                            // remove Duplicat records from database.
                            var Failure_Notification_ToBe_Removed_Folder = FailureNotificationsList.FindAll
                                                                        (x => x.ChangeType == (long)ChangeType.Delete
                                                                        && x.ItemId == (long)0
                                                                        && x.ItemType == (long)ItemType.Folder
                                                                        && x.ChangeDirection == (long)SyncDirection.Upload
                                                                        && x.ActionDetails.Equals(Path.Combine(LocalPath, Container.ContainerName, LocalFolder.FolderRelativePath)));

                            // Path rebuilt from settings and record, e.g. LocalPath "D:\Sync",
                            // container "Team" and relative path "Docs\Old" give
                            // "D:\Sync\Team\Docs\Old"; the same string is used for the failure
                            // lookup above, so both must be built identically.
                            _jobAndNotHelper.CreateandEnqueJob(Path.Combine(LocalPath, Container.ContainerName, LocalFolder.FolderRelativePath), ChangeType.Delete, SyncDirection.Upload,
                                                                      ItemType.Folder, FolderId, Container.ContainerId,
                                                                      Container.ContainerType, LocalFolder.FolderId, userId);
                            if (Failure_Notification_ToBe_Removed_Folder != null && Failure_Notification_ToBe_Removed_Folder.Count > 0)
                            {
                                foreach (var finalFailureNotification in Failure_Notification_ToBe_Removed_Folder)
                                {
                                    _jobAndNotHelper.DeleteFailedNotification(finalFailureNotification.NotificationId, Container.ContainerId);
                                }
                            }

                            NewElementsFoundLocally = true;
                        }
                    }
                }
                #endregion

                #endregion
                #region Finding out New Files

                // Immediate files only, in the same directory whose subfolders were listed above.
                FileInfo[] Files = Parent_Folder.GetFiles();

                // New File Found
                if (Files != null)
                {
                    foreach (FileInfo LocalPhysicalDocument in Files)
                    {
                        int found = 0;
                        if (Local_Documents != null)
                        {
                            foreach (var LocalDocument in Local_Documents)
                            {
                                // Files are matched to document records by exact, case-sensitive
                                // name, since disk files carry no document id.
                                if (LocalDocument.DocumentName.Equals(LocalPhysicalDocument.Name))
                                {
                                    found = 1;
                                    break;
                                }
                            }
                        }


                        // Unregistered file: a Create/Upload job with the full path and item id 0,
                        // with failures matched by path and ItemId 0, the same scheme as for new
                        // folders.
                        if (found == 0)
                        {
                            var Failure_Notification_ToBe_Removed_Doc = FailureNotificationsList.FindAll(x => x.ChangeType == (long)ChangeType.Create
                                                                        && x.ItemId == (long)0
                                                                        && x.ItemType == (long)ItemType.File
                                                                        && x.ChangeDirection == (long)SyncDirection.Upload
                                                                        && x.ActionDetails.Equals(LocalPhysicalDocument.FullName));


                            _jobAndNotHelper.CreateandEnqueJob(LocalPhysicalDocument.FullName, ChangeType.Create, SyncDirection.Upload,
                                                                          ItemType.File, FolderId, Container.ContainerId,
                                                                          Container.ContainerType, 0, userId);

                            if (Failure_Notification_ToBe_Removed_Doc != null && Failure_Notification_ToBe_Removed_Doc.Count > 0)
                            {
                                foreach (var finalFailureNotification in Failure_Notification_ToBe_Removed_Doc)
                                {
                                    _jobAndNotHelper.DeleteFailedNotification(finalFailureNotification.NotificationId, Container.ContainerId);
                                }
                            }

                            NewElementsFoundLocally = true;
                        }
                    }
                }

                #endregion
                #region Finding out Locally Deleted and Modified Files
                // For each document record, a same-named file on disk is checked for content
                // changes, and a record with no file on disk is treated as locally deleted.
                if (Local_Documents != null)
                {
                    foreach (var LocalDocument in Local_Documents)
                    {
                        int found = 0;
                        // Check for File existance
                        if (Files != null)
                        {
                            foreach (var LocalPhysicalDocument in Files)
                            {
                                if (LocalDocument.DocumentName.Equals(LocalPhysicalDocument.Name))
                                {
                                    found = 1;
                                    // The stored ItemHash is compared with a hash freshly computed
                                    // from the file; equal hashes mean unchanged and the search
                                    // simply stops.
                                    if (LocalDocument.ItemHash.Equals(Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.ComputeHash(LocalPhysicalDocument.FullName)))
                                    {
                                        break;
                                    }

                                    // Remove all the duplicate failure notifications
                                    var Failure_Notification_ToBe_Removed_doc = FailureNotificationsList.FindAll
                                        (x => x.ChangeType == (long)ChangeType.Create
                                        && x.ItemId == LocalDocument.DocumentId
                                        && x.ItemType == (long)ItemType.File
                                        && x.ChangeDirection == (long)SyncDirection.Upload);

                                    // Changed content is queued as Create/Upload carrying the
                                    // existing DocumentId, not item id 0, and its stale failures
                                    // are matched by that id rather than by path.
                                    _jobAndNotHelper.CreateandEnqueJob(LocalPhysicalDocument.FullName, ChangeType.Create, SyncDirection.Upload,
                                                                           ItemType.File, FolderId, Container.ContainerId,
                                                                          Container.ContainerType, LocalDocument.DocumentId, userId);
                                    if (Failure_Notification_ToBe_Removed_doc != null && Failure_Notification_ToBe_Removed_doc.Count > 0)
                                    {
                                        foreach (var finalFailureNotification in Failure_Notification_ToBe_Removed_doc)
                                        {
                                            _jobAndNotHelper.DeleteFailedNotification(finalFailureNotification.NotificationId, Container.ContainerId);
                                        }
                                    }
                                    NewElementsFoundLocally = true;
                                    break;
                                }
                            }
                        }
                        // No file of this name on disk, so a Delete/Upload job is queued with the
                        // path LocalPath\ContainerName\FolderRelativePath\DocumentName and the
                        // record's DocumentId.
                        if (found == 0)
                        {
                            // Prior Delete/Upload file failures are looked up by ItemId 0 and
                            // ActionDetails equal to the combined path built the same way as the
                            // job path below.
                            var Failure_Notification_ToBe_Removed_Doc = FailureNotificationsList.FindAll(x => x.ChangeType == (long)ChangeType.Delete
                                                                        && x.ItemId == (long)0
                                                                        && x.ItemType == (long)ItemType.File
                                                                        && x.ChangeDirection == (long)SyncDirection.Upload
                                                                        && x.ActionDetails.Equals(Path.Combine(LocalPath, Container.ContainerName,
                                                                                                                 LocalDocument.FolderRelativePath, LocalDocument.DocumentName)));

                            _jobAndNotHelper.CreateandEnqueJob(Path.Combine(LocalPath, Container.ContainerName,
                                                                                 LocalDocument.FolderRelativePath, LocalDocument.DocumentName),
                                                                          ChangeType.Delete, SyncDirection.Upload,
                                                                          ItemType.File, FolderId, Container.ContainerId,
                                                                          Container.ContainerType, LocalDocument.DocumentId, userId);

                            if (Failure_Notification_ToBe_Removed_Doc != null && Failure_Notification_ToBe_Removed_Doc.Count > 0)
                            {
                                foreach (var finalFailureNotification in Failure_Notification_ToBe_Removed_Doc)
                                {
                                    _jobAndNotHelper.DeleteFailedNotification(finalFailureNotification.NotificationId, Container.ContainerId);
                                }
                            }

                            NewElementsFoundLocally = true;
                        }
                    }
                }
                #endregion
            }

            // Second blocking poll, same rule as the first: waits for status 3 so the uploads
            // queued above have run before child records are read for recursion.
            while (true) //monitoring file transfer progress, that will end when all transfer done.
            {
                if (_conHelper.GetContainerSyncStatus((int)Container.ContainerId) == 3)
                {
                    break;
                }
                Thread.Sleep(10000);
            }
            #endregion

            #region Recursive logic

            // The restart re-runs the whole method for this same folder and returns; the child
            // folders are then visited by that re-run, not by this call.
            if (ToRestartNodeDetection) // This is done on account of revised documents since local doucment will be created first it will rename
            {
                SynchronizeToFnA(Container, FolderId,LocalPath,userSettings);
                return;
            }
            else if (NewElementsFoundLocally)
            {
               
                // Reloaded so that folders registered by the uploads above are included in the
                // recursion; otherwise the list from the post-server reload, or the first read, is
                // used.
                Local_SubFolders = null;
                Local_SubFolders = _locFolderHelper.GetImmediateChildren(Container.ContainerId, FolderId);
            }
            // Depth-first recursion into each immediate child record. Each child call repeats both
            // detection phases and both waits, so the number of waits grows with the number of
            // folders in the tree.
            if (Local_SubFolders != null && Local_SubFolders.Length > 0)
            {
                foreach (Folder SubFolder in Local_SubFolders)
                {
                    SynchronizeToFnA(Container, (int)SubFolder.FolderId,LocalPath,userSettings);
                }
            }
            #endregion
        }
        #endregion
    }
}

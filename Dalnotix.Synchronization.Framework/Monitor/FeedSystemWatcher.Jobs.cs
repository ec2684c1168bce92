/*
 * Turns the server's change feed into download jobs. Each change is skipped when its container is
 * not in the local database or when hasDuplicateUploadJobInQue matches it. Otherwise a Job is
 * built and getActionDetails fills its ActionDetails from the server's current details of the
 * item. A change with empty details is logged and dropped, and a failure on one change is logged
 * before moving on to the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    public partial class FeedSystemWatcher
    {
        /// <summary>
        /// Queues a download job per change of the server; the workers (see WorkerFactory) apply them to the local folder.
        /// ActionDetails: containers and folders: the (new) name; files: the (new) name, or "local path|download path|revision number"
        /// for a new or changed file.
        /// </summary>
        private void createAndEnqueueJobs(IEnumerable<IChangeItem> changes, int userId, IDataBaseIO dbHelper)
        {
            // Only creates that return a positive result are counted, so skipped, ignored and
            // failed changes are left out of the final log line.
            int queued = 0;
            foreach (IChangeItem ci in changes)
            {
                try
                {
                    Container container = dbHelper.ContainerRepository.GetById(ci.ParentID);
                    // The change's ParentID serves as the container id, both here and in
                    // getActionDetails.
                    if (container == null || hasDuplicateUploadJobInQue(ci, dbHelper.JobRepository))
                        continue;

                    // The job starts as Waiting_In_Queue with download direction. The change's
                    // UserId is kept when it is positive; otherwise the userId argument is used.
                    Job job = new Job
                    {
                        UserId = ci.UserId > 0 ? ci.UserId : userId,
                        ContainerId = container.ContainerId,
                        ContainerType = container.ContainerType,
                        RootFolderId = ci.RootFolderId,
                        ParentId = ci.ParentFolderID,
                        ItemId = ci.ItemId,
                        ItemType = ci.ItemType,
                        ChangeType = ci.ActivityType,
                        ChangeDirection = (long)ChangeDirection.Download,
                        Status = (long)JobStatus.Waiting_In_Queue
                    };
                    // For a new or changed file, this call also overwrites job.ParentId.
                    job.ActionDetails = getActionDetails(ci, container, job, dbHelper);
                    if (string.IsNullOrEmpty(job.ActionDetails))
                    {
                        Log.WriteLog(string.Format("Change ignored, the item is no more on the server: {0} {1} {2}", (ItemType)ci.ItemType, (ChangeType)ci.ActivityType, ci.ItemId));
                        continue;
                    }

                    // ChangeContainerStatus is handed to the repository as a callback. A result
                    // above zero counts as queued.
                    if (dbHelper.JobRepository.Create(job, dbHelper.ContainerRepository.ChangeContainerStatus) > 0)
                        queued++;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                    Trace.TraceError("Failed to queue the change of item {0} in container {1}! Error Message:{2}", ci.ItemId, ci.ParentID, ex.Message);
                }
            }
            Log.WriteLog(string.Format("{0}# of jobs queued from remote fs changes.", queued));
        }

        /// <summary>
        /// The ActionDetails of the job of a change, from the item's details on the server (null when the item is gone);
        /// for a deleted item, its name here.
        /// </summary>
        private static string getActionDetails(IChangeItem ci, Container container, Job job, IDataBaseIO dbHelper)
        {
            var provider = SyncFrameworkInitializer.Provider;
            ChangeType changeType = (ChangeType)ci.ActivityType;
            switch ((ItemType)ci.ItemType)
            {
                case ItemType.Container:
                    if (changeType == ChangeType.Renamed)
                    {
                        // Only a rename asks the server; other container changes keep the locally
                        // stored name.
                        IContainer remoteContainer = provider.GetContainerDetails(ci.ParentID, (int)container.ContainerType);
                        return remoteContainer == null ? null : remoteContainer.ContainerName;
                    }
                    return container.ContainerName;

                case ItemType.Folder:
                    // A deleted folder takes its name from the local record, or its id as text
                    // when there is no record. The result is never empty, so the delete is always
                    // queued.
                    if (changeType == ChangeType.Deleted)
                    {
                        Folder folder = dbHelper.FolderRepository.GetByIdAndContainerId(ci.ItemId, ci.ParentID);
                        return folder == null ? ci.ItemId.ToString() : folder.FolderName;
                    }
                    IContainerFolder remoteFolder = provider.GetFolderDetails(ci.ParentID, ci.ItemId);
                    return remoteFolder == null ? null : remoteFolder.FolderName;

                case ItemType.File:
                    // A deleted file follows the same rule as a deleted folder: its local name, or
                    // its id as text, so the delete is never dropped.
                    if (changeType == ChangeType.Deleted)
                    {
                        Document document = dbHelper.DocumentRepository.GetByContainerIdAndId(ci.ParentID, ci.ItemId);
                        return document == null ? ci.ItemId.ToString() : document.DocumentName;
                    }
                    IContainerDocument remoteDocument = provider.GetDocumentDetails(ci.ParentID, (int)container.ContainerType, ci.ItemId);
                    if (remoteDocument == null)
                        return null;
                    // A renamed or moved file needs only its new name, with no download path or
                    // revision.
                    if (changeType == ChangeType.Renamed || changeType == ChangeType.Moved)
                        return remoteDocument.DocumentName;

                    // The server's folder replaces the change's ParentFolderID as the job's
                    // parent.
                    job.ParentId = remoteDocument.ContainerFolderID;
                    UserSetting setting = dbHelper.UserSettingRepository.GetActiveUserSetting();
                    // The server separates folder levels with ' >> '. For example, path 'A >> B'
                    // and document 'x.pdf' in container 'C' under root R become R\C\A\B\x.pdf on
                    // Windows.
                    string filePath = Path.Combine(setting.LocalPath, container.ContainerName,
                        (remoteDocument.PathName ?? string.Empty).Replace(" >> ", Path.DirectorySeparatorChar.ToString()), remoteDocument.DocumentName);
                    // The same path fills both the local and download fields, followed by the
                    // revision, e.g. 'R\C\x.pdf|R\C\x.pdf|3'.
                    return string.Format("{0}|{0}|{1}", filePath, remoteDocument.RevisionNumber);
            }
            // Any other item type yields null, so the change is logged and ignored.
            return null;
        }
    }
}

namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System.Collections.Generic;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using Dalnotix.Synchronization.Framework.Common;

    /// <summary>
    /// Resolves version conflicts as the user chooses: keep the local version (upload it over the
    /// server version) or keep the server version (download it over the local version).
    /// </summary>
    public sealed class ConflictResolutionHelper : BaseHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConflictResolutionHelper" /> class.
        /// </summary>
        public ConflictResolutionHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        public bool UploadLocalVersion(NotificationProxy notification)
        {
            return uploadLocalVersion(notification.Notification);
        }

        public bool DownloadServerVersion(NotificationProxy notification)
        {
            return downloadServerVersion(notification.Notification);
        }

        /// <summary>
        /// Keeps the local version of every conflict of a container (of every container for -1).
        /// </summary>
        public void UploadAllLocalVersion(long containerId)
        {
            // Each conflict is handled on its own; a failed one neither stops the loop nor is
            // reported.
            foreach (Notification conflict in getConflicts(containerId))
            {
                uploadLocalVersion(conflict);
            }
        }

        /// <summary>
        /// Keeps the server version of every conflict of a container (of every container for -1).
        /// </summary>
        public void DownloadAllServerVersion(long containerId)
        {
            foreach (Notification conflict in getConflicts(containerId))
            {
                downloadServerVersion(conflict);
            }
        }

        /// <summary>
        /// Keeps the local version of the conflict raised by a job.
        /// </summary>
        public bool UploadLocalVersionByJobId(long jobId)
        {
            Notification conflict = getConflictByJobId(jobId);
            // No conflict for the job, or a job whose notification is not Conflicted, gives false
            // without any server call.
            return conflict != null && uploadLocalVersion(conflict);
        }

        /// <summary>
        /// Keeps the server version of the conflict raised by a job.
        /// </summary>
        public bool DownloadServerVersionByJobId(long jobId)
        {
            Notification conflict = getConflictByJobId(jobId);
            return conflict != null && downloadServerVersion(conflict);
        }

        /// <summary>
        /// Queues an upload of the local item; the local copy is taken to stand on the latest server
        /// revision, so that the upload replaces it instead of conflicting again.
        /// </summary>
        private bool uploadLocalVersion(Notification conflict)
        {
            string localPath = new NotificationHelper().GetItemLocalPath(conflict);
            if (string.IsNullOrEmpty(localPath))
            {
                Log.WriteLog(string.Format("Local path of conflict {0} not found, local version not uploaded", conflict.NotificationId), Severity.Warning);
                return false;
            }

            // The stored revision is raised to the server revision before the upload is queued, so
            // that the upload replaces the server version instead of conflicting again. Reversing
            // the order would let the job run on the old revision.
            Document document = database.DocumentRepository.GetByContainerIdAndId(conflict.ContainerId, conflict.ItemId);
            if (document != null)
            {
                // Container, type and item ids are cast to int for the provider call.
                IContainerDocument serverDocument = Provider.GetDocumentDetails((int)conflict.ContainerId, (int)conflict.ContainerType, (int)conflict.ItemId);
                if (serverDocument != null && serverDocument.RevisionNumber != document.RevisionNumber)
                {
                    document.RevisionNumber = serverDocument.RevisionNumber;
                    database.DocumentRepository.Update(document);
                }
            }

            // The conflict is removed only after the job is queued; when queuing fails the
            // notification stays, so the user can choose again.
            if (!new JobAndNotificationHelper().CreateandEnqueJob(localPath, ChangeType.Create, SyncDirection.Upload, (ItemType)conflict.ItemType,
                conflict.ParentId, conflict.ContainerId, conflict.ContainerType, conflict.ItemId, conflict.UserId))
            {
                return false;
            }

            return removeConflict(conflict);
        }

        /// <summary>
        /// Queues a download of the latest server version of the item.
        /// </summary>
        private bool downloadServerVersion(Notification conflict)
        {
            IContainerDocument serverDocument = Provider.GetDocumentDetails((int)conflict.ContainerId, (int)conflict.ContainerType, (int)conflict.ItemId);
            if (serverDocument == null)
            {
                Log.WriteLog(string.Format("Document {0} of conflict {1} not found on the server, server version not downloaded", conflict.ItemId, conflict.NotificationId), Severity.Warning);
                return false;
            }

            // the local version is given up: taken as the synchronized one, the download replaces it instead of keeping a copy
            Document document = database.DocumentRepository.GetByContainerIdAndId(conflict.ContainerId, conflict.ItemId);
            string localPath = new NotificationHelper().GetItemLocalPath(conflict);
            // Storing the hash of the local file marks it as the synchronized copy, so the
            // download overwrites it. Without a local file or a document row nothing is stored.
            if (document != null && System.IO.File.Exists(localPath))
            {
                document.ItemHash = FileDirectoryPath.ComputeHash(localPath);
                database.DocumentRepository.Update(document);
            }

            // The download is queued before the notification is deleted; the result tells only
            // whether the notification was deleted.
            new ContainerItemHelper().CreateDownloadJobs(new List<IContainerDocument> { serverDocument });
            return removeConflict(conflict);
        }

        private bool removeConflict(Notification conflict)
        {
            // The delete is filtered by Conflicted status and container, so a notification whose
            // status changed meanwhile is not removed. It returns true only when a row went.
            return database.NotificationRepository.Delete(conflict.NotificationId, NotificationStatus.Conflicted, conflict.ContainerId) > 0;
        }

        private Notification getConflictByJobId(long jobId)
        {
            Notification notification = database.NotificationRepository.GetNotificationByJobId((int)jobId);
            // The job id is cast to int for the lookup.
            return notification != null && notification.Status == (long)NotificationStatus.Conflicted ? notification : null;
        }

        private IEnumerable<Notification> getConflicts(long containerId)
        {
            // Any id of 0 or below, not only -1, selects the conflicts of every container.
            return containerId > 0
                ? database.NotificationRepository.GetAllConflictNotificationsByContainerId(containerId)
                : database.NotificationRepository.GetAllConflictNotifications();
        }
    }
}

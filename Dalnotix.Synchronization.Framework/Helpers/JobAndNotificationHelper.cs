namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// Queues jobs asked for by the user interface and clears the failures they replace.
    /// </summary>
    public sealed class JobAndNotificationHelper : BaseHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobAndNotificationHelper" /> class.
        /// </summary>
        public JobAndNotificationHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        /// <summary>
        /// Gets the failed notifications of a container.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns>The failed notifications.</returns>
        public List<Notification> GetFailedNotifications(long containerId)
        {
            // ToList copies the results into a new list, so the caller can change or keep it
            // without touching the repository's sequence.
            return database.NotificationRepository.GetFailedNotificationListByContainer(containerId).ToList();
        }

        /// <summary>
        /// Creates a pending job and puts it in the job queue.
        /// </summary>
        /// <param name="actionDetails">Local path of the item to upload, or name of the server item.</param>
        /// <param name="changeType">The change to apply.</param>
        /// <param name="changeDirection">Upload (to the server) or download (to the local folder).</param>
        /// <param name="itemType">Folder or file.</param>
        /// <param name="parentId">The folder holding the item.</param>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerType">The container type.</param>
        /// <param name="itemId">The server id of the item, 0 when it is not on the server yet.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>True when the job is queued (or the same job is queued already).</returns>
        public bool CreateandEnqueJob(string actionDetails, ChangeType changeType, SyncDirection changeDirection, ItemType itemType, long parentId, long containerId, long containerType, long itemId, long userId)
        {
            // RootFolderId takes the user id here. ToJob below copies it from the notification
            // instead.
            var job = new Job
            {
                UserId = userId,
                ContainerId = containerId,
                ContainerType = containerType,
                RootFolderId = userId,
                ParentId = parentId,
                ItemId = itemId,
                ItemType = (long)itemType,
                ChangeType = (long)changeType,
                ChangeDirection = (long)changeDirection,
                Status = (long)JobStatus.Pending,
                ActionDetails = actionDetails
            };

            // The new job has no JobId set. ToJob keeps the notification's JobId.
            return EnqueJob(job);
        }

        /// <summary>
        /// Deletes a failed notification.
        /// </summary>
        /// <param name="notificationId">The notification id.</param>
        /// <param name="containerId">The container id.</param>
        /// <returns>True when deleted.</returns>
        public bool DeleteFailedNotification(long notificationId, long containerId)
        {
            // Only a notification in the failed state is deleted. An id whose notification is in
            // another state, or belongs to another container, leaves nothing deleted and returns
            // false.
            return database.NotificationRepository.Delete(notificationId, NotificationStatus.Failed, containerId) > 0;
        }

        /// <summary>
        /// Puts a job in the job queue; the container turns to processing.
        /// </summary>
        /// <returns>True when the job is queued (or the same job is queued already).</returns>
        internal bool EnqueJob(Job job)
        {
            // The container status change is handed to the repository as a delegate, so the
            // repository decides when it runs relative to the insert.
            int result = database.JobRepository.Create(job, database.ContainerRepository.ChangeContainerStatus);
            // Only a negative result counts as failure. Zero still returns true, which the returns
            // note ties to an identical job already queued.
            if (result < 0)
            {
                Log.WriteLog(string.Format("Failed to queue {0} {1} job of container {2} [{3}]", (ChangeType)job.ChangeType, (ItemType)job.ItemType, job.ContainerId, job.ActionDetails), Severity.Error);
            }

            return result >= 0;
        }

        /// <summary>
        /// The job a notification was made of, pending again.
        /// </summary>
        internal static Job ToJob(Notification notification)
        {
            // The job keeps the notification's JobId and paths, and Status goes back to Pending.
            // Resolution is taken from Ext_Text_1.
            return new Job
            {
                JobId = notification.JobId,
                UserId = notification.UserId,
                ContainerId = notification.ContainerId,
                ContainerType = notification.ContainerType,
                RootFolderId = notification.RootFolderId,
                ParentId = notification.ParentId,
                ItemId = notification.ItemId,
                ItemType = notification.ItemType,
                ChangeType = notification.ChangeType,
                ChangeDirection = notification.ChangeDirection,
                Status = (long)JobStatus.Pending,
                ActionDetails = notification.ActionDetails,
                SourcePath = notification.SourcePath,
                DestinationPath = notification.DestinationPath,
                Resolution = notification.Ext_Text_1
            };
        }
    }
}

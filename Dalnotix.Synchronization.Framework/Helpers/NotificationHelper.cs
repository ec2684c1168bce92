namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;

    /// <summary>
    /// The notifications (outcome of the executed jobs) for the user interface: counts, lists,
    /// local paths of the items, retry and ignore of failures.
    /// </summary>
    public sealed class NotificationHelper : BaseHelper
    {
        /// <summary>
        /// Text of a dismissed notification, as the job executor writes it for ignored jobs.
        /// </summary>
        private const string IgnoredReason = "IGNORED";

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationHelper" /> class.
        /// </summary>
        public NotificationHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        public int GetConflictNotificationCount()
        {
            return database.NotificationRepository.ConflictNotificationCount();
        }

        public int GetConflictNotificationCount(long containerId)
        {
            return database.NotificationRepository.ConflictNotificationCount(containerId);
        }

        public int GetFailedNotificationCount()
        {
            return database.NotificationRepository.FailedNotificationCount();
        }

        public int GetFailedNotificationCount(long containerId)
        {
            return database.NotificationRepository.FailedNotificationCount(containerId);
        }

        public NotificationProxy[] GetAllFailedNotifications()
        {
            return toProxies(database.NotificationRepository.GetFailedNotificationList());
        }

        public NotificationProxy[] GetFailedNotificationsByContainerId(long containerId)
        {
            return toProxies(database.NotificationRepository.GetFailedNotificationListByContainer(containerId));
        }

        /// <summary>
        /// Gets a notification.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <param name="notificationType">The <see cref="NotificationStatus"/> of the notification.</param>
        /// <param name="notificationId">The notification id.</param>
        /// <returns>The notification, null when there is none.</returns>
        public NotificationProxy GetNotificationById(long containerId, long notificationType, long notificationId)
        {
            Notification notification = database.NotificationRepository.Find((NotificationStatus)notificationType, containerId, notificationId);
            // A missing notification gives null rather than an empty proxy.
            return notification == null ? null : new NotificationProxy(notification);
        }

        /// <summary>
        /// Gets the latest succeeded notifications, newest first.
        /// </summary>
        public NotificationProxy[] GetRecentActivityList(int pageno, int pagesize)
        {
            return toProxies(database.NotificationRepository.GetRecentActivityList(pageno, pagesize));
        }

        public string GetNotificationContainerName(NotificationProxy notification)
        {
            Container container = database.ContainerRepository.GetById(notification.ContainerId);
            // A container that no longer exists gives an empty name, not null.
            return container == null ? string.Empty : container.ContainerName;
        }

        /// <summary>
        /// Gets the local path of the item of a notification.
        /// </summary>
        public string GetItemFullPath(NotificationProxy notification)
        {
            return GetItemLocalPath(notification.Notification) ?? string.Empty;
        }

        /// <summary>
        /// Gets the local path of the conflicting item.
        /// </summary>
        public string GetLocalDirectoryInfo(NotificationProxy notification)
        {
            return GetItemLocalPath(notification.Notification) ?? string.Empty;
        }

        /// <summary>
        /// Gets the local folder holding the item of a notification (the container folder for a container).
        /// </summary>
        public string GetFolderDetails(NotificationProxy notification)
        {
            string path = GetItemLocalPath(notification.Notification);
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // A container notification points at its own folder. For any other item this is the
            // parent of its path.
            return notification.Notification.ItemType == (long)ItemType.Container ? path : Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Queues the job of a failed notification again; the notification goes.
        /// </summary>
        public bool RetryNotification(NotificationProxy notification)
        {
            return retry(notification.Notification);
        }

        /// <summary>
        /// Queues the jobs of the failed notifications of a container (of every container for -1) again.
        /// </summary>
        public void RetryAllNotifications(long containerId)
        {
            // Each retry result is discarded, so one failed enqueue or delete does not stop the
            // remaining notifications.
            foreach (Notification notification in getFailedNotifications(containerId))
            {
                retry(notification);
            }
        }

        /// <summary>
        /// Dismisses a failed notification.
        /// </summary>
        public bool IgnoreNotification(NotificationProxy notification)
        {
            return ignore(notification.Notification);
        }

        /// <summary>
        /// Dismisses the failed notifications of a container (of every container for -1).
        /// </summary>
        public void IgnoreAllNotifications(long containerId)
        {
            // The side effects of ignore run inside Where. ToArray forces them all before the
            // event is raised. Only containers with at least one updated row are reported, and the
            // event is raised even when that list is empty.
            var ignored = getFailedNotifications(containerId).Where(ignore).ToArray();
            EventManager.NotificationsIgnoredInContainers(this, ignored.Select(x => x.ContainerId).Distinct().ToArray());
        }

        /// <summary>
        /// Local path of the item of a notification: the path the job worked on, else the place of the item
        /// in the local database, else the name the job carried in its parent folder.
        /// </summary>
        internal string GetItemLocalPath(Notification notification)
        {
            // DestinationPath wins over SourcePath. When both are missing, the part of
            // ActionDetails before the first '|' is used, trimmed. Without a '|' the whole text is
            // used.
            string recordedPath = notification.DestinationPath ?? notification.SourcePath;
            if (string.IsNullOrEmpty(recordedPath) && !string.IsNullOrEmpty(notification.ActionDetails))
            {
                recordedPath = notification.ActionDetails.Split('|')[0].Trim();
            }

            // A rooted path is returned as it is, with no database lookup.
            if (!string.IsNullOrEmpty(recordedPath) && Path.IsPathRooted(recordedPath))
            {
                return recordedPath;
            }

            Container container = database.ContainerRepository.GetById(notification.ContainerId);
            // Without a container or a sync root, the recorded path comes back unresolved. It may
            // be relative or null, and GetItemFullPath turns null into an empty string.
            if (container == null || string.IsNullOrEmpty(syncRootFolderPath))
            {
                return recordedPath;
            }

            string containerPath = Path.Combine(syncRootFolderPath, container.ContainerName);
            if (notification.ItemType == (long)ItemType.Container)
            {
                return containerPath;
            }

            if (notification.ItemType == (long)ItemType.Folder)
            {
                Folder folder = database.FolderRepository.GetByIdAndContainerId(notification.ItemId, notification.ContainerId);
                if (folder != null)
                {
                    return Path.Combine(containerPath, toLocalPath(folder.FolderRelativePath));
                }
            }
            else if (notification.ItemType == (long)ItemType.File)
            {
                Document document = database.DocumentRepository.GetByContainerIdAndId(notification.ContainerId, notification.ItemId);
                if (document != null)
                {
                    return Path.Combine(containerPath, toLocalPath(document.FolderRelativePath), document.DocumentName);
                }
            }

            // This runs when the item is not in the database or has another type. The recorded
            // path is taken as a name inside the parent folder, or inside the container folder
            // when the parent is unknown. It is never rooted here, because rooted paths returned
            // earlier.
            Folder parent = database.FolderRepository.GetByIdAndContainerId(notification.ParentId, notification.ContainerId);
            string parentPath = parent == null ? containerPath : Path.Combine(containerPath, toLocalPath(parent.FolderRelativePath));
            return string.IsNullOrEmpty(recordedPath) ? parentPath : Path.Combine(parentPath, recordedPath);
        }

        private bool retry(Notification notification)
        {
            // The job is queued before the notification is deleted, so a failed enqueue leaves the
            // notification in place to retry. A delete that removes no row returns false even
            // though the job was queued.
            if (!new JobAndNotificationHelper().EnqueJob(JobAndNotificationHelper.ToJob(notification)))
            {
                return false;
            }

            return database.NotificationRepository.Delete(notification.NotificationId, (NotificationStatus)notification.Status, notification.ContainerId) > 0;
        }

        private bool ignore(Notification notification)
        {
            // The dismissed notification is rebuilt from the job, and NotificationId is carried
            // over so Update targets the existing row.
            var dismissed = new Notification(JobAndNotificationHelper.ToJob(notification), (int)NotificationStatus.Dismissed, IgnoredReason)
            {
                NotificationId = notification.NotificationId
            };

            return database.NotificationRepository.Update(dismissed) > 0;
        }

        private IEnumerable<Notification> getFailedNotifications(long containerId)
        {
            // Any value of zero or below selects every container, not only -1.
            return containerId > 0
                ? database.NotificationRepository.GetFailedNotificationListByContainer(containerId)
                : database.NotificationRepository.GetFailedNotificationList();
        }

        private static NotificationProxy[] toProxies(IEnumerable<Notification> notifications)
        {
            // Callers always get an array, empty for a null list.
            return notifications == null ? new NotificationProxy[0] : notifications.Select(x => new NotificationProxy(x)).ToArray();
        }

        /// <summary>
        /// Relative path as stored in the database ('\' separators) to a local path.
        /// </summary>
        private static string toLocalPath(string relativePath)
        {
            // Null becomes an empty string, so Path.Combine yields the parent path unchanged. With
            // '/' as separator, "Docs\Reports\" becomes "Docs/Reports". Leading and trailing
            // separators are trimmed so Combine does not treat the result as rooted.
            return (relativePath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);
        }
    }
}

/*
 * Records the notification for a finished job. It deletes the job row, gives the backup process a
 * chance to run, then stores the notification. Local changes are stored as given. Remote changes
 * of item type 3 with change type 1 or 4 first delete a pending notification with the same item
 * type, change type and action details, so that only the newest one is kept.
 */
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public static class NotificationManager
    {
        /// <summary>
        /// Times a failed job is retried before it stays a failure notification
        /// </summary>
        public const int MaxRetryCount = Job.MAX_RETRY_COUNT;

        static NotificationManager()
        {
            // The batch size here is 410, unlike the 400 of the backup process's parameterless
            // constructor.
            _notificationBackUpProcess = new NotificationBackUpProcess(1200, 410);
        }

        public static void HandleNotification(long jobid, Notification item)
        {
            // The job row is deleted before the notification is stored, and the backup runs
            // synchronously on this call's thread.
            SyncFrameworkInitializer.DbHelper.JobRepository.Delete(jobid);

            backupNotificationItem();

            // ChangeDirection 2 selects local handling; any other value is treated as remote.
            if (item.ChangeDirection == 2L)
                HandleLocalNotification(item);
            else
                HandleRemoteNotification(item);
        }

        private static NotificationBackUpProcess _notificationBackUpProcess;
        private static void backupNotificationItem()
        {
            // A running backup makes this call skip the backup rather than wait for it.
            if (_notificationBackUpProcess.IsBusy)
                return;
            _notificationBackUpProcess.Execute();
        }

        private static void HandleLocalNotification(Notification item)
        {
            // Item types other than 1, 2 and 3 are not stored at all.
            if (item.ItemType == 1L)
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
            else if (item.ItemType == 2L)
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
            else if (item.ItemType == 3L)
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
        }

        private static void HandleRemoteNotification(Notification item)
        {
            if (item.ItemType == 1L)
            {
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
            }

            else if (item.ItemType == 2L)
            {
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
            }

            else if (item.ItemType == 3L)
            {
                if (item.ChangeType == 1L || item.ChangeType == 4L)
                {
                    // Looks for an existing notification with the same item type, change type and
                    // action details; it is deleted only while still pending.
                    var notification = SyncFrameworkInitializer.DbHelper.NotificationRepository.IsItemChangeTypeExist(item.ItemType, item.ChangeType, item.ActionDetails);

                    if (notification != null && notification.Status == (long)NotificationStatus.Pending)
                    {
                        SyncFrameworkInitializer.DbHelper.NotificationRepository.Delete(notification.NotificationId,
                                                                          (NotificationStatus)notification.Status,
                                                                          notification.ContainerId);
                    }
                }

                // The new notification is stored whether or not an older one was found.
                SyncFrameworkInitializer.DbHelper.NotificationRepository.Create(item);
            }
        }

    }
}

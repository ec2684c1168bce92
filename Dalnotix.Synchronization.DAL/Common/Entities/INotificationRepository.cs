/*
 * Extends IRepository<Notification> with counts, listings and targeted deletions of notification
 * records. Most members narrow by container id, by a status such as conflict or failure, or by
 * document and user ids. Backup reading uses a limit/offset slice, and RangeDelete takes a set of
 * notifications to remove.
 */
namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    using System.Collections.Generic;
    using Dalnotix.Synchronization.Common.Models;

    public interface INotificationRepository : IRepository<Notification>
    {
        int DeleteAll();
        int DeleteForContainer(long containerid);
        /// <summary>
        /// The overload below adds a container id filter to the same count.
        /// </summary>
        int ConflictNotificationCount();

        int ConflictNotificationCount(long containerid);
        bool IsConflictExist(long containerId, long fileOrFolderId, ItemType itemType);
        /// <summary>
        /// Paged by page number and page size, unlike the limit and offset of
        /// GetNotificationListForBackup.
        /// </summary>
        IEnumerable<Notification> GetConflictNotificationList(int pageno, int pagesize);
        int DeleteFailedNotificationByContainerId(long containerid);
        IEnumerable<Notification> GetAllConflictNotifications();
        IEnumerable<Notification> GetConflictNotificationListByContainerId(long containerId, int pageno, int pagesize);
        IEnumerable<Notification> GetAllConflictNotificationsByContainerId(long containerId);
        IEnumerable<Notification> GetNotificationListForBackup(int limit, int offset);
        IEnumerable<Notification> GetRecentActivityList(int pageno, int pagesize);

        /// <summary>
        /// Item type and change type are passed as long values here, not as the ItemType enum that
        /// IsConflictExist takes.
        /// </summary>
        Notification IsItemChangeTypeExist(long itemType, long changeType, string actionDetails);
        int Delete(long notificationId, NotificationStatus status, long containerId);

        void DeleteAllConflicts();
        void DeleteAllConflictsByContainerId(long ContainerId);
        /// <summary>
        /// A read-only property, not a method.
        /// </summary>
        int NotificationItemCountForBackup { get; }
        int RangeDelete(IEnumerable<Notification> notificationsToBackup);
        int UnsuccessfulNotificationCount();
        int SuccessfulNotificationCount();
        IEnumerable<Notification> GetUnsuccessfulNotificationList();
        Notification GetNotificationByJobId(int jobid);
        IEnumerable<Notification> GetFailedNotificationList();
        IEnumerable<Notification> GetFailedNotificationListByContainer(long containerid);
        int FailedNotificationCount();
        int FailedNotificationCount(long containerId);
        bool IsConflictORFaliureExist(long documentid, long userid);
        int DeleteFailedNotificationByDocumentID(long documentid, long userid);
        int DeleteFailedDocumentCreateNotificationByID(long documentId, long containerId);
        void DeleteFailedAndConflictNotificationByContainerIDAndDocumentID(long containerId, long documentId);
        /// <summary>
        /// Folder ids are int values, while the container id is long.
        /// </summary>
        void DeleteNotificationsRelatedToFolderID(IEnumerable<int> folderids,long containerId);
        Notification Find(NotificationStatus status, long containerId, long notificationId);
        int DeleteAllFailures(long containerId);
    }
}

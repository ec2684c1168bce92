/*
 * Keeps the Notification table and its in-memory copy in step. Each write runs a SQL statement
 * built as text and, only when rows were affected, applies the same change to the three-level
 * cache keyed by status, container id and notification id, then raises an EventManager event.
 * Lookups and counts are answered from the cache, while the paged activity, conflict and backup
 * lists query the database. The cache may be null only for the loading call
 * GetDefaultDataForCache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    #region Class NotificationRepository
    /// <summary>
    /// The notifications (outcome of the executed jobs) in the Notification table, cached by status, container and id.
    /// </summary>
    internal sealed class NotificationRepository : INotificationRepository
    {
        #region constructor...
        /// <summary>
        /// cache may be null when the repository is built only to load data for the cache.
        /// activeUserSetting may be null: activeUser then returns null and Create passes true as
        /// its event flag.
        /// </summary>
        internal NotificationRepository(ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification> cache, DBbase notificationdbContext, UserSetting activeUserSetting)
        {
            this._cache = cache;
            this._notificationdbContext = notificationdbContext;
            this._activeUserSetting = activeUserSetting;
        }
        #endregion

        /// <summary>
        /// This method must be called only by DataCache initializing process.
        /// </summary>
        public Notification[] GetDefaultDataForCache()
        {
            // Rows come in NotificationId order. With no rows the method returns null rather than
            // an empty array, so the caller must check for null. It never touches the cache, so it
            // works with a null one.
            IEnumerable<Notification> notifications = this._notificationdbContext.GetData<Notification>("SELECT * FROM Notification ORDER BY NotificationId");
            if (notifications == null || notifications.Count() <= 0)
                return null;
            else
                return notifications.ToArray();
        }

        #region IRepository...
        public Notification GetById(long id)
        {
            // The status is not known here, so fromCache scans every status bucket. With several
            // matches the lowest id wins, because fromCache sorts by id.
            return fromCache(x => x.NotificationId == id).FirstOrDefault();
        }

        public int Create(Notification item)
        {
            enforceUsageOfCache();

            long notificationId;
            // Numbers go in unquoted, CreateDate as a quoted SQLite date string, and each text
            // field through toSqlText, which yields NULL or a quoted literal; e.g. Message "it's"
            // becomes 'it''s'.
            string query = string.Format("INSERT INTO Notification(JobId,UserId,ContainerId,ContainerType,ItemId,ItemType,RootFolderId,ParentId,ChangeType,ChangeDirection,Status,CreateDate,ActionDetails,ReasonPhrase,Message,SourcePath,DestinationPath,FileName,Ext_Text_1,MessageSuffix,RetryCount) VALUES({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},'{11}',{12},{13},{14},{15},{16},{17},{18},{19},{20})",
                item.JobId, item.UserId, item.ContainerId, item.ContainerType, item.ItemId, item.ItemType, item.RootFolderId, item.ParentId, item.ChangeType, item.ChangeDirection, item.Status,
                item.CreateDate.ToSqlLiteDateTimeString(), toSqlText(item.ActionDetails), toSqlText(item.ReasonPhrase), toSqlText(item.Message), toSqlText(item.SourcePath),
                toSqlText(item.DestinationPath), toSqlText(item.FileName), toSqlText(item.Ext_Text_1), toSqlText(item.MessageSuffix), item.RetryCount);
            // The id handed back through notificationId is taken as the new row's key for both the
            // item and the cache.
            int entryCount = this._notificationdbContext.ExecuteNonQuery(query, out notificationId, CommandType.Text);

            if (entryCount > 0)
            {
                item.NotificationId = notificationId;
                // The cache is touched only after the insert affected a row, so an insert that
                // changes nothing leaves no cached entry and raises no event.
                _cache.Add((NotificationStatus)item.Status, item.ContainerId, item.NotificationId, item);
                // The last argument is true when there is no active user setting, when its
                // Notification value is 0, or when it is 2 and the item is conflicted. E.g. value
                // 2 with a Failed item gives false, and value 1 gives false for every status.
                EventManager.NotificationChanged(this, item, false, _activeUserSetting == null || _activeUserSetting.Notification == 0 ||
                    (_activeUserSetting.Notification == 2 && item.Status == (long)NotificationStatus.Conflicted));
            }

            return entryCount;
        }

        public int Update(Notification item)
        {
            enforceUsageOfCache();

            // Only Status, ReasonPhrase, Message, MessageSuffix and RetryCount are written by this
            // statement, yet the cache below receives the whole item with all its fields.
            int entryCount = this._notificationdbContext.ExecuteNonQuery(string.Format("UPDATE Notification SET Status={0},ReasonPhrase={1},Message={2},MessageSuffix={3},RetryCount={4} WHERE NotificationId={5}",
                item.Status, toSqlText(item.ReasonPhrase), toSqlText(item.Message), toSqlText(item.MessageSuffix), item.RetryCount, item.NotificationId));

            if (entryCount > 0)
            {
                // The old entry may sit under another status or container key than the new one. It
                // is therefore found by id across all statuses and removed before the re-add;
                // adding alone would leave two copies.
                removeFromCache(x => x.NotificationId == item.NotificationId);
                _cache.Add((NotificationStatus)item.Status, item.ContainerId, item.NotificationId, item);
            }

            return entryCount;
        }

        public int Delete(long id)
        {
            return delete(string.Format("NotificationId={0}", id), x => x.NotificationId == id);
        }
        #endregion

        #region INotificationRepository...
        public int Delete(long notificationId, NotificationStatus status, long containerId)
        {
            enforceUsageOfCache();

            // The cached item is read before the row is deleted so the event can carry it. When it
            // isn't cached under this status and container, the row is still deleted but no event
            // is raised.
            Notification item = Find(status, containerId, notificationId);
            int entryCount = this._notificationdbContext.ExecuteNonQuery(string.Format("DELETE FROM Notification WHERE NotificationId={0}", notificationId));
            // Removal uses the given keys, not the item's own, so they must match where the item
            // was cached.
            if (entryCount > 0)
                _cache.Remove(status, containerId, notificationId);
            if (entryCount > 0 && item != null)
                EventManager.NotificationChanged(this, item, true, false);

            return entryCount;
        }

        public int DeleteAll()
        {
            enforceUsageOfCache();

            int entryCount = this._notificationdbContext.ExecuteNonQuery("DELETE FROM Notification");

            /// this must remove all notifications, clear the cache imperatively
            if (entryCount > 0)
                _cache.Clear();
            // Unlike the single-item delete, this raises NotificationsRemoved. When the table was
            // already empty, nothing is cleared and no event fires.
            if (entryCount > 0)
                EventManager.NotificationsRemoved(this);

            return entryCount;
        }

        public int DeleteForContainer(long containerid)
        {
            return delete(string.Format("ContainerId={0}", containerid), x => x.ContainerId == containerid);
        }

        public int RangeDelete(IEnumerable<Notification> notificationsToBackup)
        {
            // The sequence is enumerated once here. An empty list returns 0 without a database
            // call, since an empty IN() would not be valid SQL; ids 4 and 9 give 'NotificationId
            // IN(4,9)'.
            long[] ids = notificationsToBackup.Select(x => x.NotificationId).ToArray();
            if (ids.Length <= 0)
                return 0;

            return delete(string.Format("NotificationId IN({0})", string.Join(",", ids)), x => ids.Contains(x.NotificationId));
        }

        public Notification Find(NotificationStatus status, long containerId, long notificationId)
        {
            enforceUsageOfCache();

            bool found;
            // A direct three-key lookup; it returns null when no entry exists under those keys.
            Notification notification = _cache.GetDataElement(status, containerId, notificationId, out found);
            return found ? notification : null;
        }

        public Notification GetNotificationByJobId(int jobid)
        {
            return fromCache(x => x.JobId == jobid).FirstOrDefault();
        }

        public Notification IsItemChangeTypeExist(long itemType, long changeType, string actionDetails)
        {
            // ActionDetails is compared ignoring case. The result is the matching notification
            // with the lowest id, or null, not a bool.
            return fromCache(x => x.ItemType == itemType && x.ChangeType == changeType && string.Compare(x.ActionDetails, actionDetails, true) == 0).FirstOrDefault();
        }

        /// <summary>
        /// The latest succeeded notifications of the active user, newest first.
        /// </summary>
        public IEnumerable<Notification> GetRecentActivityList(int pageno, int pagesize)
        {
            // With no active user setting, activeUser passes null to the SQL helper. Paging
            // happens in the database query, not in the cache.
            return this._notificationdbContext.GetData<Notification>(DbCompatibilityHelper.GetSqlForRecentActivities(activeUser(), (int)NotificationStatus.Succeeded, pageno, pagesize));
        }

        #region backup...
        public int SuccessfulNotificationCount()
        {
            // Each count builds and sorts a full array of matches just to read its length.
            return fromCache(null, NotificationStatus.Succeeded).Length;
        }

        public int NotificationItemCountForBackup
        {
            get { return fromCache(null, NotificationStatus.Succeeded, NotificationStatus.Dismissed).Length; }
        }

        /// <summary>
        /// The succeeded and dismissed notifications, oldest first, that the backup moves out of the database.
        /// </summary>
        public IEnumerable<Notification> GetNotificationListForBackup(int limit, int offset)
        {
            // Read from the database, not the cache, using the given limit and offset.
            return this._notificationdbContext.GetData<Notification>(DbCompatibilityHelper.GetSqlForNotificatioBackup(limit, offset));
        }
        #endregion

        #region conflicts...
        public int ConflictNotificationCount()
        {
            return fromCache(null, NotificationStatus.Conflicted).Length;
        }

        public int ConflictNotificationCount(long containerid)
        {
            return fromCache(x => x.ContainerId == containerid, NotificationStatus.Conflicted).Length;
        }

        public bool IsConflictExist(long containerId, long fileOrFolderId, ItemType itemType)
        {
            return fromCache(x => x.ContainerId == containerId && x.ItemId == fileOrFolderId && x.ItemType == (long)itemType, NotificationStatus.Conflicted).Length > 0;
        }

        public IEnumerable<Notification> GetConflictNotificationList(int pageno, int pagesize)
        {
            return this._notificationdbContext.GetData<Notification>(DbCompatibilityHelper.GetSqlForRecentActivities(activeUser(), (int)NotificationStatus.Conflicted, pageno, pagesize));
        }

        public IEnumerable<Notification> GetAllConflictNotifications()
        {
            return fromCache(null, NotificationStatus.Conflicted);
        }

        public IEnumerable<Notification> GetConflictNotificationListByContainerId(long containerId, int pageno, int pagesize)
        {
            // Pages are 1-based and newest first: pageno 2 with pagesize 10 skips 10 and takes the
            // next 10. A page past the end gives an empty array.
            return GetAllConflictNotificationsByContainerId(containerId).OrderByDescending(x => x.CreateDate).Skip((pageno - 1) * pagesize).Take(pagesize).ToArray();
        }

        public IEnumerable<Notification> GetAllConflictNotificationsByContainerId(long containerId)
        {
            return fromCache(x => x.ContainerId == containerId, NotificationStatus.Conflicted);
        }

        public void DeleteAllConflicts()
        {
            // Removes the conflicted notifications of every container; the affected row count is
            // discarded.
            delete(string.Format("Status={0}", (int)NotificationStatus.Conflicted), x => x.Status == (long)NotificationStatus.Conflicted);
        }

        public void DeleteAllConflictsByContainerId(long ContainerId)
        {
            delete(string.Format("Status={0} AND ContainerId={1}", (int)NotificationStatus.Conflicted, ContainerId),
                x => x.Status == (long)NotificationStatus.Conflicted && x.ContainerId == ContainerId);
        }
        #endregion

        #region failures...
        public int UnsuccessfulNotificationCount()
        {
            // Counted over the cached entries whose status is neither Succeeded nor Dismissed.
            return GetUnsuccessfulNotificationList().Count();
        }

        /// <summary>
        /// Every notification that neither succeeded nor was dismissed.
        /// </summary>
        public IEnumerable<Notification> GetUnsuccessfulNotificationList()
        {
            // No status list is passed because several statuses qualify. fromCache walks every
            // status present and the predicate filters the entries.
            return fromCache(x => x.Status != (long)NotificationStatus.Succeeded && x.Status != (long)NotificationStatus.Dismissed);
        }

        public IEnumerable<Notification> GetFailedNotificationList()
        {
            return fromCache(null, NotificationStatus.Failed);
        }

        public IEnumerable<Notification> GetFailedNotificationListByContainer(long containerid)
        {
            return fromCache(x => x.ContainerId == containerid, NotificationStatus.Failed);
        }

        public int FailedNotificationCount()
        {
            return fromCache(null, NotificationStatus.Failed).Length;
        }

        public int FailedNotificationCount(long containerId)
        {
            return fromCache(x => x.ContainerId == containerId, NotificationStatus.Failed).Length;
        }

        public bool IsConflictORFaliureExist(long documentid, long userid)
        {
            // Both the Conflicted and the Failed buckets are searched, for File items of this user
            // only.
            return fromCache(x => x.ItemType == (long)ItemType.File && x.ItemId == documentid && x.UserId == userid, NotificationStatus.Conflicted, NotificationStatus.Failed).Length > 0;
        }

        public int DeleteFailedNotificationByContainerId(long containerid)
        {
            // Same as DeleteAllFailures for that container.
            return DeleteAllFailures(containerid);
        }

        public int DeleteAllFailures(long containerId)
        {
            return delete(string.Format("Status={0} AND ContainerId={1}", (int)NotificationStatus.Failed, containerId),
                x => x.Status == (long)NotificationStatus.Failed && x.ContainerId == containerId);
        }

        public int DeleteFailedNotificationByDocumentID(long documentid, long userid)
        {
            return delete(string.Format("Status={0} AND ItemType={1} AND ItemId={2} AND UserId={3}", (int)NotificationStatus.Failed, (int)ItemType.File, documentid, userid),
                x => x.Status == (long)NotificationStatus.Failed && x.ItemType == (long)ItemType.File && x.ItemId == documentid && x.UserId == userid);
        }

        public int DeleteFailedDocumentCreateNotificationByID(long documentId, long containerId)
        {
            return delete(string.Format("Status={0} AND ItemType={1} AND ChangeType={2} AND ItemId={3} AND ContainerId={4}", (int)NotificationStatus.Failed, (int)ItemType.File, (int)ChangeType.Create, documentId, containerId),
                x => x.Status == (long)NotificationStatus.Failed && x.ItemType == (long)ItemType.File && x.ChangeType == (long)ChangeType.Create && x.ItemId == documentId && x.ContainerId == containerId);
        }

        public void DeleteFailedAndConflictNotificationByContainerIDAndDocumentID(long containerId, long documentId)
        {
            delete(string.Format("Status IN({0},{1}) AND ItemType={2} AND ItemId={3} AND ContainerId={4}", (int)NotificationStatus.Failed, (int)NotificationStatus.Conflicted, (int)ItemType.File, documentId, containerId),
                x => (x.Status == (long)NotificationStatus.Failed || x.Status == (long)NotificationStatus.Conflicted) && x.ItemType == (long)ItemType.File && x.ItemId == documentId && x.ContainerId == containerId);
        }

        /// <summary>
        /// Deletes the notifications of the given folders and of the files directly in them.
        /// </summary>
        public void DeleteNotificationsRelatedToFolderID(IEnumerable<int> folderids, long containerId)
        {
            // folderids is enumerated for the SQL text here and again by the cache predicate. An
            // empty list returns at once without touching the database.
            string ids = string.Join(",", folderids);
            if (string.IsNullOrEmpty(ids))
                return;

            // Example: folders 3 and 7 in container 5 delete the folder rows with ItemId 3 or 7
            // and the file rows whose ParentId is 3 or 7. The cache predicate casts ItemId and
            // ParentId to int to match them.
            delete(string.Format("ContainerId={0} AND ((ItemType={1} AND ItemId IN({3})) OR (ItemType={2} AND ParentId IN({3})))", containerId, (int)ItemType.Folder, (int)ItemType.File, ids),
                x => x.ContainerId == containerId && ((x.ItemType == (long)ItemType.Folder && folderids.Contains((int)x.ItemId)) || (x.ItemType == (long)ItemType.File && folderids.Contains((int)x.ParentId))));
        }
        #endregion
        #endregion

        #region "Private methods"...
        /// <summary>
        /// The cached notifications of the given statuses (all statuses when none given) that match.
        /// </summary>
        private Notification[] fromCache(Predicate<Notification> match, params NotificationStatus[] statuses)
        {
            enforceUsageOfCache();

            var result = new List<Notification>();
            // Passing no statuses means every status key present in the cache, or none when
            // RootKeys is null.
            foreach (var status in statuses.Length > 0 ? statuses : (_cache.RootKeys ?? new NotificationStatus[0]))
            {
                // A null match selects every entry of the bucket.
                var items = _cache.GetMatchingDataElements(status, x => match == null || match(x));
                if (items != null)
                    result.AddRange(items);
            }
            // Sorting by id gives callers one order across buckets, so FirstOrDefault callers get
            // the lowest id.
            return result.OrderBy(x => x.NotificationId).ToArray();
        }

        private void removeFromCache(Predicate<Notification> match)
        {
            // fromCache returns an array, so removing entries inside the loop doesn't change what
            // is being iterated. Each entry is removed under its own status and container.
            foreach (var notification in fromCache(match))
            {
                _cache.Remove((NotificationStatus)notification.Status, notification.ContainerId, notification.NotificationId);
            }
        }

        private int delete(string whereClause, Predicate<Notification> match)
        {
            enforceUsageOfCache();

            // The database changes first and the cache follows only when rows were affected. match
            // must pick the same rows as whereClause, otherwise the cache and the table disagree.
            int entryCount = this._notificationdbContext.ExecuteNonQuery("DELETE FROM Notification WHERE " + whereClause);
            if (entryCount > 0)
                removeFromCache(match);
            // One NotificationsRemoved event per call, however many rows went.
            if (entryCount > 0)
                EventManager.NotificationsRemoved(this);

            return entryCount;
        }

        private User activeUser()
        {
            // The User carries only the active UserId to the SQL helper.
            return _activeUserSetting == null ? null : new User { UserId = _activeUserSetting.UserId };
        }

        private static string toSqlText(string value)
        {
            // Null becomes the bare SQL NULL. Text is wrapped in single quotes after doubling the
            // inner quotes, e.g. it's becomes 'it''s'.
            return value == null ? "NULL" : "'" + Utility.ReplaceSingleQuote(value) + "'";
        }

        private void enforceUsageOfCache()
        {
            // Throws only when the cache is null. Every path that reads or writes the cache passes
            // through here first.
            if (this._cache != null)
                return;

            throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on NotificationRepository object is not possible as the Cached collection object set is NULL!");
        }
        #endregion

        #region interface declaration...
        /// <summary>
        /// May be null; see enforceUsageOfCache.
        /// </summary>
        private readonly ConcurrentMappedCollectionL3<NotificationStatus, long, long, Notification> _cache;
        private readonly DBbase _notificationdbContext;
        /// <summary>
        /// Read by Create for the event flag and by activeUser for the paged queries.
        /// </summary>
        private readonly UserSetting _activeUserSetting;
        #endregion
    }
    #endregion
}

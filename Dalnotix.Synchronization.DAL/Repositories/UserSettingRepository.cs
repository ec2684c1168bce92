/*
 * Keeps the usersettings table and a per-user cache keyed by UserId in step. Each write runs SQL
 * through the DBbase context first and changes the cache only when the statement affected at least
 * one row. Reads come from the cache. GetDefaultDataForCache reads the table directly. Changes to
 * LocalPath raise a sync-root-folder change event carrying the old and new paths. The active user
 * is captured at construction, so the active-user lookups follow that object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    #region Class UserSettingRepository
    internal sealed class UserSettingRepository : IUserSettingRepository
    {
        #region constructor...
        /// <summary>
        /// The cache may be null here. Of the methods below, only DeleteAll calls
        /// enforceUsageOfCache before using it.
        /// </summary>
        internal UserSettingRepository(ConcurrentDictionaryEx<long, UserSetting> cache, DBbase syncdbContext, User activeUser, Func<long> realtimeUserIdRetriever)
        {
            this._cache = cache;
            this._syncdbContext = syncdbContext;
            this._activeUser = activeUser;
            this._realtimeUserId = realtimeUserIdRetriever;
        }
        #endregion

        /// <summary>
        /// This method must be called only by DataCache initializing process.
        /// </summary>
        public UserSetting[] GetDefaultDataForCache()
        {
            // Rows are ordered by UserId.
            IEnumerable<UserSetting> userSettings = this._syncdbContext.GetData<UserSetting>("SELECT * FROM usersettings ORDER BY UserId");
            // Returns null rather than an empty array when the table has no rows, so callers must
            // check for null.
            if (userSettings == null || userSettings.Count() <= 0)
                return null;
            else
                return userSettings.ToArray<UserSetting>();
        }

        /// <summary>
        /// Get the Item from the cache.
        /// </summary>
        public UserSetting GetById(long userId)
        {
            bool found;
            UserSetting userSetting = _cache.GetElement(userId, out found);
            return found ? userSetting : null;                        
        }

        public int DeleteAll()
        {
            // Throws ArgumentNullException before any SQL runs if no cache was supplied.
            enforceUsageOfCache();

            int entryCount = this._syncdbContext.ExecuteNonQuery("delete from usersettings");

            /// this must remove all user settings, clear the cache imperatively
            if (entryCount > 0)
                _cache.Clear();

            // The UserChanged event fires with 0, 0 even when no rows were deleted.
            EventManager.UserChanged(this, 0, 0);
            return entryCount;
        }

        public int Create(UserSetting settingArg)
        {
            /// there must be only one user at any point of time and only one active user.
            UserSetting existingSetting = GetById(settingArg.UserId);
            // An existing cached entry short-circuits the insert. The caller gets 1, the same as a
            // one-row insert, and the cached object is left as it was.
            if (existingSetting != null)
                return 1;

            // Text values are passed through ReplaceSingleQuote, while numeric values are inlined
            // unquoted.
            int entryCount = this._syncdbContext.ExecuteNonQuery(string.Format("insert into usersettings(userid,localpath,uploadlimit,downloadlimit,excludelist,othersettings,notification,conflict) values({0},'{1}',{2},{3},'{4}','{5}',{6},{7})",
                settingArg.UserId, Utility.ReplaceSingleQuote(settingArg.LocalPath), settingArg.UploadLimit, settingArg.DownloadLimit,
                Utility.ReplaceSingleQuote(settingArg.ExcludeList), Utility.ReplaceSingleQuote(settingArg.OtherSettings), settingArg.Notification, settingArg.Conflict));

            // The cache gains the entry only after the insert reports at least one affected row.
            if (entryCount > 0)
                _cache.Add(settingArg.UserId, settingArg);

            return entryCount;
        }

        public int Update(UserSetting us)
        {
            int entryCount = this._syncdbContext.ExecuteNonQuery(string.Format("update usersettings set localpath='{0}',uploadlimit={1},downloadlimit={2},excludelist='{3}',othersettings='{4}',notification={5},conflict={6},Ext_Number_1={7} where userid={8}", Utility.ReplaceSingleQuote(us.LocalPath), us.UploadLimit, us.DownloadLimit, Utility.ReplaceSingleQuote(us.ExcludeList), Utility.ReplaceSingleQuote(us.OtherSettings), us.Notification, us.Conflict, us.Ext_Number_1, us.UserId));

            if (entryCount > 0)
            {
                bool found;
                // The previous entry is read before the cache Update. It is then compared,
                // ignoring case, to choose between no event, an event with an empty old path, and
                // an old-to-new path event.
                UserSetting old = _cache.GetElement(us.UserId, out found);
                // Copies every persisted field except UserId, matching the columns in the UPDATE
                // statement.
                _cache.Update(us.UserId, x => { 
                        x.LocalPath = us.LocalPath;
                        x.UploadLimit = us.UploadLimit;
                        x.DownloadLimit = us.DownloadLimit;
                        x.ExcludeList = us.ExcludeList;
                        x.OtherSettings = us.OtherSettings;
                        x.Notification = us.Notification;
                        x.Conflict = us.Conflict; 
                        x.Ext_Number_1 = us.Ext_Number_1;
                    });

                ///if old local path was null (e.g. initial installation or DB migration from old versions)
                if (old == null)
                    EventManager.NotifySyncRootFolderChange(this, string.Empty, us.LocalPath);
                else if (string.Compare(old.LocalPath, us.LocalPath, true) != 0)
                    EventManager.NotifySyncRootFolderChange(this, old.LocalPath, us.LocalPath);
            }

            return entryCount;
        }

        public bool SetSyncPathForActiveUser(long userId, string targetSyncRootFolder)
        {
            // Only the localpath column is written here.
            string query = string.Format("UPDATE UserSettings SET localpath='{0}' WHERE userid={1}", Utility.ReplaceSingleQuote(targetSyncRootFolder), userId);
            int entryCount = this._syncdbContext.ExecuteNonQuery(query);

            /// 1. persist
            if (entryCount > 0)
            {
                /// 2. save in cache
                bool found;
                UserSetting old = _cache.GetElement(userId, out found);
                if (old != null)
                {
                    // A case-insensitive match returns false even though the row was already
                    // written. For example, "C:\Sync" replaced by "c:\sync" returns false, fires
                    // no event and keeps the old casing in the cache.
                    if (string.Compare(old.LocalPath, targetSyncRootFolder, true) == 0)
                        return false;//not updated

                    found = _cache.Update(userId, x => { x.LocalPath = targetSyncRootFolder; });
                }                

                /// 3. fire event
                ///if old local path was null (e.g. initial installation or DB migration from old versions)
                if (old == null)
                    EventManager.NotifySyncRootFolderChange(this, string.Empty, targetSyncRootFolder);
                else if (string.Compare(old.LocalPath, targetSyncRootFolder, true) != 0)
                    EventManager.NotifySyncRootFolderChange(this, old.LocalPath, targetSyncRootFolder);

                // Also returns true when there was no cache entry, after raising the event with an
                // empty old path.
                return true;//updated successfully                
            }

            // Reached when no row has this userid.
            return false;
        }

        public int Delete(long id)
        {
            string query = string.Format("delete from usersettings where userid={0}", id);
            int entryCount = this._syncdbContext.ExecuteNonQuery(query);

            // The cache entry is removed only when a row was actually deleted.
            if (entryCount > 0)
                _cache.Remove(id);

            return entryCount;
        }

        public UserSetting GetActiveUserSetting()
        {
            // Null when no active user was passed to the constructor.
            if (_activeUser == null)
                return null;

            bool found;
            UserSetting userSettings = _cache.GetElement(_activeUser.UserId, out found);
            return found ? userSettings : null;
        }

		public string GetSyncPathForActiveUser()
		{
            if (_activeUser == null)
                return null;

            bool found;
            UserSetting userSettings = _cache.GetElement(_activeUser.UserId, out found);
            // The returned path can still be null if the cached setting has no LocalPath.
            return found ? userSettings.LocalPath : null;
		}

		#region "Private methods"...
        private void enforceUsageOfCache()
        {
            if (this._cache != null)
                return;

            throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on UserSettingRepository object is not possible as the Cached collection object set is NULL!");
        }
        #endregion

        #region interface declaration...
        /// <summary>
        /// Keyed by UserId, so each user has at most one cached setting.
        /// </summary>
        private readonly ConcurrentDictionaryEx<long, UserSetting> _cache;
        private readonly DBbase _syncdbContext;
        /// <summary>
        /// A snapshot taken at construction; a later change of active user is not seen here.
        /// </summary>
        private readonly User _activeUser;
        private Func<long> _realtimeUserId;
        #endregion
    }
    #endregion
}

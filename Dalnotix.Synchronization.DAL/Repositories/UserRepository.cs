using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    #region Class UserRepository
    /// <summary>
    /// Every write goes to the users table first. The cache is changed only when at least one row
    /// was affected, so a failed or no-op write leaves the cache as it was.
    /// </summary>
    internal sealed class UserRepository : IUserRepository
    {
        #region "Memeber"...
		private readonly ConcurrentDictionaryEx<long, User> _cache;
		private readonly DBbase _syncdbContext;
                #endregion

        #region "Constructor"...
        internal UserRepository(ConcurrentDictionaryEx<long, User> cache, DBbase syncdbContext)
		{
			this._cache = cache;
			this._syncdbContext = syncdbContext;
        }
        #endregion

        /// <summary>
        /// This method must be called only by DataCache initializing process.
        /// </summary>
        public User[] GetDefaultDataForCache()
        {
            // Returns null rather than an empty array when the table has no rows.
            IEnumerable<User> users = this._syncdbContext.GetData<User>("SELECT * FROM users ORDER BY AppId, IsActive");
            if (users == null || users.Count() <= 0)
                return null;
            else
                return users.ToArray<User>();
        }

        /// <summary>
        /// Get the user details from the cache.
        /// </summary>
        /// <param name="id">id is the UserId column in Users table which is an internal mapping ID generated locally.</param>
        /// <returns>User object in case of success else null.</returns>
        public User GetById(long id)
        {
            enforceUsageOfCache();

            // An empty cache gives null without a lookup.
            if (_cache.IsEmpty)
                return null;
            else
            {
                bool found;
                User user = _cache.GetElement(id, out found);
                return found ? user : null;
            }
        }

        /// <summary>
        /// To add a new User. 
        /// If user exists, the isactive property is updated and cached. 
        /// If user does not exist, user details are entered into Users table with identity column as UserId    
        /// </summary>
        /// <param name="userArg">The User object to be persisted and usable.</param>
        /// <returns>total affected rows in success.</returns>
        public int Create(User userArg)
        {
            int entryCount;
            string query;
            User existingUser;

            enforceUsageOfCache();

            // Whether the user exists is decided by the cache, not by the table. A row missing
            // from the cache leads to an INSERT.
            existingUser = GetById(userArg.UserId);

            /// there must be only one user at any point of time and only one active user.
            if (existingUser != null)
                query = string.Format("update users set IsActive = {0},password='{1}' where UserId ={2}",
                    DbCompatibilityHelper.IsUserActive(userArg), Utility.ReplaceSingleQuote(userArg.Password ?? string.Empty), userArg.UserId);
            else
                query = string.Format("INSERT INTO Users(UserId,UserName,IsActive,UserLastSyncContext,login,password,appid,Ext_Number_1) VALUES({0},'{1}','{2}','{3}','{4}','{5}',{6},{7})",
                    userArg.UserId,
                    //email is not used as the interface between the userrepos and the app is user and not a specific implementation
                    Utility.ReplaceSingleQuote(userArg.UserName),
                    DbCompatibilityHelper.IsUserActive(userArg), Utility.ReplaceSingleQuote(userArg.UserLastSyncContext ?? string.Empty),
                    Utility.ReplaceSingleQuote(userArg.Login), Utility.ReplaceSingleQuote(userArg.Password ?? string.Empty), userArg.AppId,userArg.IsSSOUser);

            // The affected-row count is returned unchanged. A result of 0 skips every cache change
            // below.
            entryCount = this._syncdbContext.ExecuteNonQuery(query);
            /// scenario of a successful insert. 
            if (entryCount > 0)
            {
                if (existingUser != null)
                {
                    this._cache.Update(userArg.UserId, x =>
                                    {
                                        x.IsActive = userArg.IsActive;
                                        x.Password = userArg.Password;
                                        x.IsSSOUser = userArg.IsSSOUser;
                                        x.Ext_Number_1 = userArg.IsSSOUser;
                                    });
                }
                else
                {
                    /// cache does not have the user, save userId returned to fetch other User settings
                    this._cache.Add(userArg.UserId, userArg);
                }
            }

            return entryCount;
        }

        public int Update(User userArg)
        {
            enforceUsageOfCache();

            // Null UserLastSyncContext and Password are written to the table as empty strings.
            string query = string.Format("update users set UserName='{0}',IsActive='{1}',UserLastSyncContext='{2}',Login='{3}',Password='{4}',AppId={5} where userid={6}",
                //email is not part of the user account. It is used by a specific implementation of user management.
                Utility.ReplaceSingleQuote(userArg.UserName), DbCompatibilityHelper.IsUserActive(userArg),
                Utility.ReplaceSingleQuote(userArg.UserLastSyncContext ?? string.Empty),
                Utility.ReplaceSingleQuote(userArg.Login), Utility.ReplaceSingleQuote(userArg.Password ?? string.Empty), userArg.AppId, userArg.UserId);
            int entryCount = this._syncdbContext.ExecuteNonQuery(query);

            if (entryCount > 0)
            {
                // Only the listed properties are copied into the cached instance.
                // UserLastSyncContext in the cache is left as it was.
                _cache.Update(userArg.UserId, x =>
                {
                    x.UserName = userArg.UserName;
                    x.IsActive = userArg.IsActive;
                    x.Login = userArg.Login;
                    x.Password = userArg.Password;
                    x.AppId = userArg.AppId;
                });
            }

            return entryCount;
        }

        public int Delete(long userId)
        {
            enforceUsageOfCache();

            string query = string.Format("delete from users where userid={0}", userId);
            int entryCount = this._syncdbContext.ExecuteNonQuery(query);

            if (entryCount > 0)
                _cache.Remove(userId);

            return entryCount;
        }

        public int DeleteAll()
        {
            enforceUsageOfCache();

            int entryCount = this._syncdbContext.ExecuteNonQuery("delete from users");

            /// this must remove all users, clear the cache imperatively
            if (entryCount > 0)
                _cache.Clear();

            EventManager.UserChanged(this, 0, 0);
            return entryCount;
        }

        public User GetActiveUser()
        {
            enforceUsageOfCache();

            // A user is returned only when exactly one cached user is active. Zero or several
            // active users both give null.
            User[] items = _cache.GetMatchingElements(x => (x.IsActive == true));
            if (items != null && items.Length == 1)
                return items[0];
            else
                return null;
        }

		/// <summary>
		/// Reads the table directly and does not require the cache. Returns -1 when no active row
		/// exists. Only the first returned row is used.
		/// </summary>
		public long GetActiveUserIdNoCache()
		{
			string query = string.Format("SELECT UserId FROM Users WHERE IsActive={0}", DbCompatibilityHelper.IsUserActive(true));
			long userID=-1;
			this._syncdbContext.GetData(query, x=>
				{
					while(x.Read())
					{
						userID = x.GetInt32(0);
						break;//read first one and break
					}
				}, CommandType.Text);

			return userID;
		}

        public long UpdatePIN(string PIN, long userId)
        {
            enforceUsageOfCache();

            // The PIN is stored in the Ext_Text_1 column. A null PIN is written as an empty
            // string.
            int entryCount = this._syncdbContext.ExecuteNonQuery(string.Format("update users set Ext_Text_1='{0}' where userid={1}", Utility.ReplaceSingleQuote(PIN ?? string.Empty), userId));

            if (entryCount > 0)
                _cache.Update(userId, x =>
                   {
                       // PIN and Ext_Text_1 are both set so the two properties stay aligned with
                       // the single column.
                       x.PIN = PIN;
                       x.Ext_Text_1 = PIN;
                   });

            return entryCount;
        }

        public int UpdateLastSyncContext(string lastSyncContext, long userId)
        {
            enforceUsageOfCache();

            int entryCount = this._syncdbContext.ExecuteNonQuery(string.Format("update users set UserLastSyncContext='{0}' where userid={1}", Utility.ReplaceSingleQuote(lastSyncContext ?? string.Empty), userId));

            if (entryCount > 0)
                _cache.Update(userId, x => { x.UserLastSyncContext = lastSyncContext; });

            return entryCount;
        }

        #region "Private methods"...
        private void enforceUsageOfCache()
        {
            if (this._cache != null)
                return;

            throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on UserRepository object is not possible as the Cached collection object set is NULL!");
        }
        #endregion
    }
    #endregion
}

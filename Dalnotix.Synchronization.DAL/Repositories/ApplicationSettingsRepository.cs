/*
 * Stores application settings as key/value rows in the ApplicationSettings table and mirrors them
 * in a concurrent dictionary that is handed in at construction and may be shared. Writes go to the
 * database first, and the cache changes only when the statement reports affected rows. GetByKey
 * and the typed getters and setters built on it read the table directly, while the indexer and
 * Keys read only the cache. GetDefaultDataForCache is the one query that works without a cache, so
 * it can load the rows that fill one before a repository is built around it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    public class ApplicationSettingsRepository : IApplicationSettingsRepository
    {
        #region FIELDS
        /// <summary>
        /// May be null. Every member that touches it (except GetDefaultDataForCache) first calls
        /// enforceUsageOfCache, which throws an ArgumentNullException when it is null.
        /// </summary>
        private ConcurrentDictionary<string, string> _cache;
        private readonly DBbase _syncdbContext;
        internal ApplicationSettingsRepository(ConcurrentDictionary<string, string> cache, DBbase syncdbContext)
        {
            _cache = cache; _syncdbContext = syncdbContext; 
        }
        #endregion

        #region METHODS - IRepository

        public Settings GetById(long id)
        {
            throw new System.NotImplementedException();
        }

        public int Create(Settings item)
        {
            throw new NotImplementedException();
        }

        public int Update(Settings item)
        {
            throw new NotImplementedException();
        }

        public int Delete(string key)
        {
            throw new NotImplementedException();
        }

        public int DeleteAll()
        {
            this.enforceUsageOfCache();
            int status = this._syncdbContext.ExecuteNonQuery("delete from ApplicationSettings", CommandType.Text);
            // The cache is cleared only when rows were deleted, so on an empty table (status 0)
            // the cache is left as it was.
            if (status > 0)
            {
                this._cache.Clear();
            }
            return status;
        }

        public Settings GetByKey(string key)
        {
            this.enforceUsageOfCache();
            // Goes to the database rather than the cache and returns the first matching row, or
            // null when there is none.
            IEnumerable<Settings> records = this._syncdbContext.GetData<Settings>("select * from ApplicationSettings where Key ='" + Utility.ReplaceSingleQuote(key) + "'");
            if (records == null || records.Count() <= 0) return null;
            else return records.First();
        }

        public int Delete(long id)
        {
            throw new NotImplementedException();
        }
        #endregion
        
        #region METHODS - IRepository_STANDARD
        public IDictionary<string,string> GetDefaultDataForCache()
        {
            IDictionary<string, string> defaultSettings = new Dictionary<string, string>();
            IEnumerable<Settings> records = this._syncdbContext.GetData<Settings>("select * from ApplicationSettings");
            // An empty table yields null rather than an empty dictionary, so callers must check
            // for null. Dictionary.Add throws on a repeated Key.
            if (records == null || records.Count() <= 0) return null;
            else
            {
                foreach (Settings eachRecord in records)
                {
                    defaultSettings.Add(eachRecord.Key, eachRecord.Value);
                }
                return defaultSettings;
            }
        }

        public bool Add(string key, string data)
        {
            this.enforceUsageOfCache();
            int add = 0;
            // Whether the key already exists is decided from the cache alone, and an existing key
            // is routed to Update instead of inserting a second row.
            if (this._cache.ContainsKey(key)) this.Update(key, data);
            else
            {
                add = this._syncdbContext.ExecuteNonQuery("insert into ApplicationSettings(key,value) values('" + Utility.ReplaceSingleQuote(key) + "','" + Utility.ReplaceSingleQuote(data) + "')", CommandType.Text);
                if (add > 0)
                {
                    this._cache.TryAdd(key, data);
                }
            }
            return add > 0;
        }

        /// <summary>
        /// Each pair goes through the single-key Add, so every entry is checked against the cache
        /// and inserted or updated one at a time.
        /// </summary>
        public void Add(IDictionary<string, string> settings)
        {
            this.enforceUsageOfCache();
            foreach (var setting in settings)
            {
                this.Add(setting.Key, setting.Value);
            }
        }

        public bool Update(string key, string newData)
        {
            this.enforceUsageOfCache();
            string existingValue;
            // Keys with no row leave update at 0, and the cache stays untouched.
            int update = this._syncdbContext.ExecuteNonQuery("update ApplicationSettings set value='" + Utility.ReplaceSingleQuote(newData) + "' where key='" + Utility.ReplaceSingleQuote(key) + "'", CommandType.Text);
            if (update > 0)
            {
                // The entry is removed and then added again, so the cached value ends up equal to
                // newData whether or not the key was cached before.
                this._cache.TryRemove(key, out existingValue);
                this._cache.TryAdd(key, newData);
            }
            return update > 0;
        }

        /// <summary>
        /// Callers reach this bool-returning delete only through an IApplicationSettingsRepository
        /// reference. The cache entry is dropped only after the row is gone.
        /// </summary>
        bool IApplicationSettingsRepository.Delete(string key)
        {
            this.enforceUsageOfCache();
            string existingValue;
            int delete = this._syncdbContext.ExecuteNonQuery("delete from ApplicationSettings where key='" + Utility.ReplaceSingleQuote(key) + "'", CommandType.Text);
            if (delete > 0)
                this._cache.TryRemove(key, out existingValue);
            return delete > 0;
        }
        public void Clear()
        {
            throw new NotImplementedException();
        }
        public string this[string key]
        {
            get
            {
                // The ConcurrentDictionary indexer throws KeyNotFoundException for a key that is
                // not cached. It does not fall back to the table.
                return this._cache[key];
            }
        }
        public string[] Keys
        {
            get
            {
                // Returns a snapshot array, so later cache changes do not affect it.
                return this._cache.Keys.ToArray();
            }
        }
        #endregion

        public string GetAutoUpdateUrl()
        {
            Settings url = this.GetByKey("AutoUpdateUrl");
            // A missing row and an empty value both give null.
            if (url == null || string.IsNullOrEmpty(url.Value)) return null;
            return url.Value;
        }

        public bool SetAutoUpdateUrl(string AutoUpdateUrl)
        {
            Settings url = this.GetByKey("AutoUpdateUrl");
            // A missing row or a null value is written through Add, and anything else through
            // Update. Add still defers to Update when the key is cached.
            if (url == null || url.Value == null) return this.Add("AutoUpdateUrl", AutoUpdateUrl);
            else return this.Update("AutoUpdateUrl", AutoUpdateUrl);
        }

        public string GetUserSelectedList()
        {
            var UserSelectedList = this.GetByKey("UserSelectedList");
            if (UserSelectedList != null)
                return UserSelectedList.Value;
            else
                return null;
        }

        public bool SetUserSelectedList(string UserSelectedList)
        {
            // The list is validated before any lookup, so invalid input returns false without
            // touching the table.
            if (!this.IsUserSelectedListValid(UserSelectedList))
                return false;

            var existingUserSelectedList = this.GetByKey("UserSelectedList");
            if (existingUserSelectedList == null)
            {
                return this.Add("UserSelectedList", UserSelectedList);
            }
            else
            {
                return this.Update("UserSelectedList", UserSelectedList);
            }
        }

        public long GetUserUploadPreference()
        {
            var UserUploadPreference = this.GetByKey("UserUploadPreference");
            if (UserUploadPreference != null)
                return Convert.ToInt64(UserUploadPreference.Value);
            return 0;
        }

        public bool SetUserUploadPreference(long UserUploadPreference)
        {
            var existingUploadPreference = this.GetByKey("UserUploadPreference");
            if (existingUploadPreference == null)
            {
                return this.Add("UserUploadPreference", UserUploadPreference.ToString());
            }
            else
            {
                return this.Update("UserUploadPreference", UserUploadPreference.ToString());
            }
        }

        #region HELPER METODS
        private void enforceUsageOfCache()
        {
            if (this._cache == null) throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on ContainerRepository object is not possible as the Cached collection object set is NULL!"); ;
        }

        private bool IsUserSelectedListValid(string UserSelectedList)
        {
            if (UserSelectedList == null)
                return false;

            // Expects comma-separated extensions. Each item is trimmed, must start with '.', and
            // must contain none of the listed characters after that dot. For example ".txt, .log"
            // passes, "txt" fails, and ".tar.gz" fails because of the inner dot. An empty string
            // or a trailing comma produces an empty item, which fails the '.' check.
            string[] arrayOfList = UserSelectedList.Split(',');
            foreach (string item in arrayOfList)
            {
                var ActualExcludedExtension = item.Trim();
                if (!ActualExcludedExtension.StartsWith("."))
                {
                    return false;
                }
                else
                {
                    List<char> InvalidChars = new List<char>() { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '.', ' '};
                    var InternalIllegalCharacterList = InvalidChars.Where(i => ActualExcludedExtension.Substring(1).Contains(i)).ToList();
                    if (InternalIllegalCharacterList.Count != 0)
                        return false;
                }
            }
            return true;            
        }

        public bool DeleteByKey(string key)
        {
            this.enforceUsageOfCache();
            int delete = 0;
            // A key that is missing from the cache is not deleted from the table, and the method
            // returns false.
            if (this._cache.ContainsKey(key))
            {
                var val = string.Empty;
                this._cache.TryRemove(key, out val);
                delete = this._syncdbContext.ExecuteNonQuery("delete from ApplicationSettings where Key  = '" + Utility.ReplaceSingleQuote(key) + "'", CommandType.Text);
            }
            return delete > 0;
        }
        #endregion
    }
}

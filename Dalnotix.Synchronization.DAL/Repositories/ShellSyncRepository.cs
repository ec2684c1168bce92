/*
 * Keeps Synced records only in memory, in a shared collection keyed by the lowercased path.
 * Lookups by job id scan the collection with a predicate. Changes by path remove the record and
 * add it again, so the key always follows the record's current path. The path queries use
 * case-insensitive comparison and check that the cache is not null only where enforceUsageOfCache
 * is called.
 */
using System;
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    public class ShellSyncRepository : ISyncRepository
    {
        #region FIELDS
        private readonly ConcurrentMappedCollection<string, Synced> _cache;
        #endregion
        #region CTOR
        public ShellSyncRepository(ConcurrentMappedCollection<string, Synced> cache)
        {
            this._cache = cache;
        }
        #endregion
        #region METHODS

        public Synced GetByJobId(long jobId)
        {
            this.enforceUsageOfCache();
            // Returns the first record whose JobId matches, found by predicate rather than by key.
            return this._cache.GetFirstMatchingDataElement(x => x.JobId == jobId);
        }

        /// <summary>
        /// Not implemented yet.
        /// </summary>
        public Synced GetById(long id)
        {
            System.Diagnostics.Trace.TraceWarning("GetById() not implemented yet!");
            return null;
        }

        public bool UpdateSyncRootForAll(string oldPath, string newPath)
        {
            this.enforceUsageOfCache();
            // Both paths are lowercased, so rebased paths are stored in lowercase. For example,
            // with oldPath "C:\Sync" and newPath "D:\Box", "c:\sync\a.txt" becomes "d:\box" plus
            // "\a.txt", which is "d:\box\a.txt". The first lambda supplies each record's
            // lowercased path.
            oldPath = oldPath.ToLower();
            newPath = newPath.ToLower();
            return this._cache.UpdateAll(y => y.Path.ToLower(), x => { if (x.Path.StartsWith(oldPath, StringComparison.OrdinalIgnoreCase)) x.Path = newPath + x.Path.Substring(oldPath.Length); });
        }

        public int Create(Synced s)
        {
            this.enforceUsageOfCache();
            var key = s.Path.ToLower();
            // An existing entry under the same lowercased path is removed first, so Create acts as
            // an insert or replace. It returns 1 on success and 0 otherwise.
            if (_cache.IsPresent(key)) _cache.Remove(key);
            bool created = this._cache.Add(key, s);
            if (!created) return 0;
            return 1;
        }

        public int Update(Int32 syncstatus, string path)
        {
            this.enforceUsageOfCache();
            // The record is removed and then recreated with the new status through Create. A path
            // with no record returns 0.
            var existingitem = this.DeletebyPath(path);
            if (existingitem != null)
            {
                existingitem.SyncStatus = syncstatus;
                return this.Create(existingitem);
            }
            return 0;
        }
        public Synced UpdateStatus(long jobId, ShellSyncStatus statusToSet)
        {
            this.enforceUsageOfCache();
            var existingitem = this._cache.GetFirstMatchingDataElement(x => x.JobId == jobId);
            // The collection is updated only when the status actually changes. The refreshed
            // record is returned, and null comes back when the job is missing, already has that
            // status, or the update fails.
            if (existingitem != null && existingitem.SyncStatus != (long)statusToSet)
            {
                var updated = this._cache.Update(x => x.JobId == jobId, y => { y.SyncStatus = (long)statusToSet; }, true);
                if (updated) return this._cache.GetFirstMatchingDataElement(x => x.JobId == jobId); 
            }
            return null;
        }

        /// <summary>
        /// Not implemented yet.
        /// </summary>
        public int Delete(long id)
        {
            System.Diagnostics.Trace.TraceWarning("Delete() not implemented yet!");
            return 0;
        }

        /// <summary>
        /// Not implemented yet.
        /// </summary>
        public int Update(Synced item)
        {
            System.Diagnostics.Trace.TraceWarning("Update() not implemented yet!");
            return 0;
        }
        #endregion
        public Synced DeletebyPath(string path)
        {
            this.enforceUsageOfCache();
            bool found;
            // The record is found by the lowercased path, and the removal uses the record's own
            // Path lowercased. It returns the removed record, or null when nothing was found or
            // removed.
            var existingitem = this._cache.GetFirstDataElement(path.ToLower(), out found);
            if (existingitem != null)
            {
                var removed = this._cache.Remove(existingitem.Path.ToLower());
                if (removed) return existingitem;
                return null;
            }
            return null;
        }

        public Synced DeleteByJobId(long jobId)
        {
            this.enforceUsageOfCache();
            var existingitem = this._cache.GetFirstMatchingDataElement(x => x.JobId == jobId);
            if (existingitem != null)
            {
                // Removes by the record's lowercased path, because job id is not the key.
                var removed = this._cache.Remove(existingitem.Path.ToLower());
                if (removed) return existingitem;
                return null;
            }
            return null;
        }

        public bool IsSyncInProgressForPath(string absolutePath, bool searchForFile, ShellSyncStatus statusToMatch)
        {
            // ShellSyncStatus.None matches any status. With searchForFile true the path must equal
            // absolutePath, ignoring case. Otherwise only records under absolutePath plus a
            // separator match. For example, for "C:\Sync\docs", "c:\sync\docs\a.txt" matches,
            // while "C:\Sync\docs" itself and "C:\Sync\docsx\b" do not.
            var items = this._cache.GetFirstMatchingDataElement(x => (statusToMatch == ShellSyncStatus.None || (int)statusToMatch == x.SyncStatus)
                                                                      ? searchForFile ? x.Path.Equals(absolutePath, StringComparison.OrdinalIgnoreCase)
                                                                                      : x.Path.StartsWith(absolutePath + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) : false);
                return items != null;
        }
        public int GetCountOfMatchingRecords(string absolutePath, ShellSyncStatus statusToMatch) 
        {
            // Uses the same status rule and descendant-path rule as the directory search above. No
            // matches, or a null result, gives 0.
            var items = this._cache.GetDataElements(x => (statusToMatch == ShellSyncStatus.None || (int)statusToMatch == x.SyncStatus)
                                                                      ? x.Path.StartsWith(absolutePath + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) : false);
            if (items == null || items.Length <= 0) return 0;
            return items.Length;
        }
        #region HELPER_METODS
        /// <summary>
        /// Throws ArgumentNullException when the cache is null, so the calling method stops before
        /// touching the collection.
        /// </summary>
        private void enforceUsageOfCache()
        {
            if (this._cache == null) throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on UserRepository object is not possible as the Cached collection object set is NULL!"); ;
        }
        #endregion
    }
}

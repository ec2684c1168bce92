/*
 * Keeps a containers table and an in-memory cache keyed by container id in step with each other.
 * Reads are answered from the cache, while each write first runs a SQL text command and changes
 * the cache only when the database reports at least one affected row. Most writes then raise
 * EventManager.ContainerChanged with the container id, a status and a progress value. Every public
 * method except GetDefaultDataForCache and UpdateContainerPercentage requires a non-null cache and
 * throws when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    public class ContainerRepository : IContainerRepository
    {
        #region Class Variables
        /// <summary>
        /// Container cache keyed by ContainerId; it may be null at construction, which leaves
        /// GetDefaultDataForCache and UpdateContainerPercentage as the only public methods that do
        /// not throw.
        /// </summary>
        private readonly ConcurrentDictionaryEx<long, Container> _cache;
        private readonly DBbase _containerdbContext;
        /// <summary>
        /// May be null; it is read only when a container is marked Deleted, to copy the user's
        /// UserLastSyncContext onto the row.
        /// </summary>
        private readonly User _activeUser;
        #endregion

        #region Constructor
        public ContainerRepository(ConcurrentDictionaryEx<long, Container> cache, DBbase containerdbContext, User activeUser)
        {
            _cache = cache;
            _containerdbContext = containerdbContext;
            _activeUser = activeUser;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads straight from the database, so it works even without a cache; it returns null
        /// rather than an empty array when the table has no rows.
        /// </summary>
        public Container[] GetDefaultDataForCache()
        {
            //Does not need user details as containers table already stores UserId
            var result = _containerdbContext.GetData<Container>("SELECT * FROM containers ORDER BY ContainerId");
            return (result != null && result.Count() > 0) ? result.ToArray() : null;
        }
        /// <summary>
        /// Returns all containers from user cache
        /// </summary>
        /// <returns>List of all containers from the user cache</returns>
        public IEnumerable<Container> GetAllLocalContainers()
        {
            // Every cache-backed method starts with this guard, so a missing cache fails
            // immediately with ArgumentNullException instead of a NullReferenceException deeper in
            // the call.
            enforceUsageOfCache();
            var result = _cache.GetAllElements();
            // A null from the cache is turned into an empty list, so callers can enumerate the
            // result without checking it.
            return result != null ? result : new List<Container>();
        }
        /// <summary>
        /// Returns the first container from user cache by the given ContainerId
        /// </summary>
        /// <param name="id">ContainerId to search for in the user cache</param>
        /// <returns>If a container is found, container is returned otherwise null is returned</returns>
        public Container GetById(long id)
        {
            // The lookup touches only the cache, so a row that exists in the database but was
            // never cached is reported as null.
            enforceUsageOfCache();
            var found = false;
            var container = _cache.GetElement(id, out found);
            return found ? container : null;
        }
        /// <summary>
        /// Creates new container in the database if it does not already exist, otherwise the container is updated
        /// </summary>
        /// <param name="item">Container to create or update</param>
        /// <returns>Number of affected rows</returns>
        public int Create(Container item)
        {
            enforceUsageOfCache();
            var commandText = string.Empty;
            // Whether to insert or update is decided from the cache through GetById, not by
            // querying the table, so a row missing from the cache goes down the INSERT path.
            var existingContainer = GetById(item.ContainerId);
            // Starts at -1 so that, if neither branch assigns a positive count, the event below
            // stays suppressed and the caller sees a non-positive result.
            var result = -1;
            if (existingContainer == null)
            {
                // Name and number go through Utility.ReplaceSingleQuote and the sync context
                // through escapeSqlText; a null sync context is therefore stored as an empty
                // string rather than SQL NULL.
                commandText = string.Format(
@"INSERT INTO containers(containerid,containertype,containername,containernumber,containerlastsynccontext,syncstatus,userid,selectionstate,IsBlocked,IsJobExecPaused)
VALUES({0},{1},'{2}','{3}','{4}',{5},{6},{7},{8},{9})",
                    item.ContainerId, item.ContainerType, Utility.ReplaceSingleQuote(item.ContainerName),
                    Utility.ReplaceSingleQuote(item.ContainerNumber),
                    escapeSqlText(item.ContainerLastSyncContext), item.SyncStatus, item.UserId, item.SelectionState,
                    item.IsBlocked, item.IsJobExecPaused);
                result = _containerdbContext.ExecuteNonQuery(commandText, CommandType.Text, null);
                if (result <= 0)
                {
                    Trace.TraceError("Failed to execute SQL:{0}!", commandText);
                }
                else
                {
                    // The same instance passed in is stored in the cache, and only after the
                    // insert has reported affected rows.
                    _cache.Add(item.ContainerId, item);
                }
            }
            else
            {
                // Update raises no event itself, so the notification below covers both the insert
                // path and the update path.
                result = Update(item);
            }
            if (result > 0)
            {
                // The event carries an empty name and a progress of 100 together with the item's
                // current SyncStatus.
                EventManager.ContainerChanged(this, item.ContainerId, string.Empty, (int)item.SyncStatus, 100);
            }
            return result;
        }
        /// <summary>
        /// Updates the container in the database and updates the cache
        /// </summary>
        /// <param name="item">Container to update</param>
        /// <returns>Number of affected rows</returns>
        public int Update(Container item)
        {
            enforceUsageOfCache();
            // The WHERE clause matches on both userid and containerid, so an item whose UserId
            // differs from the stored row updates nothing and leaves the cache untouched.
            // ContainerType is not part of the SET list.
            var commandText = string.Format("UPDATE containers SET containername='{0}',containernumber='{1}',containerlastsynccontext='{2}',syncstatus={3},selectionstate={4} \r\n,IsBlocked={5} ,IsJobExecPaused={6} \r\nWHERE userid={7} AND containerid={8}",
                Utility.ReplaceSingleQuote(item.ContainerName), Utility.ReplaceSingleQuote(item.ContainerNumber), escapeSqlText(item.ContainerLastSyncContext), item.SyncStatus, 
                item.SelectionState, item.IsBlocked, item.IsJobExecPaused, item.UserId, item.ContainerId);
            var result = _containerdbContext.ExecuteNonQuery(commandText, CommandType.Text, null);
            if (result <= 0)
            {
                Trace.TraceError("Failed to execute SQL:{0}!", commandText);
            }
            else
            {
                // The cached element is modified field by field inside the callback instead of
                // being replaced, so other holders of that cached instance see the new values.
                _cache.Update(item.ContainerId, x =>
               {
                   x.ContainerName = item.ContainerName;
                   x.ContainerNumber = item.ContainerNumber;
                   x.ContainerLastSyncContext = item.ContainerLastSyncContext;
                   x.SyncStatus = item.SyncStatus;
                   x.SelectionState = item.SelectionState;
                   x.IsBlocked = item.IsBlocked;
                   x.IsJobExecPaused = item.IsJobExecPaused;
                   x.UserId = item.UserId;
               });
            }
            return result;
        }

        public int UpdateContainerName(Container item)
        {
            enforceUsageOfCache();
            // Writes only the name and the sync context; the cache receives the same two fields,
            // and nothing changes when no row matches.
            var result = _containerdbContext.ExecuteNonQuery(string.Format("update containers set containername='{0}',containerlastsynccontext='{1}' where userid={2} and containerid={3}",
                                                                                Utility.ReplaceSingleQuote(item.ContainerName),escapeSqlText(item.ContainerLastSyncContext),item.UserId,item.ContainerId),
                                                                                CommandType.Text, null);
            if (result > 0)
            {
                _cache.Update(item.ContainerId, x =>
                {
                    x.ContainerName = item.ContainerName;
                    x.ContainerLastSyncContext = item.ContainerLastSyncContext;
                });
                // The event carries the new name and passes SyncStatus.Error as its status,
                // whatever the container's stored status is.
                EventManager.ContainerChanged(this, item.ContainerId, item.ContainerName, (int)SyncStatus.Error, 100);
            }
            return result;
        }

        /// <summary>
        /// Removes all containers from the database and the local cache
        /// </summary>
        /// <returns>Number of affected rows if any, 0 otherwise</returns>
        public int DeleteAll()
        {
            enforceUsageOfCache();
            // The delete has no WHERE clause, so rows of every user are removed; the cache is
            // cleared only if at least one row was deleted.
            var commandText = string.Format("delete from containers");
            var result = _containerdbContext.ExecuteNonQuery(commandText, CommandType.Text, null);
            if (result > 0)
            {
                _cache.Clear();
            }
            return result;
        }
        /// <summary>
        /// Deletes the container from the cache and the database that has the given id
        /// </summary>
        /// <param name="id">ContainerId to search for in the container cache</param>
        /// <returns>Number of rows affected</returns>
        public int Delete(long id)
        {
            enforceUsageOfCache();
            var commandText = string.Format("delete from containers where containerid={0}", id);
            // Unlike Update, this delete matches on containerid alone and does not check userid.
            var result = _containerdbContext.ExecuteNonQuery(commandText, CommandType.Text, null);
            if (result > 0)
            {
                _cache.Remove(id);
                // The status argument -2 and a progress of 0 are passed exactly as DeleteContainer
                // passes them.
                EventManager.ContainerChanged(this, id, string.Empty, -2, 0);
            }
            return result;
        }

        public void DeleteContainer(long id)
        {
            enforceUsageOfCache();
            // The status change must run while the row still exists; if it ran after the delete it
            // would affect no rows. It also raises its own event and copies the active user's sync
            // context onto the row.
            ChangeContainerStatus(id, (int)SyncStatus.Deleted);
            var commandText = string.Format("delete from containers where containerid={0}", id);
            var result = _containerdbContext.ExecuteNonQuery(commandText, CommandType.Text, null);
            if (result > 0)
            {
                _cache.Remove(id);
            }
            // This event is raised even when the delete affected no rows, unlike in Delete.
            EventManager.ContainerChanged(this, id, string.Empty, -2, 0);
        }

        /// <summary>
        /// Removes the user's local-only containers and marks the user's in-progress containers with the interrupted status, in the local database and cache
        /// </summary>
        /// <param name="userId">User Id to which the update occurs</param>
        public void Flush(long userId)
        {
            enforceUsageOfCache();
            // Both SQL statements run before the cache is touched. Each cache change is then gated
            // on its own statement's row count, so a user with nothing to delete still has the
            // status update applied to the cache.
            var deleteSyncStatusContainerCommandText = string.Format("delete from containers where syncstatus=1 and userid={0}", userId);
            var deletedContainers = _containerdbContext.ExecuteNonQuery(deleteSyncStatusContainerCommandText, CommandType.Text, null);
            var updateSyncStatusContainerCommandText = string.Format("update containers set syncstatus=3 where userid={0} and syncstatus=2", userId);
            var updatedContainers = _containerdbContext.ExecuteNonQuery(updateSyncStatusContainerCommandText, CommandType.Text, null);
            if (deletedContainers > 0)
            {
                // Cache elements are removed by their status value alone, with no check of the
                // user id.
                _cache.Remove(x => x.SyncStatus == (long)SyncStatus.LocalOnly);
            }
            if (updatedContainers > 0)
            {
                _cache.Update(x => x.SyncStatus == (long)SyncStatus.InProgress, (x => x.SyncStatus = (long)SyncStatus.Error));
            }
            // ToList takes a snapshot first, so the loop walks a fixed list while it raises one
            // event per container, each with that container's status after the flush.
            foreach (var container in GetLocalContainersByUserId(userId).ToList())
            {
                EventManager.ContainerChanged(this,container.ContainerId,string.Empty,(int)container.SyncStatus, 100);
            }
        }
        /// <summary>
        /// Returns all containers from the user cache
        /// </summary>
        /// <param name="userId">User id to search for</param>
        /// <returns>List of all containers from the user cache</returns>
        public IEnumerable<Container> GetLocalContainersByUserId(long userId)
        {
            enforceUsageOfCache();
            // The elements come from the whole cache, the same source GetAllLocalContainers uses.
            var result = _cache.GetAllElements();

            return result != null ? result : new List<Container>();
        }
        /// <summary>
        /// Changes the container status from one to another and updates the database and cache about it
        /// </summary>
        /// <param name="containerId">Container id to search for and update</param>
        /// <param name="status">New status to update to</param>
        /// <returns>Number of rows affected</returns>
        public int ChangeContainerStatus(long containerId, int status)
        {
            enforceUsageOfCache();
            var result = 0;
            // The first update always clears the sync context; only for the Deleted status is it
            // filled in again by the second update below.
            var sql = string.Format("update containers set syncstatus={0},containerlastsynccontext=null where containerid={1}", status, containerId);
            result = _containerdbContext.ExecuteNonQuery(sql, CommandType.Text, null);
            if (result <= 0)
            {
                Trace.TraceWarning("Failed to change container status to:{0} for container Id:{1}! Reference SQL:{0}", status, containerId,sql);
            }
            else
            {
                _cache.Update(containerId, x =>
                                                    {
                                                        x.SyncStatus = (long)status;
                                                        x.ContainerLastSyncContext = null;
                                                    });
            }
            // For Deleted, result is overwritten by the second update. Example: the first update
            // hits 1 row and the second hits 0, so result becomes 0 and no event is raised, even
            // though the cache already holds the new status.
            if (status == (long)SyncStatus.Deleted)
            {
                // With no active user an empty string is written, so the column ends up as ''
                // rather than NULL.
                sql = string.Format("update containers set containerlastsynccontext='{0}' where containerid={1}", escapeSqlText((_activeUser != null) ? _activeUser.UserLastSyncContext : ""), containerId);
                result = _containerdbContext.ExecuteNonQuery(sql, CommandType.Text, null);
                if (result <= 0)
                {
                    Trace.TraceWarning("Failed to change container status to:{0} for container Id:{1}! Reference SQL:{0}", status, containerId, sql);
                }
                else
                {
                    _cache.Update(containerId, x =>
                                                    {
                                                        x.ContainerLastSyncContext = (_activeUser != null) ? _activeUser.UserLastSyncContext : "";
                                                    });
                }

            }
            // The event goes out only when the last statement that ran changed at least one row;
            // the returned count comes from that same statement.
            if (result > 0)
            {
                EventManager.ContainerChanged(this,containerId,string.Empty,status, 100);
            }
            return result;
        }


        /// <summary>
        /// Changes the block state of the container and updates the database and cache about it
        /// </summary>
        /// <param name="containerId">Container id to search for and update</param>
        /// <param name="block">New block state to update to</param>
        /// <returns>Number of rows affected</returns>
        public int ChangeBlockStatus(long containerId, int block)
        {
            enforceUsageOfCache();
            var result = 0;
            // The block state is written as given; unlike ChangeContainerStatus, no event is
            // raised and the sync context is left as it is.
            var sql = string.Format("update containers set IsBlocked={0} where containerid={1}", block, containerId);
            result = _containerdbContext.ExecuteNonQuery(sql, CommandType.Text, null);
            if (result > 0)
            {
                _cache.Update(containerId, x =>
                {
                    x.IsBlocked = block;
                });
            }
            return result;
        }
        /// <summary>
        /// Updates container progress and raises an event about the update
        /// </summary>
        /// <param name="containerId">Unique container Id</param>
        /// <param name="percentage">New progress percentage</param>
        /// <param name="status">Change status to</param>
        public void UpdateContainerPercentage(long containerId, int percentage, int status = 2)
        {
            // Only raises a progress event; neither the database nor the cache is changed. The
            // default status is 2 when the caller passes none.
            EventManager.ContainerChanged(this, containerId, string.Empty, status, percentage);
        }
        /// <summary>
        /// Gets the container from the given container id and user id
        /// </summary>
        /// <param name="containerid">container id</param>
        /// <param name="userid">user id</param>
        /// <returns>Container</returns>
        public Container GetByContainerIdUserId(long containerid, long userid)
        {
            enforceUsageOfCache();
            // The lookup goes only through the cache via GetById; userid is not part of it.
            return GetById(containerid);
        }
        public IEnumerable<Container> GetByUserId(long userid)
        {
            enforceUsageOfCache();
            return GetLocalContainersByUserId(userid);
        }
        /// <summary>
        /// Gets the count of containers corresponding to the given user id
        /// </summary>
        /// <param name="userid">user id</param>
        /// <returns>Count of containers</returns>
        public int GetCountByUserId(long userid)
        {
            enforceUsageOfCache();
            // ToArray never returns null, so the count equals the number of elements
            // GetLocalContainersByUserId returns.
            var result = GetLocalContainersByUserId(userid).ToArray();
            return (result != null) ? result.Length : 0;
        }
        /// <summary>
        /// Gets the list of containers corresponding to the name of the container
        /// </summary>
        /// <param name="containerName">container name</param>
        /// <returns>List of containers</returns>
        public IEnumerable<Container> GetContainerByName(string containerName)
        {
            enforceUsageOfCache();
            // Matching trims both names and ignores case, so " Alpha " finds a container named
            // "alpha".
            var result = _cache.GetMatchingElements(x => string.Compare(x.ContainerName.Trim(),containerName.Trim(),true) == 0);

            return result != null ? result : new List<Container>();
        }
        /// <summary>
        /// returns list of synced containers
        /// </summary>
        /// <returns>List of containers</returns>
        public IEnumerable<Container> GetSyncedContainers()
        {
            enforceUsageOfCache();
            // A container matches when its SyncStatus is 3 or 4; the values are compared as
            // numbers.
            var result = _cache.GetMatchingElements(x => x.SyncStatus == 3 || x.SyncStatus == 4);

            return result != null ? result : new List<Container>();
        }

        /// <summary>
        /// returns list of workable containers
        /// </summary>
        /// <returns>List of containers</returns>
        public IEnumerable<Container> GetWorkableContainers(long userId, IEnumerable<long> ids)
        {
            enforceUsageOfCache();
            var result = new List<Container>();
            // A null or empty id list returns an empty list without reading the cache.
            if (ids != null && ids.Count() > 0)
            {
                // For each cached element, ids.Contains scans the whole id list, so a lazily built
                // sequence is enumerated again for every element.
                var matchingContainers = _cache.GetMatchingElements(x => ids.Contains(x.ContainerId));
                if (matchingContainers != null && matchingContainers.Length > 0)
                {
                    result.AddRange(matchingContainers.Distinct());
                }
            }
            return result;
        }
        /// <summary>
        /// returns list of syncing containers
        /// </summary>
        /// <returns>List of containers</returns>
        public IEnumerable<Container> GetSyncingContainers()
        {
            enforceUsageOfCache();
            var result = _cache.GetMatchingElements(x => x.SyncStatus == 2);

            return result != null ? result : new List<Container>();
        }
        public long[] GetPossibleWorkableContainers(long userId)
        {
            enforceUsageOfCache();
            var containers = new List<long>();
            // Returns ids of containers that are InProgress, AllSynced or Error, or null when none
            // match, never an empty array.
            var result = _cache.GetMatchingElements(x => x.SyncStatus == (long)SyncStatus.InProgress || x.SyncStatus == (long)SyncStatus.AllSynced || x.SyncStatus == (long)SyncStatus.Error);
            if (result != null)
            {
                foreach (var container in result)
                {
                    containers.Add(container.ContainerId);
                }
            }
            return (containers != null && containers.Count > 0) ? containers.ToArray() : null;
        }

        public long[] GetPausedContainers(long userId)
        {
            enforceUsageOfCache();
            var containers = new List<long>();
            // Returns ids of containers whose IsJobExecPaused is 1, or null when none match.
            var result = _cache.GetMatchingElements(x => x.IsJobExecPaused == 1);
            if (result != null)
            {
                foreach (var container in result)
                {
                    containers.Add(container.ContainerId);
                }
            }
            return (containers != null && containers.Count > 0) ? containers.ToArray() : null;
        }

        public bool SetJobExecPaused(long userId, bool setAsPaused, params long[] containerIds)
        {
            enforceUsageOfCache();

            //containers must be passed as argument
            if (containerIds == null || containerIds.Length <= 0)
            {
                Trace.TraceError("No container id passed as argument!");
                return false;
            }
            // The ids are joined into an IN list, so ids {5, 7} give "IN(5,7)". The flag is stored
            // as 1 or 0, and rows must also match the given userId.
            var result = _containerdbContext.ExecuteNonQuery(string.Format("UPDATE containers SET IsJobExecPaused={0} WHERE userid={1} AND containerid IN({2})",
                                                    (setAsPaused) ? 1 : 0, userId, string.Join(",", containerIds)), 
                                                CommandType.Text, null);
            if (result > 0)
            {
                // The cache update selects by id alone. The events then go out for every id passed
                // in, including ids that matched no row, as long as at least one row changed.
                _cache.Update(x => containerIds.Contains(x.ContainerId), (y) => y.IsJobExecPaused = (setAsPaused) ? 1 : 0);
                Array.ForEach(containerIds, x => EventManager.ContainerChanged(this,x,string.Empty,setAsPaused));
                return true;
            }
            return false;
        }

        public KeyValuePair<long, int>[] IsContainersInPausedState(long userId, long[] containerIds)
        {
            enforceUsageOfCache();
            //containers must be passed as argument
            if (containerIds == null || containerIds.Length <= 0)
            {
                Trace.TraceError("No container id passed as argument!");
                return null;
            }
            // Each pair holds the container id with 0 when it is paused, 1 when it is not, and -1
            // when the id is not in the cache.
            var result = new List<KeyValuePair<long, int>>(containerIds.Length);
            var containerDetails = _cache.GetMatchingElements(x => containerIds.Contains(x.ContainerId));
            if (containerDetails != null)
            {
                // Containers found in the cache are added first in ascending id order, and missing
                // ids are appended afterwards in argument order. Example: ids {9, 4, 7}, where 4
                // is paused, 9 is not and 7 is not cached, gives (4,0), (9,1), (7,-1).
                foreach (var container in containerDetails.OrderBy(x=>x.ContainerId))
                {
                    result.Add(new KeyValuePair<long, int>(container.ContainerId, ((int)container.IsJobExecPaused == 1) ? 0 : 1));
                }
            }
            //sync NOT-found containers
            Array.ForEach(containerIds, x=> 
            {
                // Because each missing id is checked against the list as it grows, a repeated
                // missing id such as {7, 7} yields only one (7,-1) entry.
                var index = result.FindIndex(y => y.Key == x);
                if (index < 0)
                {
                    result.Add(new KeyValuePair<long, int>(x, -1));
                }
            });
            // The input is known to be non-empty here, and every id ends up either found or added
            // with -1, so the result always has at least one entry.
            return (result != null && result.Count > 0) ? result.ToArray() : null;
        }
        public bool IsAnyContainerBusy()
        {
            enforceUsageOfCache();
            // A container counts as busy when it is InProgress or LocalOnly; when the cache
            // returns null, none count.
            var containers = _cache.GetMatchingElements(x => x.SyncStatus == (long)SyncStatus.InProgress || x.SyncStatus == (long)SyncStatus.LocalOnly);
            return containers != null ? containers.Any() : false;
        }



        public long GetContainerIdByContainerName(string projectName)
        {
            enforceUsageOfCache();
            var containerId = 0L;
            var containers = _cache.GetAllElements();
            // Returns the first match in cache enumeration order, or 0 when nothing matches.
            foreach (var cont in containers)
            {
                // This comparison is case-sensitive and does not trim, unlike GetContainerByName.
                if (String.Compare(cont.ContainerName, projectName) == 0)
                {
                    containerId = cont.ContainerId;
                    break;
                }
            }
            return containerId;
        }
        public bool AreAllContainersSynced()
        {
            enforceUsageOfCache();
            // Returns true only when no container is InProgress, LocalOnly or Deleted; a null
            // result from the cache also counts as all synced.
            var containers = _cache.GetMatchingElements(x => x.SyncStatus == (long)SyncStatus.InProgress || x.SyncStatus == (long)SyncStatus.LocalOnly || x.SyncStatus == (long)SyncStatus.Deleted);
            return containers != null ? !containers.Any() : true;
        }
        #endregion

        #region Private Methods

        private void enforceUsageOfCache()
        {
            if (null == _cache)
            {
                throw new ArgumentNullException("this._cache", "Any operation other than 'GetDefaultDataForCache' on ContainerRepository object is not possible as the Cached collection object set is NULL!");
            }
        }

        private static string escapeSqlText(string value)
        {
            // A null value becomes an empty string, and each single quote is doubled so the value
            // fits inside a quoted SQL literal; for example, "it's" becomes "it''s".
            return (value ?? string.Empty).Replace("'", "''");
        }
        #endregion

    }//end of class
}//end of namespace

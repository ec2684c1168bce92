using System.Collections.Generic;
using System.Linq;

using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    /// <summary>
    /// This interface provides the abstraction to perform all the database
    /// operations on Container.
    /// </summary>
    public interface IContainerRepository : IRepository<Container>
    {        
        /// <summary>
        /// Delete all entries from the Container table.
        /// </summary>
        /// <returns></returns>
        int DeleteAll();

        /// <summary>
        /// Get Container Id By providing container name.
        /// </summary>
        /// <param name="containerName"></param>
        /// <returns></returns>
        long GetContainerIdByContainerName(string containerName);

        /// <summary>
        /// This function is responsible to  update the status with the changing Container id.
        /// Mostly function is used to update the macro status and modified as status is dependent on this.
        /// </summary>
        /// <param name="ContainerId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        int ChangeContainerStatus(long ContainerId, int status);

        /// <summary>
        /// This function is responsible for update the block status to 1/0 for given container id
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="block"></param>
        /// <returns></returns>
        int ChangeBlockStatus(long containerId, int block);

        /// <summary>
        /// Get Containers by User id. Mostlt used by ShellSync and SyncAdapters
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        IEnumerable<Container> GetByUserId(long userid);

		/// <summary>
        /// Get synced containers.
        /// </summary>
        /// <returns></returns>
		IEnumerable<Container> GetSyncingContainers();

        /// <summary>
        /// Get count of containers for a specific userid.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        int GetCountByUserId(long userId);

        /// <summary>
        /// Get containers by container name.
        /// </summary>
        /// <param name="Containername"></param>
        /// <returns></returns>
        IEnumerable<Container> GetContainerByName(string Containername);

        /// <summary>
        /// Get list of synced containers.
        /// </summary>
        /// <returns></returns>
        IEnumerable<Container> GetSyncedContainers();

        /// <summary>
        /// Update container name.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        int UpdateContainerName(Container item);

        /// <summary>
        /// For storing tmpProcess flush
        /// </summary>
        /// <param name="userid"></param>
        void Flush(long userid);

        /// <summary>
        /// Update container percentage this is used when all the Download Jobs are downloaded for a particular transaction .
        /// </summary>
        /// <param name="ContainerId"></param>
        /// <param name="percentage"></param>
        /// <param name="status"></param>
        void UpdateContainerPercentage(long ContainerId, int percentage, int status = 2);

        /// <summary>
        /// Delete container by the Container id.
        /// </summary>
        /// <param name="id"></param>
        void DeleteContainer(long id);

        /// <summary>
        /// For shutting down application  we have to check whether any container is busy or not
        /// </summary>
        /// <returns></returns>
        bool IsAnyContainerBusy();

        /// <summary>
        /// Get all local containers.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        IEnumerable<Container> GetLocalContainersByUserId(long userId);

        /// <summary>
        /// The ids parameter accepts the long[] returned by GetPossibleWorkableContainers directly,
        /// so the two calls can be chained without conversion. The user id is passed again here as
        /// well.
        /// </summary>
        IEnumerable<Container> GetWorkableContainers(long userid, IEnumerable<long> ids);

        /// <summary>
        /// Returns only ids, not Container objects. The long[] type fits the ids parameter of
        /// GetWorkableContainers and the params containerIds of SetJobExecPaused and
        /// IsContainersInPausedState.
        /// </summary>
        long[] GetPossibleWorkableContainers(long userId);

        /// <summary>
        /// Unlike GetLocalContainersByUserId, this takes no user id, so its result is not narrowed
        /// to one user.
        /// </summary>
        IEnumerable<Container> GetAllLocalContainers();

        /// <summary>
        /// This method primarily gets paused containers.
        /// Normally when a container is in non-default sync state (any other than 'upload/download/none'), when all the jobs finish up, it goes back to 'none' state.
        /// But when pause is initiated, then the state remain unchangd, this method help to get the containers with 0 in Busy and 'upload/download' but not 'none'

        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        long[] GetPausedContainers(long userId);

        /// <summary>
        /// This method take containers to be set as 0 or 2 in Busy to temporarily pause all jobs
        /// and when resumed, it sets the busy value back to 2 and allow the jobs to proceed.
        /// </summary>
        /// <param name="setAsPaused"></param>
        /// <param name="containerIds"></param>
        /// <returns></returns>
        bool SetJobExecPaused(long userId, bool setAsPaused, params long[] containerIds);

        /// <summary>
        /// Takes the same userId and containerIds as SetJobExecPaused. The result is key/value
        /// pairs with an int value rather than a single bool, so callers get one value per pair
        /// instead of a yes/no answer. The Busy states described above are 0 and 2, not 0 and 1.
        /// </summary>
        KeyValuePair<long, int>[] IsContainersInPausedState(long userId, long[] containerIds);
        
        /// <summary>
        /// Takes no user id, so nothing narrows it to one user's containers.
        /// </summary>
        bool AreAllContainersSynced();
    }
}

using System.Collections.Generic;
using System.Linq;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    /// <summary>
    /// Most members here identify a folder by container id plus folder id. GetById and
    /// GetByParentFolderId take a folder id alone, with no container to narrow it.
    /// </summary>
    public interface IFolderRepository : IRepository<Folder>
    {
        /// <summary>
        /// Delete all Folders.
        /// </summary>
        /// <returns></returns>
        int DeleteAll();

        /// <summary>
        /// When folder ids reset up in upload or when two ids in a container move despite having same relative path.
        /// In such scenario needed to update alternate id based relative path and only afterwards do process other operations
        /// </summary>
        /// <param name="relativepath"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        long GetFolderIdByFolderRelativePath(long containerId, string relativepath);

        /// <summary>
        /// Count folders by containerid specified.
        /// </summary>
        /// <param name="containerid">containerid of the container to determine total folders count.</param>        
        /// <returns></returns>
        int GetFoldersCount(int containerid);

        /// <summary>
        /// Like the document version, this takes a long container id, while GetFoldersCount and
        /// GetCountByContainerId take an int. Ids above int.MaxValue cannot be passed to the
        /// counts.
        /// </summary>
        int DeleteFromContainer(long containerid);

        /// <summary>
        /// Unlike the other child lookups, there is no containerId parameter, so nothing here
        /// limits the result to one container.
        /// </summary>
        IEnumerable<Folder> GetByParentFolderId(long parentFolderId);

        /// <summary>
        /// Only ids are passed, whereas IDocumentRepository.UpdateChildRelativePath is given the
        /// new paths. This returns void, so callers get no count of updated rows.
        /// </summary>
        void UpdateChildRelativePath(long containerId, long folderid);

        /// <summary>
        /// Count folders by containerid specified.
        /// </summary>
        /// <param name="containerid">containerid of the container to determine total folders count.</param>        
        /// <returns></returns>
        int GetCountByContainerId(int containerid);

        /// <summary>
        /// Same shape as IDocumentRepository.GetByContainerIds. The two are usually read together
        /// to load a set of containers.
        /// </summary>
        IEnumerable<Folder> GetByContainerIds(IEnumerable<long> containerIds);

        Folder GetByContainerIdsRelativePath(long containerid, string relativepath);

        /// <summary>
        /// Check if a given folder Id  within a given container Id exists in the database.
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderId"></param>
        /// <returns></returns>
        bool FolderExist(int containerId, int folderId);

        /// <summary>
        /// Get Child count 
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderid"></param>
        /// <returns></returns>
        int GetChildItemsCount(long containerId, long folderid);

        /// <summary>
        /// Get child item's size from database.
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderid"></param>
        /// <returns></returns>
        long GetChildItemsSize(long containerId, long folderid);

        /// <summary>
        /// Get top level folders ordered by name in the specified container.
        /// </summary>
        /// <param name="containerid"></param>
        /// <returns></returns>
        IEnumerable<Folder> GetTopLevelFoldersByContainerID(long containerid);
        
        IEnumerable<Folder> GetRelatedFoldersById(long containerId, long folderid);

        /// <summary>
        /// Update selectionState of the specific folder
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderid"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        int UpdateSelectionStateByFolderID(long containerId, long folderid, int state);

        /// <summary>
        /// Update selectionState for all folders depending on the containerId
        /// </summary>
        /// <param name="containerid"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        int UpdateSelectionStateByContainerID(long containerid, int state);

        /// <summary>
        /// Get the details of a folder based on its internal id and containerId.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        Folder GetByIdAndContainerId(long folderId, long containerId);

        /// <summary>
        /// Get a collection of folders using specific container Id and folderIds.
        /// </summary>
        /// <param name="folderIds"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        IEnumerable<Folder> GetByIdsAndContainerId(IEnumerable<long> folderIds, long containerId);

        /// <summary>
        /// Delete an individual folder.
        /// </summary>
        /// <param name="containerId">containerid of the folder to be deleted.</param>
        /// <param name="folderId">internal data mapping Id of the folder to be deleted.</param>
        /// <returns></returns>
        int Delete(long containerId, long folderId);

        /// <summary>
        /// Returns a single level below each root. params lets several roots be passed in one call,
        /// and passing none gives an empty array rather than null.
        /// </summary>
        Folder[] GetImmediateChildren(long containerId, params long[] rootFolderIds);

        /// <summary>
        /// Takes exactly one root. For several roots it must be called once per root, unlike
        /// GetImmediateChildren.
        /// </summary>
        Folder[] GetChildAtAllLevels(long containerId, long rootFolderId);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.DAL.Common.Entities
{
    /// <summary>
    /// This interface provides the abstraction to perform all the database
    /// operations on document except Create().
    /// </summary>
    public interface IDocumentExtRepository : IRepository<Document>
    {
        /// <summary>
        /// Get an individual document entity from the Documents table.
        /// </summary>
        /// <param name="containerId">Container internal data mapping Id.</param>
        /// <param name="documentId">Document internal data mapping Id.</param>
        /// <returns></returns>
        Document GetByContainerIdAndId(long containerId, long documentId);

        /// <summary>
        /// GetByContainerIdAndIds
        /// </summary>
        /// <param name="containerId">Container internal data mapping Id.</param>
        /// <param name="documentIds">Collection of documents internal data mapping Ids.</param>
        /// <returns></returns>
        IEnumerable<Document> GetByContainerIdAndIds(long containerId, IEnumerable<long> documentIds);

        /// <summary>
        /// Delete an individual document.
        /// </summary>
        /// <param name="containerId">containerid of the folder to be deleted.</param>
        /// <param name="documentId">internal data mapping Id of the document to be deleted.</param>
        /// <returns></returns>
        int Delete(long containerId, long documentId);

        /// <summary>
        /// Count documents by given containerid and folderid structure.
        /// </summary>
        /// <param name="containerId">containerid of the container to search for folder.</param>
        /// <param name="folderId">internal data mapping Id of the folder to search for documents.</param>
        /// <returns></returns>
        int CountByFolderIdRelativePath(long containerId, long folderId);

        /// <summary>
        /// Get the available size of all the documents in the given folder.        /// 
        /// </summary>
        /// <param name="containerId">Container internal mapping Id containing the documents.</param>
        /// <param name="folderId">Folder internal mapping Id in which documents being counted for their size.</param>
        /// <returns></returns>
        long GetChildItemSizeByFolderIdRelativePath(long containerId, long folderId);

        /// <summary>
        /// Given a path of a folder in platform and the folderId of that folder, the fileRelativePath in the database table is updated.
        /// Basically, the file relative path of its children must have the 'folderRelativePath'. this function take the task to update that.
        /// </summary>
        /// <param name="folderRelativePath">The path in repository</param>
        /// <param name="folderIdRelativePath">The alternate path comprising of internal id system of this synchronization software</param>
        /// <param name="folderId">its internal data mapping id</param>
        /// <param name="containerId">the container id to which above folder belongs</param>
        /// <returns></returns>
        int UpdateChildRelativePath(string folderRelativePath, string folderIdRelativePath, long folderId, long containerId);

        /// <summary>
        /// The match is a Predicate delegate, not an expression, so it can only be tested against
        /// Document objects in memory and cannot become part of a query. Unlike Delete(containerId,
        /// documentId), it returns a bool rather than an int.
        /// </summary>
        bool Delete(long containerId, Predicate<Document> match);
    }

    /// <summary>
    /// IRepository&lt;Document&gt; is reached both directly and through IDocumentExtRepository.
    /// Both paths lead to the same interface, so there is one GetById, Create, Update and
    /// Delete(long) to implement. Create comes from IRepository&lt;Document&gt; even though the
    /// base summary says it is excluded. DeleteAll and the container-wide members exist only here,
    /// so code typed as IDocumentExtRepository cannot reach them.
    /// </summary>
    public interface IDocumentRepository : IDocumentExtRepository, IRepository<Document>
    {
        /// <summary>
        /// Delete all documents.
        /// </summary>
        /// <returns></returns>
        int DeleteAll();

        /// <summary>
        /// Count documents by given containerId.
        /// </summary>
        /// <param name="containerId"></param>
        /// <returns></returns>
        int GetDocumentsCount(int containerid);

        /// <summary>
        /// This takes a long container id, while GetDocumentsCount and GetCountByContainerId take
        /// an int. An id above int.MaxValue can be passed here but not to those count methods.
        /// </summary>
        int DeleteFromContainer(long containerid);

        /// <summary>
        /// Count documents by containerid specified.
        /// </summary>
        /// <param name="containerid">containerid of the container to determine total documents count.</param>        
        /// <returns></returns>
        int GetCountByContainerId(int containerid);

        /// <summary>
        /// Get all the documents in the collection of containers.
        /// </summary>
        /// <param name="containerIds"></param>
        /// <returns></returns>
        IEnumerable<Document> GetByContainerIds(IEnumerable<long> containerIds);

        /// <summary>
        /// Get a specific file using parent folder and its name.
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderId"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        Document GetByFolderIdContainerIdAndName(long containerId, long folderId, string filename);

        /// <summary>
        /// Check if a document existz for given container id
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderId"></param>
        /// <param name="documentId"></param>
        /// <returns></returns>
        bool DocumentExist(int containerId, int folderId, int documentId);

        /// <summary>
        /// Because folderIds is params, callers can list ids one by one or pass an array. A call
        /// with no folder ids gives the method an empty array, not null. The result is an array,
        /// not a lazy sequence.
        /// </summary>
        Document[] GetByContainerAndFolderIds(long containerId, params long[] folderIds);
    }
}

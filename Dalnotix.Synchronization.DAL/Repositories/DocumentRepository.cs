/*
 * Keeps the documents table of the local sync database and an optional in-memory cache of
 * documents in step, keyed first by container id and then by document id. When a cache is passed
 * to the constructor, reads are answered from the cache, and writes go to the database first and
 * are mirrored into the cache only when at least one row was affected. Without a cache, reads run
 * SQL text built with string.Format. Text values pass through Utility.ReplaceSingleQuote before
 * being placed in SQL, and folder-id paths are written with exactly one trailing backslash.
 */
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    /// <summary>
    /// Serves both repository interfaces over one table. CountByFolderIdRelativePath,
    /// GetChildItemSizeByFolderIdRelativePath and Delete(containerId, match) read or change only
    /// the cache and have no SQL path.
    /// </summary>
    internal sealed class DocumentRepository : IDocumentRepository, IDocumentExtRepository
    {
        /// <summary>
        /// Two-level map whose root key is the container id and whose second key is the document
        /// id. It is null when cache mode is off.
        /// </summary>
        private readonly ConcurrentMappedCollectionL2<long, long, Document> _cache;
        /// <summary>
        /// Set once in the constructor from whether a cache was supplied. Every method that has
        /// both a cache path and a SQL path branches on this flag.
        /// </summary>
        private readonly bool _useCache;
        private readonly DBbase _syncdbContext;

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentRepository"/> class.
        /// </summary>
        /// <param name="cache">
        /// A <see cref="ConcurrentMappedCollectionL2{K, SK, T}"/>.
        /// </param>
        /// <param name="syncdbContext">
        /// Local database context.
        /// </param>
        internal DocumentRepository(ConcurrentMappedCollectionL2<long, long, Document> cache, DBbase syncdbContext)
        {
            this._cache = cache;
            this._useCache = this._cache != null;
            _syncdbContext = syncdbContext;
        }

        #endregion

        #region Implementation of IRepository<Document>
       

        public Document[] GetDefaultDataForCache()
        {
            this.enforceUsageOfCache();
            // Ordering by containerid, then folderid, then documentid returns the rows grouped by
            // container. For example, all documents of container 3 come out next to each other,
            // sorted by folder.
            IEnumerable<Document> source = this._syncdbContext.GetData<Document>("SELECT * FROM documents ORDER BY containerid, folderid, documentid");
            // An empty table yields null rather than an empty array, so callers must check for
            // null.
            if (source != null && source.Count() > 0)
            {
                return source.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Deletes every row of the table and returns the number of rows deleted. The cache is not
        /// touched here.
        /// </summary>
        public int DeleteAll()
        {
            this.enforceUsageOfCache();
            var count =
                this._syncdbContext.ExecuteNonQuery(
                    string.Format( "delete from Documents"));
            return count;

        }

        public int GetCountByContainerId(int containerid)
        {
            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // A container with no cached entry gives null, which is reported as a count of 0.
                var result =  this._cache.GetDataElements(containerid);
                if (result == null)
                    return 0;
                return result.Length;
            }
            else
            return int.Parse(this._syncdbContext.ExecuteScalar(string.Format(
                "select count(*) from documents where containerid={0}", containerid)));
        }


        /// <summary>
        /// Retrieves a <see cref="Document"/> object.
        /// </summary>
        /// <param name="id">
        /// A <see cref="long"/> value that represents the identification number of the document
        /// to be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="Document"/> object that is to be retrieved or NULL reference
        /// representing document that does not exist.
        /// </returns>
        public Document GetById(long id)
        {
            #region Use Cache

            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // With only a document id, the cache is scanned one container after another, and
                // the first container holding a match wins. The cost therefore grows with the
                // number of cached containers.
                foreach (var containerId in this._cache.RootKeys)
                {
                    var items = this._cache.GetDataElements(containerId, x => x.DocumentId == id);
                    if (items != null &&
                        items.Length > 0)
                        return items[0];
                }
                return null;
            } 

            #endregion
            else
            return this._syncdbContext.GetData<Document>(string.Format("select * from documents where documentid={0}", id)).SingleOrDefault();

        }

        public IEnumerable<Document> GetByDocumentIds(IEnumerable<long> ids)
        {
            #region Use Cache

            if (this._useCache)
            {
                var result = new List<Document>();

                this.enforceUsageOfCache();
                // Each container is searched once per requested id, so 3 containers and 4 ids make
                // 12 lookups. An id listed twice adds its document twice, while the SQL IN path
                // returns each row once.
                foreach (var containerId in this._cache.RootKeys)
                {
                    foreach (var id in ids)
                    {
                        var items = this._cache.GetDataElements(containerId, x => x.DocumentId == id);
                        if (items != null &&
                            items.Length > 0)
                            result.AddRange(items);

                    }

                }
                // An empty list, not null, is returned when nothing matches.
                return result;
            } 

            #endregion
            else
            return this._syncdbContext.GetData<Document>(string.Format("select * from documents where documentid in({0})", string.Join(",", ids)));
        }


        public Document GetByContainerIdAndId(long containerId, long documentId)
        {
            #region Use Cache


            // With a cache this is a direct two-key lookup, where found tells a missing key apart
            // from a stored value. Without a cache it falls back to GetById, which matches on the
            // document id alone.
            if (this._useCache)
            {
                this.enforceUsageOfCache();
                bool found = false;
                var doc = _cache.GetDataElement(containerId, documentId, out found);

                if (found)
                    return doc;
                return null;
            } 

            #endregion
            else
            return GetById(documentId);
        }


        public IEnumerable<Document> GetByContainerIdAndIds(long containerId, IEnumerable<long> documentIds)
        {
            #region Use Cache
            if (this._useCache)
            {
                this.enforceUsageOfCache();
                bool found = false;
                List<Document> result = new List<Document>();

                // Ids that are absent from the container are skipped.
                foreach (long id in documentIds)
                {
                    var doc = _cache.GetDataElement(containerId, id, out found);
                    if (found)
                        result.Add(doc);
                }

                // Unlike GetByDocumentIds, an empty result becomes null here.
                if (result.Count > 0)
                    return result;
                return null;
            } 
            #endregion
            else
            return GetByDocumentIds(documentIds);
        }


        public bool DocumentExist(int containerId, int folderId, int documentId)
        {
            #region Use Cache

            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // The cache path checks only the container and document ids. folderId takes part
                // only in the SQL count below.
                var result = GetByContainerIdAndId(containerId, documentId);
                if (result != null)
                    return true;
                return false;
            }
            else
            {

                bool result = false;
                byte check = 0;

                check = byte.Parse(this._syncdbContext.ExecuteScalar(string.Format("select count(*) from documents where containerid={0} and folderid={1} and documentid={2}", containerId, folderId, documentId)));


                // Any non-zero count means the document exists.
                if (check > 0)
                    result = true;


                return result;
            }
            #endregion
        }

        /// <summary>
        /// Creates a new <see cref="Document"/> object.
        /// </summary>
        /// <param name="item">
        /// A <see cref="Document"/> object that is to be created.
        /// </param>
        /// <returns>
        /// An <see cref="int"/> value representing the number of rows affected by create operation
        /// i.e. value of 1 if new record is created otherwise 0.
        /// </returns>
        public int Create(Document item)
        {
            enforceUsageOfCache();

          
            // Create works as an upsert: if the container/document pair is already known, it
            // delegates to Update and returns that row count instead of inserting.
            var doc = this.GetByContainerIdAndId(item.ContainerId,item.DocumentId);

            int retval = 0;

            // FolderIdRelativePath has its trailing backslashes trimmed and exactly one appended,
            // so both 1\5 and 1\5\\ are stored as 1\5\. The sync time is written through
            // ToSqlLiteDateTimeString.
            if (doc == null)
                retval = this._syncdbContext.ExecuteNonQuery(
                string.Format(
                    "insert into documents(documentId,folderid,containerid,documentname,folderrelativepath,folderidrelativepath,documentlastsynctime,revisionnumber,documentsize,itemhash) values({0},{1},{2},'{3}','{4}','{5}','{6}',{7},{8},'{9}')",
                    item.DocumentId,item.FolderId,item.ContainerId, Utility.ReplaceSingleQuote(item.DocumentName), Utility.ReplaceSingleQuote(item.FolderRelativePath), Utility.ReplaceSingleQuote(item.FolderIdRelativePath.TrimEnd('\\')+"\\")/*folderidrelativepath*/, item.DocumentLastSyncTime.ToSqlLiteDateTimeString(), item.RevisionNumber,item.DocumentSize,Utility.ReplaceSingleQuote(item.ItemHash)));
            else
                return Update(item);

            if (_useCache && retval > 0)
            {
                // The caller's item is given the same normalised path before it is cached, so the
                // cached value matches what was written to the table.
                item.FolderIdRelativePath = (item.FolderIdRelativePath.TrimEnd('\\') + "\\");
                this._cache.Add(item.ContainerId,item.DocumentId,item);
            }

            return retval;
        }

        /// <summary>
        /// Updates a <see cref="Document"/> object.
        /// </summary>
        /// <param name="item">
        /// A <see cref="Document"/> object that is to be updated.
        /// </param>
        /// <returns>
        /// An <see cref="int"/> value representing the number of rows affected by update operation
        /// i.e. value of 1 if record is updated otherwise 0.
        /// </returns>
        public int Update(Document item)
        {
            enforceUsageOfCache();

            int retval = 0;
            // Rows are matched by documentid only, and containerid and folderid are rewritten too,
            // so this call can move a document to another folder or container in the table.
            retval = this._syncdbContext.ExecuteNonQuery(string.Format("update documents set documentname='{0}',folderrelativepath='{1}',folderidrelativepath='{2}',documentlastsynctime='{3}',containerid={4},folderid={5},revisionnumber={6},documentsize={7},itemhash='{8}' where documentid={9}", Utility.ReplaceSingleQuote(item.DocumentName),Utility.ReplaceSingleQuote(item.FolderRelativePath),Utility.ReplaceSingleQuote(item.FolderIdRelativePath.TrimEnd('\\') + "\\"),item.DocumentLastSyncTime.ToSqlLiteDateTimeString(),item.ContainerId,item.FolderId,item.RevisionNumber,item.DocumentSize,Utility.ReplaceSingleQuote(item.ItemHash),item.DocumentId));


            // The cache changes only when the database reported an updated row. An update that
            // hits no row leaves the cache as it was.
            if (_useCache && retval > 0)
            {
                item.FolderIdRelativePath = (item.FolderIdRelativePath.TrimEnd('\\') + "\\");
                this._cache.Update(item.ContainerId,item.DocumentId,item);
            }

            return retval;
        }

        /// <summary>
        /// Deletes a <see cref="Document"/> object.
        /// </summary>
        /// <param name="id">
        /// A <see cref="long"/> value representing the identification number of the document
        /// to be deleted.
        /// </param>
        /// <returns>
        /// An <see cref="int"/> value representing the number of rows affected by delete operation
        /// i.e. value of 1 if document is deleted otherwise 0.
        /// </returns>
        public int Delete(long id)
        {

            #region Use Cache


            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // The container id is found through the cache scan in GetById, and then the
                // two-key Delete is called. An id that is not cached returns -1, whereas the SQL
                // path returns 0 for a missing row.
                var item = GetById(id);
                if (item == null)
                    return -1;
               return Delete(item.ContainerId, item.DocumentId);
            }
            else
            #endregion

                return this._syncdbContext.ExecuteNonQuery(string.Format("delete from documents where documentid={0}",id), System.Data.CommandType.Text);
        }

        #endregion


        #region IDocumentRepository Members


        public int Delete(long containerId, long documentId)
        {
            #region Use Cache

            if (this._useCache)
            {

                enforceUsageOfCache();


                var result = 0;
                // The SQL delete matches on documentid alone. containerId is used only to address
                // the cache entry below.
                result = this._syncdbContext.ExecuteNonQuery(string.Format("delete from documents where documentid={0}", documentId), System.Data.CommandType.Text);

                if (result > 0)
                    this._cache.Remove(containerId, documentId);
                return result;
            }
            #endregion
            else
                return this._syncdbContext.ExecuteNonQuery(string.Format("delete from documents where documentid={0}", documentId), System.Data.CommandType.Text);

        }

        #endregion 


        public IEnumerable<Document> GetByContainerIds(IEnumerable<long> containerIds)
        {
            #region Use Cache

            if (this._useCache)
            {
                this.enforceUsageOfCache();

                var result = new List<Document>();

                foreach (var container in containerIds)
                {

                    // Containers with no cached entry are skipped, so an empty list comes back
                    // when none of them is cached.
                    var item = this._cache.GetDataElements(container);
                    if (item != null)
                        result.AddRange(item);

                }
                return result;
            }
            #endregion
            else
            return this._syncdbContext.GetData<Document>(string.Format("select * from documents where containerid in({0})", string.Join(",", containerIds)));
        }


        public Document GetByFolderIdContainerIdAndName(long containerId, long folderId, string filename)
        {
            #region Use Cache
            if (this._useCache)
            {
                this.enforceUsageOfCache();

                // This name comparison is case-sensitive, while the SQL path compares with COLLATE
                // NOCASE and filters by folder and name only.
                var items = this._cache.GetDataElements(containerId, (x) => x.DocumentName == filename && x.FolderId == folderId);
                if (items == null)
                    return null;
                // When several documents in the folder share a name, the first match is returned.
                return items[0];

            }
            #endregion
            else
            return this._syncdbContext.GetData<Document>(string.Format("select * from documents where folderid={0} and documentname='{1}' COLLATE NOCASE", folderId,Utility.ReplaceSingleQuote(filename))).SingleOrDefault();

        }

        public Document[] GetByContainerAndFolderIds(long containerId, params long[] folderIds)
        {

            #region Use Cache

            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // folderIds.Contains is a linear scan done once per cached document of the
                // container.
                var result = this._cache.GetDataElements(containerId, x => folderIds.Contains(x.FolderId));
                // Both paths return null rather than an empty array when no document matches.
                if (result == null || result.Length <= 0)
                    return null;
                return result;
            }
            #endregion

            else
            {
                // Folder ids are joined with commas, so passing 4 and 7 gives IN(4,7).
                string sql = string.Format("SELECT * FROM Documents WHERE ContainerId={0} AND FolderId IN({1})", containerId, string.Join(",", folderIds));
                var results = this._syncdbContext.GetData<Document>(sql);
                if (results == null || !results.Any())
                    return null;
                return results.ToArray();
            }

        }


        public int DeleteFromContainer(long containerid)
        {
            enforceUsageOfCache();

            var result = 0;
            result = this._syncdbContext.ExecuteNonQuery(string.Format("delete from documents where containerid={0}", containerid), System.Data.CommandType.Text);

            // On success the whole container entry is dropped from the cache in one call.
            if (_useCache && result > 0)
                this._cache.Remove(containerid);
            return result;
        }



        public int GetDocumentsCount(int containerid)
        {
            #region Use Cache

            if (this._useCache)
            {
                this.enforceUsageOfCache();
                // Same cache count as GetCountByContainerId. The SQL path counts documentid
                // instead of rows.
                var result = this._cache.GetDataElements(containerid);
                if (result == null)
                    return 0;
                return result.Length;
            }
            #endregion

           else
            return int.Parse(this._syncdbContext.ExecuteScalar(string.Format("select count(documentid) from documents where containerid={0}", containerid)));
        }

        public int CountByFolderIdRelativePath(long containerId, long folderId)
        {
            enforceUsageOfCache();

            // The folder-id path is split on backslashes and whole segments are compared. For
            // 1\12\5\, folder 12 matches but folder 2 does not. This counts documents directly in
            // the folder and in any folder below it.
            var result = this._cache.GetDataElements(containerId, x => x.FolderIdRelativePath.Split('\\').Contains(folderId.ToString()));
            if (result == null)
                return 0;
            return result.Count();
        }

        public long GetChildItemSizeByFolderIdRelativePath(long containerId, long folderId)
        {
            enforceUsageOfCache();

            long size = 0;

            // The same whole-segment match as CountByFolderIdRelativePath, so it covers
            // descendants at any depth.
            var result = this._cache.GetDataElements(containerId, x => x.FolderIdRelativePath.Split('\\').Contains(folderId.ToString()));
            if (result == null)
                return 0;


            foreach (var file in result)
            {
                // Sizes are summed over every matching document, so sizes 100 and 250 give 350.
                size += file.DocumentSize;
            }

            return size;
        }

        public int UpdateChildRelativePath(string folderRelativePath, string folderIdRelativePath, long folderId, long containerId)
        {


            enforceUsageOfCache();

            var result = 0;

            // The table rows are matched by folderid only, while the cache update below also
            // requires the container id. The paths are stored exactly as given, without the
            // trailing-backslash normalisation that Create and Update apply.
            result = this._syncdbContext.ExecuteNonQuery(string.Format("update documents set folderrelativepath='{0}',FolderIdRelativePath='{1}' where folderid={2}",Utility.ReplaceSingleQuote(folderRelativePath),Utility.ReplaceSingleQuote(folderIdRelativePath), folderId), System.Data.CommandType.Text);

            if (_useCache && result > 0)
            { 

                // The setter runs on every cached document whose folder and container ids both
                // match.
                this._cache.Update(x => x.FolderId==folderId && x.ContainerId==containerId,
                x => {
                    x.FolderRelativePath = folderRelativePath;
                    x.FolderIdRelativePath = folderIdRelativePath;
                });

            }
            return result;
        }




        #region IDocumentExtRepository Members


        public bool Delete(long containerId, Predicate<Document> match)
        {
            enforceUsageOfCache();
            var result = false;

            // Removes the matching documents from one container's cache only. The documents table
            // is not changed.
            result = this._cache.Remove(containerId,match);
            
            return result;
        }

        #endregion 


        #region Utilities

        /// <summary>
        /// Enforces usage of cached collection.
        /// </summary>
        private void enforceUsageOfCache()
        {
            // Does nothing when cache mode is off.
            if (!this._useCache) return;

            if (this._cache != null) return;

            throw new ArgumentNullException(
                "this._cache",
                "Any operation other than 'GetDefaultDataForCache' on DocumentRepository object is not possible as the Cached collection object set is NULL!");
        }

        #endregion
    }
}

/*
 * Stores folder records in a folders table and, when a two-level cache is supplied, mirrors each
 * change into that cache, keyed by container id and then by folder id. Most public members check
 * _useCache and either read the cache or build SQL text. Writes always go to the database first
 * and touch the cache only when rows were affected. Subtree operations rely on
 * FolderIdRelativePath being a backslash-separated chain of ids that ends with the folder's own id
 * and a trailing backslash. That chain is matched with hasPathSegment in memory or with a LIKE
 * pattern in SQL, and documents under a subtree are handled alongside through the document
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Dalnotix.Synchronization.Common.Collections;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;

namespace Dalnotix.Synchronization.DAL.Repositories
{
    /// <summary>
    /// Implements both repository interfaces over one folders table. Instances can be created only
    /// inside this assembly because the constructor is internal.
    /// </summary>
    public class FolderRepository : IFolderRepository, IRepository<Folder>
    {
        /// <summary>
        /// Two-level cache: the first key is the container id and the second is the folder id, as
        /// the Add, Update and GetDataElement calls below pass them. RootKeys enumerates the
        /// container ids.
        /// </summary>
        private readonly ConcurrentMappedCollectionL2<long, long, Folder> _cache;

        //if this var is false everything will be carried out with help of
        // raw sql only, so the DB is representing the true status
        private readonly bool _useCache;
        /// <summary>
        /// Database access used for all SQL. Each statement is built with string.Format, so text
        /// values go through Utility.ReplaceSingleQuote before being embedded.
        /// </summary>
        private readonly DBbase _syncdbContext;
        /// <summary>
        /// Document repository that handles the document side of subtree work: counting, sizing,
        /// path rewrites and cache removal for documents under a folder.
        /// </summary>
        private readonly IDocumentExtRepository _repoDocExt;

        /// <summary>
        /// Passing a null cache switches the instance into raw SQL mode for its whole lifetime,
        /// since _useCache is set only here.
        /// </summary>
        internal FolderRepository(ConcurrentMappedCollectionL2<long, long, Folder> cache,
            DBbase syncdbContext, IDocumentExtRepository repoDocExt)
        {
            _cache = cache;
            _useCache = !(_cache == null);
            _syncdbContext = syncdbContext;
            _repoDocExt = repoDocExt;
        }

        /// <summary>
        /// Reads the whole table straight from the database in either mode, ordered by ContainerId
        /// then FolderId so the rows of one container come together. Returns null rather than an
        /// empty array when there are no rows.
        /// </summary>
        public Folder[] GetDefaultDataForCache()
        {
            enforceUsageOfCache();
            var folders = _syncdbContext.GetData<Folder>("SELECT * FROM folders " +
                                                         "ORDER BY ContainerId, FolderId");
            if (folders == null || folders.Count() <= 0)
                return null;
            return folders.ToArray();
        }

        /// <summary>
        /// Clears the table with a single statement and returns the affected row count. Only the
        /// database is touched here.
        /// </summary>
        public int DeleteAll()
        {
            enforceUsageOfCache();
            var count = _syncdbContext.ExecuteNonQuery(
                string.Format("delete from folders")
                , CommandType.Text);
            return count;
        }

        public int GetCountByContainerId(int containerid)
        {
            // In cache mode the count is the number of folders stored under the container key, or
            // 0 when the key is absent. Otherwise the count string from the database is parsed
            // with int.Parse.
            if (_useCache)
            {
                enforceUsageOfCache();
                Folder[] folders = _cache.GetDataElements(containerid);
                if (folders == null)
                    return 0;
                return folders.Length;
            }

            return int.Parse(_syncdbContext.ExecuteScalar(string.Format("select count(*) from folders where containerid={0}", containerid), CommandType.Text));
        }

        /// <summary>
        /// True when a folder with both ids is present. Cache mode reuses GetByIdAndContainerId,
        /// and SQL mode counts the matching rows.
        /// </summary>
        public bool FolderExist(int containerId, int folderId)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folder = GetByIdAndContainerId(folderId, containerId);
                if (folder == null)
                    return false;
                return true;
            }
            var count = 0;
            count =
                int.Parse(_syncdbContext.ExecuteScalar(
                    string.Format("select count(*) from folders where containerid={0} and folderid={1}", containerId, folderId)
                    , CommandType.Text));
            if (count <= 0)
                return false;
            return true;
        }



        public IEnumerable<Folder> GetByFolderIds(IEnumerable<long> ids)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folders = new List<Folder>();
                // Cache mode scans every container for each requested id, so an id found in two
                // containers contributes two folders, and results follow the order of the ids. SQL
                // mode joins the ids into an IN list, so [3, 8] becomes in(3,8).
                foreach (var item in ids)
                {
                    foreach (var rootKey in _cache.RootKeys)
                    {
                        Folder[] fList = _cache.GetDataElements(rootKey, x => x.FolderId == item);
                        if (fList != null && fList.Length > 0)
                        {
                            folders.AddRange(fList);
                        }
                    }
                }
                return folders;
            }
            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where folderid in({0})", string.Join(",", ids)));
        }

        /// <summary>
        /// Looks a folder up by id alone. In cache mode the first container in RootKeys order that
        /// holds the id wins. In SQL mode SingleOrDefault returns null for no row and throws when
        /// several rows share the id.
        /// </summary>
        public Folder GetById(long id)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                foreach (var rootKey in _cache.RootKeys)
                {
                    Folder[] folders = _cache.GetDataElements(rootKey, x => x.FolderId == id);
                    if (folders != null && folders.Length > 0)
                    {
                        return folders[0];
                    }
                }
                return null;
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where folderid={0}", id))
               .SingleOrDefault();
        }

        public Folder GetByIdAndContainerId(long folderId, long containerId)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                bool found = false;
                var folder = _cache.GetDataElement(containerId, folderId, out found);
                if (!found)
                {
                    return null;
                }
                return folder;
            }

            // Without the cache the container id plays no part, and the lookup falls back to
            // GetById on the folder id alone.
            return GetById(folderId);
        }

        public IEnumerable<Folder> GetByIdsAndContainerId(IEnumerable<long> folderIds, long containerId)
        {
            if (_useCache)
            {

                enforceUsageOfCache();
                var found = false;
                var folders = new List<Folder>();
                foreach (var folderId in folderIds)
                {
                    var folder = _cache.GetDataElement(containerId, folderId, out found);
                    if (found)
                        folders.Add(folder);
                }
                // Returns null, not an empty list, when none of the ids is cached under this
                // container.
                if (folders.Count < 1)
                    return null;
                return folders;
            }

            // SQL mode filters by folder ids only, through GetByFolderIds.
            return GetByFolderIds(folderIds);
        }

        /// <summary>
        /// Acts as an upsert: when the id pair already exists it returns the result of Update
        /// instead of inserting.
        /// </summary>
        public int Create(Folder item)
        {

            enforceUsageOfCache();
            var folder = GetByIdAndContainerId(item.FolderId, item.ContainerId);
            int count = 0;
            if (folder == null)
            {
                // The id path is stored with exactly one trailing backslash: TrimEnd strips all of
                // them and one is appended, so "4\12\\" and "4\12" both become "4\12\".
                // hasPathSegment and the LIKE patterns depend on that closing separator.
                count = _syncdbContext.ExecuteNonQuery(string.Format(
                    "insert into folders(folderId,containerid,foldername,folderrelativepath,folderidrelativepath,folderlastsynctime,selectionstate,parentfolderid) values({0},{1},'{2}','{3}','{4}','{5}',{6},{7})"
                    , item.FolderId
                    , item.ContainerId
                    , Utility.ReplaceSingleQuote(item.FolderName)
                    , Utility.ReplaceSingleQuote(item.FolderRelativePath)
                    , Utility.ReplaceSingleQuote(item.FolderIdRelativePath.TrimEnd('\\') + "\\")
                    , item.FolderLastSyncTime.ToSqlLiteDateTimeString()
                    , item.SelectionState
                    , item.ParentFolderId)
                    , CommandType.Text);
            }
            else
            {
                return Update(item);
            }
            if (_useCache && count > 0)
            {
                // The item's own path is normalized the same way before caching, so the cache and
                // the table hold the same string. Nothing is cached when the insert affected no
                // rows.
                item.FolderIdRelativePath = item.FolderIdRelativePath.TrimEnd('\\') + "\\";
                _cache.Add(item.ContainerId, item.FolderId, item);
            }
            return count;
        }

        /// <summary>
        /// Matches the row by folder id only and rewrites every other column, including
        /// containerid. The cache update is keyed by the item's ContainerId and runs only when a
        /// row changed.
        /// </summary>
        public int Update(Folder item)
        {
            enforceUsageOfCache();
            var count = 0;

            count = _syncdbContext.ExecuteNonQuery(string.Format(
                    "update folders set foldername='{0}',folderrelativepath='{1}',FolderIdRelativePath='{2}',folderlastsynctime='{3}',containerid={4},SelectionState={5},parentfolderid={6} where folderid={7}"
                    , Utility.ReplaceSingleQuote(item.FolderName)
                    , Utility.ReplaceSingleQuote(item.FolderRelativePath)
                    , Utility.ReplaceSingleQuote(item.FolderIdRelativePath.TrimEnd('\\') + "\\")
                    , item.FolderLastSyncTime.ToSqlLiteDateTimeString()
                    , item.ContainerId
                    , item.SelectionState
                    , item.ParentFolderId
                    , item.FolderId),
                CommandType.Text);
            if (_useCache && count > 0)
            {
                item.FolderIdRelativePath = item.FolderIdRelativePath.TrimEnd('\\') + "\\";
                _cache.Update(item.ContainerId, item.FolderId, item);
            }
            return count;
        }

        /// <summary>
        /// Cache mode resolves the folder's container first and delegates to the two-key overload.
        /// It returns -1 when the id is not cached.
        /// </summary>
        public int Delete(long id)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folder = GetById(id);
                if (folder == null)
                    return -1;
                return Delete(folder.ContainerId, folder.FolderId);
            }

            var folder1 = GetById(id);
            if (folder1 != null)
            {
                // When the folder exists, this deletes every folder and document whose id path
                // contains the id as a whole segment, the folder itself included, and returns the
                // two row counts added together. The leading '\' lets '%\id\%' match an id at the
                // start of the path: "\" joined to "5\9\" gives "\5\9\", which matches '%\5\%'.
                return _syncdbContext.ExecuteNonQuery(
                    string.Format("delete from folders where '\\' || folderidrelativepath like '%\\{0}\\%'"
                        , id)
                    , CommandType.Text)
                    +
                    _syncdbContext.ExecuteNonQuery(
                     string.Format("delete from documents where '\\' || folderidrelativepath like '%\\{0}\\%'"
                         , id)
                     , CommandType.Text);
            }
            else
            {
                // For an id with no stored folder, this plain delete by folder id is issued
                // instead.
                return _syncdbContext.ExecuteNonQuery(
                    string.Format("delete from folders where folderid={0}"
                        , id)
                    , CommandType.Text);
            }
        }

        public int Delete(long containerId, long folderId)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folder = GetByIdAndContainerId(folderId, containerId);
                int count = 0;
                if (folder != null)
                {
                    count = _syncdbContext.ExecuteNonQuery(
                        string.Format("delete from folders where '\\' || folderidrelativepath like '%\\{0}\\%'"
                            , folderId)
                        , CommandType.Text)
                        +
                        _syncdbContext.ExecuteNonQuery(
                         string.Format("delete from documents where '\\' || folderidrelativepath like '%\\{0}\\%'"
                             , folderId)
                         , CommandType.Text);
                }
                else
                {
                    count = _syncdbContext.ExecuteNonQuery(
                        string.Format("delete from folders where folderid={0}"
                            , folderId)
                        , CommandType.Text);
                }
                if (count > 0)
                {
                    if (folder != null)
                    {
                        // Cache entries are removed only after the database reports deleted rows.
                        // The subtree predicate mirrors the SQL LIKE pattern, and the document
                        // repository receives the same predicate for documents.
                        _cache.Remove(containerId, x => hasPathSegment(x.FolderIdRelativePath, folderId));
                        _repoDocExt.Delete(containerId, x => hasPathSegment(x.FolderIdRelativePath, folderId));
                    }
                    else
                    {
                        // For a folder that was not found in the cache, only its single key is
                        // removed.
                        _cache.Remove(containerId, folderId);
                    }
                }
                return count;
            }

            // SQL mode repeats the same two-way choice as Delete(long): a subtree delete for a
            // known folder, otherwise a plain delete by id.
            var folder1 = GetById(folderId);
            if (folder1 != null)
            {
                return _syncdbContext.ExecuteNonQuery(
                    string.Format("delete from folders where '\\' || folderidrelativepath like '%\\{0}\\%'"
                        , folderId)
                    , CommandType.Text)
                    +
                    _syncdbContext.ExecuteNonQuery(
                     string.Format("delete from documents where '\\' || folderidrelativepath like '%\\{0}\\%'"
                         , folderId)
                     , CommandType.Text);
            }
            else
            {
                return _syncdbContext.ExecuteNonQuery(
                    string.Format("delete from folders where folderid={0}"
                        , folderId)
                    , CommandType.Text);
            }
        }

        /// <summary>
        /// Concatenates each container's folders in input order. Containers absent from the cache
        /// add nothing, so the result is an empty list rather than null.
        /// </summary>
        public IEnumerable<Folder> GetByContainerIds(IEnumerable<long> containerIds)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folders = new List<Folder>();
                foreach (long containerId in containerIds)
                {
                    Folder[] tFolders = _cache.GetDataElements(containerId);
                    if (tFolders != null)
                        folders.AddRange(tFolders);
                }
                return folders;
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where containerid in({0})", string.Join(",", containerIds)));
        }

        /// <summary>
        /// all first level child folders
        /// </summary>
        /// <param name="parentFolderId"></param>
        /// <returns></returns>
        public IEnumerable<Folder> GetByParentFolderId(long parentFolderId)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                // The predicate runs over every container, so children are found by parent id
                // alone, just as the SQL has no container filter. An empty list replaces null.
                var folders = _cache.GetDataElements(x => x.ParentFolderId == parentFolderId);
                if (folders == null)
                    return new List<Folder>();
                return folders;
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where parentFolderId={0}"
                   , parentFolderId));
        }

        /// <summary>
        /// Returns the direct children of any of the given parents within one container, or null
        /// when there are none. GetChildAtAllLevels relies on that null to stop.
        /// </summary>
        public Folder[] GetImmediateChildren(long containerId, params long[] rootFolderIds)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var folders = _cache.GetDataElements(containerId, x => rootFolderIds.Contains(x.ParentFolderId));
                if (folders == null || folders.Length <= 0)
                    return null;
                return folders;
            }

            //Alternative native implementation 
            var sql = string.Format("SELECT * FROM Folders WHERE ContainerId={0} AND ParentFolderId IN({1})", containerId, string.Join(",", rootFolderIds));
            var results = _syncdbContext.GetData<Folder>(sql);
            if (results != null && results.Count() > 0)
            {
                return results.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Walks the tree one level per loop, each pass asking GetImmediateChildren for the
        /// children of the previous level's folder ids. For root 1 with children 2 and 3, and 4
        /// under 2, the passes query [1], [2,3] and then [4], which yields nothing and ends the
        /// loop with [2,3,4]. The root itself is not included, and null comes back when it has no
        /// children.
        /// </summary>
        public Folder[] GetChildAtAllLevels(long containerId, long rootFolderId)
        {
            var allSubFolders = new List<Folder>();

            Folder[] subFolders = null;
            long[] rootFolderIds = null;
            while (true)
            {
                // rootFolderIds is null only on the first pass, which seeds the walk with the
                // root. Later passes use the folders just found.
                if (rootFolderIds == null)
                {
                    rootFolderIds = new[] { rootFolderId };
                }
                else
                {
                    rootFolderIds = subFolders.Select(x => x.FolderId).ToArray();
                }

                subFolders = GetImmediateChildren(containerId, rootFolderIds);
                if (subFolders == null || subFolders.Count() <= 0)
                {
                    break;
                }
                allSubFolders.AddRange(subFolders);
            }

            if (allSubFolders.Count <= 0)
            {
                return null;
            }

            return allSubFolders.ToArray();
        }

        public Folder GetByContainerIdsRelativePath(long containerid, string relativepath)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                // Matching ignores case in both modes: ToLower on each side in memory, COLLATE
                // NOCASE in SQL. The cache returns the first match, while SingleOrDefault in SQL
                // mode throws when several rows match.
                Folder[] folders = _cache.GetDataElements(containerid, x => x.FolderRelativePath.ToLower() == relativepath.ToLower());
                if (folders == null)
                    return null;
                return folders.FirstOrDefault();
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where containerid={0} and folderrelativepath='{1}' COLLATE NOCASE"
                   , containerid, Utility.ReplaceSingleQuote(relativepath)))
               .SingleOrDefault();
        }

        public int GetChildItemsCount(long containerId, long folderid)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                var foldersCount = 0;
                var documentsCount = 0;

                Folder[] folderList = _cache.GetDataElements(containerId, x => hasPathSegment(x.FolderIdRelativePath, folderid));
                if (folderList != null)
                    foldersCount = folderList.Length;
                documentsCount = _repoDocExt.CountByFolderIdRelativePath(containerId, folderid);
                // The subtree match includes the folder itself, since its id path ends with its
                // own id, so 1 is taken off. A folder 7 with two subfolders and five documents
                // below it gives 3 + 5 - 1 = 7. When nothing matches at all, the result is -1.
                return foldersCount + documentsCount - 1;
            }

            var foldersCount1 = int.Parse(_syncdbContext.ExecuteScalar(string.Format(
                        "select count(folderid) from folders where '\\' || folderidrelativepath like '%\\{0}\\%'",
                        folderid)
                        , CommandType.Text));
            var documentsCount1 = int.Parse(_syncdbContext.ExecuteScalar(string.Format(
                        "select count(documentid) from documents where '\\' || folderidrelativepath like '%\\{0}\\%'",
                        folderid)
                        , CommandType.Text));
            return foldersCount1 + documentsCount1 - 1;
        }

        /// <summary>
        /// Returns 0 when the folder is not found under the container. Otherwise it sums the
        /// document sizes in the folder's subtree, through the document repository in cache mode.
        /// </summary>
        public long GetChildItemsSize(long containerId, long folderid)
        {
            enforceUsageOfCache();
            long size = 0;

            var f = GetByIdAndContainerId(folderid, containerId);

            if (f != null)
            {
                if (_useCache)
                {
                    size = _repoDocExt.GetChildItemSizeByFolderIdRelativePath(containerId, folderid);
                }
                else
                {
                    var sql = string.Format(
                                  "select sum(documentsize) from documents where '\\' || folderidrelativepath like '%\\{0}\\%'",
                                  folderid);
                    var scalar = _syncdbContext.ExecuteScalar(sql
                            , CommandType.Text);
                    // A null or empty scalar, as for a subtree with no documents, is reported as
                    // size 0.
                    if (scalar == null || scalar.Length <= 0)
                    {
                        return 0;
                    }
                    var retValue = 0L;
                    // On a parse failure TryParse leaves retValue at 0, so the error is traced and
                    // 0 is returned.
                    if (!long.TryParse(scalar, out retValue))
                    {
                        Trace.TraceError("Failed to parse size data [{0}] returned!", scalar);
                    }
                    return retValue;
                }
            }

            return size;
        }

        /// <summary>
        /// Removes every folder of one container, then drops the whole container key from the cache
        /// only if rows were deleted.
        /// </summary>
        public int DeleteFromContainer(long containerid)
        {
            enforceUsageOfCache();
            int count = 0;
            count = _syncdbContext.ExecuteNonQuery(string.Format(
                    "delete from folders where containerid={0}"
                    , containerid)
                    , CommandType.Text);
            if (_useCache && count > 0)
            {
                _cache.Remove(containerid);
            }
            return count;
        }

        /// <summary>
        /// Gives the same result as GetCountByContainerId.
        /// </summary>
        public int GetFoldersCount(int containerid)
        {
            enforceUsageOfCache();
            return GetCountByContainerId(containerid);
        }

        /// <summary>
        /// Rebuilds paths one level below the given folder from that folder's stored paths.
        /// Documents are delegated to the document repository, then each direct child gets its
        /// parent's paths plus its own name or id. A parent "A\B" with id path "1\2\" and child 5
        /// named "C" gives "A\B\C" and "1\2\5\". Grandchildren are not rewritten by this call, and
        /// nothing happens when the folder is not found.
        /// </summary>
        public void UpdateChildRelativePath(long containerId, long folderid)
        {
            enforceUsageOfCache();
            var folder = GetByIdAndContainerId(folderid, containerId);
            int count;
            if (folder != null)
            {
                //Update documents
                _repoDocExt.UpdateChildRelativePath(folder.FolderRelativePath, folder.FolderIdRelativePath, folderid, containerId);

                //Update folders
                var subFolders = GetByParentFolderId(folderid).ToList();
                // The children come from GetByParentFolderId, which filters by parent id only,
                // across containers in cache mode too.
                foreach (var cfolder in subFolders)
                {
                    // Quotes are escaped separately in each piece of the SQL text, while the cache
                    // below receives the unescaped values.
                    count = _syncdbContext.ExecuteNonQuery(string.Format(
                            "update folders set folderrelativepath='{0}',FolderIdRelativePath='{1}' where folderid={2}",
                            Utility.ReplaceSingleQuote(folder.FolderRelativePath) + "\\" + Utility.ReplaceSingleQuote(cfolder.FolderName)
                            , Utility.ReplaceSingleQuote(folder.FolderIdRelativePath + cfolder.FolderId.ToString() + "\\")
                            , cfolder.FolderId)
                            , CommandType.Text);

                    if (_useCache && count > 0)
                    {
                        // The cache entry is changed in place through the update action, keyed by
                        // the container passed in, and only when the row was updated.
                        _cache.Update(containerId, cfolder.FolderId, x =>
                        {
                            x.FolderRelativePath = folder.FolderRelativePath + "\\" + cfolder.FolderName;
                            x.FolderIdRelativePath = folder.FolderIdRelativePath + cfolder.FolderId.ToString() + "\\";
                        });
                    }
                }
            }

        }

        /// <summary>
        /// A ParentFolderId of 0 marks a top-level folder. The cache path returns an empty list
        /// when none exist.
        /// </summary>
        public IEnumerable<Folder> GetTopLevelFoldersByContainerID(long containerid)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                Folder[] folders = _cache.GetDataElements(containerid, x => x.ParentFolderId == 0);

                if (folders == null)
                    return new List<Folder>();
                return folders;
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where containerid={0} and parentFolderId=0"
                   , containerid));
        }

        public IEnumerable<Folder> GetRelatedFoldersById(long containerId, long folderid)
        {
            if (_useCache)
            {
                enforceUsageOfCache();
                // In cache mode this returns the folder and all its descendants in the container,
                // meaning every entry whose id path has the id as a segment. The SQL variant
                // applies the same LIKE pattern.
                Folder[] folders = _cache.GetDataElements(containerId, x => hasPathSegment(x.FolderIdRelativePath, folderid));

                if (folders == null)
                    return new List<Folder>();
                return folders;
            }

            return _syncdbContext.GetData<Folder>(
               string.Format("select * from folders where '\\' || folderidrelativepath like '%\\{0}\\%'"
                    , folderid));
        }

        public int UpdateSelectionStateByFolderID(long containerId, long folderid, int state)
        {
            enforceUsageOfCache();

            // Sets the state on the folder and every descendant, selected by the same id-path
            // segment rule as hasPathSegment. The cache update applies that predicate across all
            // entries.
            var count = _syncdbContext.ExecuteNonQuery(string.Format(
                   "update folders set SelectionState={0} where '\\' || folderidrelativepath like '%\\{1}\\%'",
                   state
                   , folderid)
                   , CommandType.Text);
            if (_useCache && count > 0)
            {
                _cache.Update(x => hasPathSegment(x.FolderIdRelativePath, folderid), x =>
                {
                    x.SelectionState = state;
                });
            }
            return count;
        }

        /// <summary>
        /// Sets the state on every folder in one container. The cache update selects entries by
        /// their ContainerId field rather than by the container key.
        /// </summary>
        public int UpdateSelectionStateByContainerID(long containerid, int state)
        {
            enforceUsageOfCache();
            var count = _syncdbContext.ExecuteNonQuery(string.Format(
                    "update folders set SelectionState={0} where containerid={1}",
                    state
                    , containerid)
                    , CommandType.Text);
            if (_useCache && count > 0)
            {
                _cache.Update(x => x.ContainerId == containerid, x =>
                {
                    x.SelectionState = state;
                });
            }
            return count;
        }

        /// <summary>
        /// Returns -1 as the not-found value, otherwise the stored folder id.
        /// </summary>
        public long GetFolderIdByFolderRelativePath(long containerId, string relativepath)
        {
            enforceUsageOfCache();
            var folder = GetByContainerIdsRelativePath(containerId, relativepath);
            if (folder != null)
                return folder.FolderId;
            return -1;
        }

        /// <summary>
        /// Returns at once in SQL mode, so callers can call it unconditionally. It throws
        /// ArgumentNullException only when cache mode is on and the cache reference is null.
        /// </summary>
        private void enforceUsageOfCache()
        {
            if (!_useCache)
            {
                return;
            }
            if (_cache != null)
            {
                return;
            }
            throw new ArgumentNullException("this._cache", "Any operation other than " +
                "'GetDefaultDataForCache' on JobRepository object is not possible as the " +
                "Cached collection object set is NULL!");
        }

        /// <summary>
        /// Tests whether id is a whole segment of a backslash-separated id path that ends in a
        /// backslash. The leading backslash added here lets the first segment match: "3\17\42\"
        /// becomes "\3\17\42\", so id 17 matches "\17\", while id 7 does not because "\7\" never
        /// occurs.
        /// </summary>
        private static bool hasPathSegment(string idRelativePath, long id)
        {
            return ("\\" + idRelativePath).Contains("\\" + id.ToString() + "\\");
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Path = System.IO.Path;

namespace Dalnotix.Synchronization.Framework.Monitor
{
    /// <summary>
    /// Compares the local folders of the synced containers with the database (ContainerSpecificFileSystemComparer)
    /// and queues the upload jobs for the local changes found.
    /// </summary>
    public sealed class FileComparerMonitor : BaseMonitor
    {
        #region fields and properties

        /// <summary>
        /// Stores the singleton instance
        /// </summary>
        private static readonly FileComparerMonitor instance = new FileComparerMonitor();

        /// <summary>
        /// One comparison at a time.
        /// </summary>
        private readonly object _runLock = new object();

        /// <summary>
        /// # of Block(containerId) calls not yet undone by UnBlock(containerId), per container.
        /// </summary>
        private readonly ConcurrentDictionary<long, int> _blockedContainers = new ConcurrentDictionary<long, int>();

        /// <summary>
        /// The all-container block. It is volatile because it is read outside _runLock and again
        /// for each container.
        /// </summary>
        private volatile bool _isBlocked;

        /// <summary>
        /// Implements singleton pattern
        /// </summary>
        private FileComparerMonitor()
        {
            UploadingFiles = new HashSet<string>();
            UploadingFolders = new HashSet<string>();
            DeletingItems = new HashSet<string>();
            RenamingItems = new HashSet<string>();
            MovingItems = new HashSet<string>();
        }

        public static FileComparerMonitor Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Files (absolute path) whose upload job is queued.
        /// </summary>
        public HashSet<string> UploadingFiles { get; private set; }

        /// <summary>
        /// Folders (absolute path) whose creation job is queued.
        /// </summary>
        public HashSet<string> UploadingFolders { get; private set; }

        /// <summary>
        /// Items (absolute path, lower case) whose delete job is queued.
        /// </summary>
        public HashSet<string> DeletingItems { get; private set; }

        /// <summary>
        /// Items (absolute path, lower case) whose rename job is queued.
        /// </summary>
        public HashSet<string> RenamingItems { get; private set; }

        /// <summary>
        /// Items (absolute path, lower case) whose move job is queued.
        /// </summary>
        public HashSet<string> MovingItems { get; private set; }

        #endregion fields and properties

        #region methods

        /// <summary>
        /// Stops the detection of local changes for all containers (e.g. while the sync root moves).
        /// </summary>
        public void Block()
        {
            _isBlocked = true;
        }

        public void UnBlock()
        {
            _isBlocked = false;
        }

        /// <summary>
        /// Stops the detection of local changes for the container while the framework itself changes its local folder.
        /// </summary>
        public void Block(long containerId)
        {
            // A counter, so overlapping Block/UnBlock pairs for one container unblock only after
            // the last UnBlock. E.g. Block, Block, UnBlock leaves 1, which is still blocked.
            _blockedContainers.AddOrUpdate(containerId, 1, (k, v) => v + 1);
        }

        public void UnBlock(long containerId)
        {
            // Never goes below 0. An UnBlock without a Block stores 0, and the next Block then
            // raises it to 1.
            _blockedContainers.AddOrUpdate(containerId, 0, (k, v) => v > 0 ? v - 1 : 0);
        }

        /// <summary>
        /// Detects the local changes of all synced containers under the sync root and queues their upload jobs.
        /// </summary>
        public void GetChanges(string absoluteSyncRoot)
        {
            GetChanges(absoluteSyncRoot, null);
        }

        /// <summary>
        /// Detects the local changes of the given containers (all when null) and queues their upload jobs.
        /// </summary>
        /// <returns>the containers that could not be compared now (blocked, or being downloaded to)</returns>
        internal long[] GetChanges(string absoluteSyncRoot, long[] containerIds)
        {
            var skipped = new List<long>();
            // Without a sync root nothing is compared and nothing is reported as skipped.
            if (string.IsNullOrEmpty(absoluteSyncRoot))
                return skipped.ToArray();
            // While blocked, the requested ids are returned for a retry. With containerIds null
            // the result is empty.
            if (_isBlocked)
                return containerIds ?? skipped.ToArray();

            // A concurrent call waits here for the running comparison to end rather than returning
            // at once.
            lock (_runLock)
            {
                // Set inside the lock and reset in finally, so IsActive also clears on the early
                // returns and on exceptions.
                this.IsActive = true;
                try
                {
                    IDataBaseIO dbHelper = SyncFrameworkInitializer.DbHelper;
                    User user = dbHelper.UserRepository.GetActiveUser();
                    if (user == null)
                        return skipped.ToArray();

                    var containers = dbHelper.ContainerRepository.GetLocalContainersByUserId(user.UserId)
                        .Where(x => x.IsJobExecPaused != 1 && (containerIds == null || containerIds.Contains(x.ContainerId))).ToArray();
                    // Containers with download jobs in the queue are left out: the framework is writing to their folders.
                    var workable = dbHelper.JobRepository.GetWorkableContainerIds(containers.Select(x => x.ContainerId).ToArray());
                    // A null result counts as no container workable, so every container is then
                    // skipped.
                    var workableIds = workable == null ? new HashSet<long>() : new HashSet<long>(workable);

                    foreach (var container in containers)
                    {
                        // The block is re-checked per container, so a Block arriving mid-run skips
                        // the remaining containers, and they are returned.
                        if (_isBlocked || isBlocked(container.ContainerId) || !workableIds.Contains(container.ContainerId))
                        {
                            skipped.Add(container.ContainerId);
                            continue;
                        }

                        // A missing folder is not reported as skipped, so it is not retried
                        // through the return value.
                        if (!System.IO.Directory.Exists(Path.Combine(absoluteSyncRoot, container.ContainerName)))
                            continue; // not (yet) in the local sync root

                        // One container's failure is logged and the others are still compared.
                        try
                        {
                            var comparer = new ContainerSpecificFileSystemComparer(absoluteSyncRoot, container, dbHelper.FolderRepository, dbHelper.DocumentRepository, null);
                            var changes = comparer.Detect();
                            if (changes != null)
                            {
                                ContainerSpecificFileSystemComparer.DumpResult(changes);
                                createJobs(changes, Path.Combine(absoluteSyncRoot, container.ContainerName), container, user.UserId, dbHelper);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog(ex, Severity.Error);
                            Trace.TraceError("Failed to detect local changes of container:{0}! Error Message:{1}", container.ContainerId, ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                    Trace.TraceError("Error occured while detecting local changes! Error Message:{0}", ex.Message);
                }
                finally
                {
                    this.IsActive = false;
                }
            }
            return skipped.ToArray();
        }

        private bool isBlocked(long containerId)
        {
            int count;
            return _blockedContainers.TryGetValue(containerId, out count) && count > 0;
        }

        /// <summary>
        /// Queues the upload jobs: new folders and files, renamed and moved ones, modified files, deleted folders and files.
        /// </summary>
        private void createJobs(Dictionary<FileSystemChangeType, FileSystemObjectData[]> changes, string containerRoot, Container container, long userId, IDataBaseIO dbHelper)
        {
            FileSystemObjectData[] items;
            if (changes.TryGetValue(FileSystemChangeType.Created, out items))
            {
                // parents before their children
                foreach (var item in items.OrderBy(x => x.Path.Length))
                {
                    // The absolute path, in its own case, is the tracking key. Rename, move and
                    // delete keys are lower-cased.
                    string path = ((Alphaleonis.Win32.Filesystem.FileSystemInfo)item.ReferenceData).FullName;
                    long parentId = getParentFolderId(item.Path, container.ContainerId, dbHelper);
                    if (parentId < 0)
                        continue; // the parent folder is new too: it takes its sub folders along, its files come up once it is known

                    createJob(item.IsFolder ? UploadingFolders : UploadingFiles, path, dbHelper,
                        newJob(container, userId, item.IsFolder ? ItemType.Folder : ItemType.File, ChangeType.Create, 0, parentId, path));
                }
            }

            // a rename or move keeps the server's item (its id and revisions): ActionDetails is the new local path
            foreach (var change in new[] { FileSystemChangeType.Renamed, FileSystemChangeType.Moved })
            {
                if (!changes.TryGetValue(change, out items))
                    continue;
                foreach (var item in items)
                {
                    // For renamed and moved items, Key is the database side (folder or document by
                    // path) and Value is the file system entry at its new place.
                    var pair = (KeyValuePair<FileSystemObjectData, FileSystemObjectData>)item.ReferenceData;
                    string path = ((Alphaleonis.Win32.Filesystem.FileSystemInfo)pair.Value.ReferenceData).FullName;
                    long itemId, parentId;
                    if (item.IsFolder)
                    {
                        var folder = ((KeyValuePair<string, Folder>)pair.Key.ReferenceData).Value;
                        itemId = folder.FolderId;
                        parentId = folder.ParentFolderId;
                    }
                    else
                    {
                        var document = ((KeyValuePair<string, Document>)pair.Key.ReferenceData).Value;
                        itemId = document.DocumentId;
                        parentId = document.FolderId;
                    }
                    bool isMove = change == FileSystemChangeType.Moved;
                    // Lower-cased so two paths that differ only in case share one tracking entry.
                    createJob(isMove ? MovingItems : RenamingItems, path.ToLower(), dbHelper,
                        newJob(container, userId, item.IsFolder ? ItemType.Folder : ItemType.File, isMove ? ChangeType.Moved : ChangeType.Renamed, itemId,
                            isMove ? getParentFolderId(item.Path, container.ContainerId, dbHelper) : parentId, path));
                }
            }

            if (changes.TryGetValue(FileSystemChangeType.Modified, out items))
            {
                foreach (var item in items)
                {
                    var document = (Document)item.ReferenceData;
                    // The path is rebuilt from the database record, so it matches the key an
                    // earlier job for the same document used.
                    string path = Path.Combine(containerRoot, toLocalPath(document.FolderRelativePath), document.DocumentName);
                    // an upload of a known document (ItemId set) uploads a new version
                    createJob(UploadingFiles, path, dbHelper,
                        newJob(container, userId, ItemType.File, ChangeType.Create, document.DocumentId, document.FolderId, path));
                }
            }

            if (changes.TryGetValue(FileSystemChangeType.Deleted, out items))
            {
                // The trailing '\' keeps siblings apart: for deleted folder "A\B", "A\B\x.txt" is
                // skipped and "A\Bc\y.txt" is kept. The match is ordinal, so it is case-sensitive.
                var deletedFolders = items.Where(x => x.IsFolder).Select(x => x.Path + "\\").ToArray();
                foreach (var item in items)
                {
                    if (deletedFolders.Any(x => item.Path.StartsWith(x, StringComparison.Ordinal)))
                        continue; // goes with its deleted parent folder

                    Job job;
                    if (item.IsFolder)
                    {
                        var folder = ((KeyValuePair<string, Folder>)item.ReferenceData).Value;
                        string path = Path.Combine(containerRoot, toLocalPath(folder.FolderRelativePath));
                        job = newJob(container, userId, ItemType.Folder, ChangeType.Delete, folder.FolderId, folder.ParentFolderId, path);
                    }
                    else
                    {
                        var document = ((KeyValuePair<string, Document>)item.ReferenceData).Value;
                        string path = Path.Combine(containerRoot, toLocalPath(document.FolderRelativePath), document.DocumentName);
                        job = newJob(container, userId, ItemType.File, ChangeType.Delete, document.DocumentId, document.FolderId, path);
                    }
                    // The key is the job's lower-cased local path, set by newJob.
                    createJob(DeletingItems, job.ActionDetails.ToLower(), dbHelper, job);
                }
            }
        }

        /// <summary>
        /// Queues the job unless one is queued already for the key (path) in the given tracking list.
        /// </summary>
        private static void createJob(HashSet<string> trackingList, string key, IDataBaseIO dbHelper, Job job)
        {
            // Locks the set itself because the sets are public. Adding before the database call
            // makes a parallel attempt with the same key return at once.
            lock (trackingList)
            {
                if (!trackingList.Add(key))
                    return;
            }

            // Stays 0 when Create throws, so the key is released in finally and the exception goes
            // on to the caller.
            int result = 0;
            try
            {
                result = dbHelper.JobRepository.Create(job, dbHelper.ContainerRepository.ChangeContainerStatus);
            }
            finally
            {
                if (result <= 0)
                {
                    // not queued (e.g. the same job is queued already): no tracking
                    lock (trackingList)
                    {
                        trackingList.Remove(key);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("Local change queued: {0} {1} {2} [Job:{3}]", (ChangeType)job.ChangeType, (ItemType)job.ItemType, key, job.JobId), Severity.Info, true);
                }
            }
        }

        private static Job newJob(Container container, long userId, ItemType itemType, ChangeType changeType, long itemId, long parentId, string path)
        {
            return new Job
            {
                UserId = userId,
                ContainerId = container.ContainerId,
                ContainerType = container.ContainerType,
                RootFolderId = userId, // as the change feed carries it, see FeedSystemWatcher.hasDuplicateUploadJobInQue
                ParentId = parentId,
                ItemId = itemId,
                ItemType = (long)itemType,
                ChangeType = (long)changeType,
                ChangeDirection = (long)ChangeDirection.Upload,
                Status = (long)JobStatus.Pending,
                ActionDetails = path,
                SourcePath = path
            };
        }

        /// <summary>
        /// Id of the folder holding the item (relative path with '\' separators); 0 for the container root, -1 when not known.
        /// </summary>
        private static long getParentFolderId(string relativePath, long containerId, IDataBaseIO dbHelper)
        {
            // E.g. "A\B\x.txt" looks up folder "A\B", while "x.txt" returns 0 without a database
            // query.
            int index = relativePath.LastIndexOf('\\');
            if (index < 0)
                return 0;
            return dbHelper.FolderRepository.GetFolderIdByFolderRelativePath(containerId, relativePath.Substring(0, index));
        }

        /// <summary>
        /// Relative path as stored in the database ('\' separators) to a local path.
        /// </summary>
        private static string toLocalPath(string relativePath)
        {
            // E.g. "\A\B\" gives "A\B" on Windows. Null gives an empty string, so Path.Combine
            // keeps the container root.
            return (relativePath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);
        }

        #endregion methods
    }
}

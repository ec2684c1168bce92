/*
 * Base for helpers bound to a storage provider and an optional job, sharing database access, the
 * sync root path and internal file-system activity notices. The database and the root path are
 * both fetched on first use and then kept, and folder ids are turned into relative paths through
 * the folder repository.
 */
using System;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Alphaleonis.Win32.Filesystem;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public abstract class BaseHelper
    {
        private string _syncRootFolderPath;
        private IDataBaseIO _db;

        protected IStorageProvider Provider { get; private set; }

        protected Job Job { get; private set; }

        protected BaseHelper(IStorageProvider provider) : this(provider, null)
        {
        }

        protected BaseHelper(IStorageProvider provider, Job job)
        {
            _db = null;
            Provider = provider;
            Job = job;
        }

        protected IDataBaseIO database
        {
            // Resolved lazily, so a helper built before SyncFrameworkInitializer sets DbHelper
            // still works once it is set; a null value is not kept and is fetched again on the
            // next read.
            get { return _db ?? (_db = SyncFrameworkInitializer.DbHelper); }
        }

        protected void AddToUpdateBucket(string path, bool isFolder)
        {
            // A new entry starts with no events counted and the current UTC time as its last event
            // time.
            UpdateBucket item = new UpdateBucket()
            {
                EventCount = 0,
                LastEventTime = DateTime.UtcNow,
                FileItemPath = path,
                IsFolder = isFolder
            };

            this.database.UpdateBucketRepository.Create(item);
        }

        protected void RemoveFromUpdateBucket(string path)
        {
            database.UpdateBucketRepository.Delete(path);
        }

        protected string syncRootFolderPath
        {
            get
            {
                // Only a found path is cached; with no active user setting null is returned and
                // the lookup runs again on the next read.
                if (_syncRootFolderPath != null) return _syncRootFolderPath;

                UserSetting setting = database.UserSettingRepository.GetActiveUserSetting();
                if (setting == null)
                    return null;

                _syncRootFolderPath = setting.LocalPath;
                return _syncRootFolderPath;
            }
        }

        protected AutoExecuteStartFinishTasks getInternalFSActivityNotifier(long containerId, string path, FileSystemActivity activity)
        {
            // The first action reports the activity as started (last argument true) and the second
            // as finished (false).
            return new AutoExecuteStartFinishTasks(() =>
                {
                    EventManager.NotifyInternalFileSystemActivity(this, containerId, path, activity, true);
                }, () =>
                {
                    EventManager.NotifyInternalFileSystemActivity(this, containerId, path, activity, false);
                });
        }

        protected AutoExecuteStartFinishTasks getInternalFSActivityNotifier(long containerId, string path, string pathNew, FileSystemActivity activity)
        {
            // Same pairing as the overload above, with the new path passed along for activities
            // that have one.
            return new AutoExecuteStartFinishTasks(() =>
            {
                EventManager.NotifyInternalFileSystemActivity(this, containerId, path, pathNew, activity, true);
            }, () =>
            {
                EventManager.NotifyInternalFileSystemActivity(this, containerId, path, pathNew, activity, false);
            });
        }

        protected string getRelativeFolderPath(IDataBaseIO db, long containerId, long parentFolderId)
        {
            // Id 0 gives the empty path with no lookup, while an id not found in this container
            // gives null, so callers must tell the two apart.
            if (parentFolderId == 0) return "";
            Folder result = db.FolderRepository.GetByIdAndContainerId(parentFolderId, containerId);
            if (result != null)

                return result.FolderRelativePath;

            return null;
        }

        protected void Createconflictdir(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

    }
}

using System;
using System.IO;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.SharedMemory;
using Dalnotix.Synchronization.DAL.Common;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// Answers the icon overlay status of a local path from the sync root and the ShellSyncRepository
    /// </summary>
    internal sealed class SyncStatusHelper
    {
        private readonly Func<IDataBaseIO> _dbFinder;

        internal SyncStatusHelper(Func<IDataBaseIO> dbFinder)
        {
            _dbFinder = dbFinder;
        }

        /// <summary>
        /// Status of the file / folder at the given absolute path
        /// </summary>
        public IconOvlStatus GetStatus(string path, bool isDirectory)
        {
            if (string.IsNullOrEmpty(path))
            {
                return IconOvlStatus.Undefined;
            }

            IDataBaseIO db = _dbFinder();
            UserSetting setting = db.UserSettingRepository.GetActiveUserSetting();
            // The separator is appended so that only paths strictly below the sync root match.
            // With root "C:\Sync", "C:\Sync2\a" and "C:\Sync" itself are both NotInScope. The
            // comparison ignores case.
            if (setting == null || string.IsNullOrEmpty(setting.LocalPath) ||
                !path.StartsWith(setting.LocalPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                return IconOvlStatus.NotInScope;
            }

            // any record of a queued or running download: not synced yet
            if (db.ShellSyncRepository.IsSyncInProgressForPath(path, !isDirectory, ShellSyncStatus.None))
            {
                return IconOvlStatus.Syncing;
            }

            // The disk is checked only after the pending-download query, so a path that is still
            // queued reports Syncing even if it already exists.
            bool exists = isDirectory ? Directory.Exists(path) : File.Exists(path);
            return exists ? IconOvlStatus.Synced : IconOvlStatus.NotDetectedYet;
        }
    }
}

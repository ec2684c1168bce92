/*
 * Manages the active user's synchronization settings, most of them read and written through the
 * repositories reached via SyncFrameworkInitializer.DbHelper. Upload list and preference go
 * through a DataBaseIO built afresh on every access. The most involved path moves the local sync
 * root: ChangeLocalFolder wraps setSyncRootFolder in an activity notifier. setSyncRootFolder
 * checks free space and prepares the target with createSyncRootFolder, which empties and then
 * creates it. It pauses the file, feed and comparer monitors, copies the old root with
 * copyDirectory and saves the new path, then restarts the monitors in its finally block according
 * to the download setting. The remaining setters share one pattern: load the active setting,
 * require UserId > 0, change one field, Update, and report whether any row changed. Other members
 * cover the Run registry key for startup, a proxy record stored under id 0, and path queries.
 */
namespace Dalnotix.Synchronization.Framework.Helpers
{
    #region syntax

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using Alphaleonis.Win32.Filesystem;
    using Microsoft.Win32;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.DAL.Common;
    using Dalnotix.Synchronization.DAL.Common.Entities;
    using Dalnotix.Synchronization.Framework.Common;
    using Dalnotix.Synchronization.Framework.Monitor;
    using Directory = Alphaleonis.Win32.Filesystem.Directory;
    using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
    using DriveInfo = Alphaleonis.Win32.Filesystem.DriveInfo;
    using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
    using Path = Alphaleonis.Win32.Filesystem.Path;

    #endregion syntax

    /// <summary>
    /// Summary description for UserSettingHelper : Helper which provide differenct util methods.
    /// </summary>
    public sealed class UserSettingHelper
    {
        #region DLL Imports

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/bb773621(v=vs.85).aspx
        /// </summary>
        /// <param name="pszPath"></param>
        /// <returns></returns>
        [DllImport("shlwapi.dll", EntryPoint = "PathIsNetworkPath")]
        private static extern bool pathIsNetworkPath(string pszPath);

        /// <summary>
        /// shlwapi's PathIsNetworkPath on Windows; elsewhere whether the path lies on a network mount
        /// </summary>
        public static bool PathIsNetworkPath(string pszPath)
        {
            // On Windows the shell API decides; other platforms fall back to looking up the
            // mounted drive that holds the path.
            if (OperatingSystem.IsWindows())
            {
                return pathIsNetworkPath(pszPath);
            }

            // Keeps the drive whose root name is the longest prefix of the path. For example, with
            // mounts "/" and "/mnt/share", the path "/mnt/share/x" resolves to "/mnt/share" rather
            // than "/".
            System.IO.DriveInfo drive = null;
            foreach (System.IO.DriveInfo info in System.IO.DriveInfo.GetDrives())
            {
                if (pszPath.StartsWith(info.Name) && (drive == null || info.Name.Length > drive.Name.Length))
                {
                    drive = info;
                }
            }

            // When no drive root prefixes the path, the result is false.
            return drive != null && drive.DriveType == DriveType.Network;
        }

        #endregion DLL Imports

        #region Public properties

        /// <summary>
        /// Icon For Framework : An Icon which can be used anytime by entire Framework
        /// </summary>
        public static string IconResourcepath
        {
            get
            {
                // The provider is read on every access; any exception is logged as a warning and
                // turned into an empty string rather than propagated, and the two properties below
                // follow the same rule.
                try
                {
                    return SyncFrameworkInitializer.Provider.IconResourcePath;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Warning);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Notification Icon : Used to notify various information as notification
        /// </summary>
        public static string NotificationIconResourcepath
        {
            get
            {
                try
                {
                    // Same fallback as IconResourcepath: an exception gives an empty string.
                    return SyncFrameworkInitializer.Provider.NotificationIconResourcePath;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Warning);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Branding Icon : Used for communicate a brand to group of clients.
        /// </summary>
        public static string BrandingResourcepath
        {
            get
            {
                try
                {
                    // Same fallback as IconResourcepath: an exception gives an empty string.
                    return SyncFrameworkInitializer.Provider.BrandingResourcePath;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Warning);
                    return string.Empty;
                }
            }
        }

        #endregion Public properties

        #region Public methods
        /// <summary>
        /// This method change the local folder (sync root) for the user. 
        /// </summary>
        /// <param name="userSelectedTargetSyncRootFolder"> User selected folder</param>
        /// <param name="defaultSyncRootFolderName"> Default Sync root folder name</param>
        /// <param name="outputValue"> full name of sync root.</param>
        /// <returns>
        /// State of upgradation as a SyncRootSettingStatus enum. If everything goes well then the return value is Successfull.
        /// </returns>
        public SyncRootSettingStatus ChangeLocalFolder(string userSelectedTargetSyncRootFolder, string defaultSyncRootFolderName, out string outputValue)
        {
            IUserSettingRepository usr = SyncFrameworkInitializer.DbHelper.UserSettingRepository;
            outputValue = string.Empty;
            UserSetting setting = usr.GetActiveUserSetting();
            // A missing setting or null path becomes an empty string, which is what the activity
            // notifier receives as the previous path.
            string previousSyncPath = (setting != null && setting.LocalPath != null) ? setting.LocalPath : "";
            // Track this change of sync root folder.
            using (var setSyncRootFolderScaler = getSyncRootFolderActivityNotifier(previousSyncPath))
            {
                // setSyncRootFolder has already restarted the monitors in its finally block by the
                // time this returns. The using scope disposes the notifier even if an exception
                // escapes.
                SyncRootSettingStatus status = setSyncRootFolder(userSelectedTargetSyncRootFolder, usr, setting, defaultSyncRootFolderName, out outputValue);

                // outputValue is set only on the Successfull paths of setSyncRootFolder, so after
                // UnknownError it is an empty string and only the status triggers this branch.
                if (status == SyncRootSettingStatus.UnknownError || (status == SyncRootSettingStatus.Successfull && outputValue != null && !Directory.Exists(outputValue)))
                {
                    // that means after setting of sync root
                    // an un-handled exception is thrown or outputValue does not exist.
                    // hence this is an inconsistent state for sync root
                    // so we keep the previous directory as is because
                    // rollback is NOT possible for this change as per requirement
                    // and notify that the reset to the previous one failed.

                    Trace.TraceError("Inconsistent state encountered for newly set Sync Root!");
                    if (setting != null && setting.LocalPath != null)
                    {
                        EventManager.NotifySyncRootFolderResetFailed(this, setting.LocalPath);
                    }

                    // A Successfull result whose folder does not exist is reported to the caller
                    // as FailedToCopyDirectory; UnknownError is returned unchanged.
                    if (status == SyncRootSettingStatus.Successfull)
                    {
                        return SyncRootSettingStatus.FailedToCopyDirectory;
                    }
                }
                else if (status == SyncRootSettingStatus.TargetPathRemovableDrive ||
                    status == SyncRootSettingStatus.TargetPathNetworkPath)
                {
                    // Drive-type rejections raise the same reset-failed notification for the
                    // current path, but the status itself is passed through unchanged.
                    if (setting != null && setting.LocalPath != null)
                    {
                        EventManager.NotifySyncRootFolderResetFailed(this, setting.LocalPath);
                    }
                }

                // All other statuses, such as NoDiscSpace or FailedToClearDirectory, reach the
                // caller without any notification.
                return status;
            }
        }

        /// <summary>
        /// Counting the File using Directory in .Net 4.0
        /// </summary>
        /// <param name="folderPath">Local Folder </param>
        /// <returns></returns>
        public long GetFileCountWithinAFolder(string folderPath)
        {
            // A missing folder counts as 0 files rather than an error.
            if (!Directory.Exists(folderPath))
            {
                return 0;
            }

            try
            {
                // Enumerates recursively, so files in every subfolder are counted, while folders
                // themselves are not.
                string[] files = Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories);
                if (files == null || files.Length == 0)
                {
                    return 0;
                }

                return files.Length;
            }
            catch (IOException ex)
            {
                Trace.TraceError("Failed to determine # of files within folder:\"{0}\"! Error:{1}", folderPath, ex.Message);
                Trace.TraceError(ex.StackTrace);
                // -1 marks an IOException so callers can tell failure from an empty folder; other
                // exception types are not caught here and propagate.
                return -1;
            }
        }

        /// <summary>
        /// This method resets the local folder (sync root) for the active user. 
        /// </summary>
        /// <returns>
        /// State of the sync path.
        /// </returns>
        public bool ResetSyncRoot()
        {
            IUserSettingRepository usr = SyncFrameworkInitializer.DbHelper.UserSettingRepository;
            UserSetting setting = usr.GetActiveUserSetting();
            // Clears only the stored path by writing an empty string; the folder on disk is
            // untouched. The method expects an active user setting to exist, since its UserId is
            // read directly.
            return usr.SetSyncPathForActiveUser(setting.UserId, "");         
        }

        #region Getters And Setters
        /// <summary>
        /// Data base instance creation
        /// </summary>
        internal IDataBaseIO DbHelper
        {
            get
            {
                // Each access constructs a new DataBaseIO over Metadata.ApplicationDB, so the get
                // and set accessors below work on separate instances and nothing is cached.
                return new DataBaseIO(Metadata.ApplicationDB);
            }
        }

        /// <summary>
        /// Upload Specific Folder / File selecting from Upload Settings
        /// </summary>
        public string UserSelectedList
        {
            get
            {
                IDataBaseIO db = this.DbHelper;
                // Reads through a fresh DataBaseIO from the property above.
                return db.ApplicationSettingsRepository.GetUserSelectedList();
            }
            set
            {
                IDataBaseIO db = this.DbHelper;
                db.ApplicationSettingsRepository.SetUserSelectedList(value);
            }
        }

        /// <summary>
        /// User Upload Preference
        /// </summary>
        public long UserUploadPreference
        {
            get
            {
                IDataBaseIO db = this.DbHelper;
                // Same per-access DataBaseIO as UserSelectedList.
                return db.ApplicationSettingsRepository.GetUserUploadPreference();
            }
            set
            {
                IDataBaseIO db = this.DbHelper;
                db.ApplicationSettingsRepository.SetUserUploadPreference(value);
            }
        }
        #endregion Getters And Setters

        #endregion Public methods

        #region Private methods


        /// <summary>
        /// This method actually set local folder (Sync Root) for the user.
        /// </summary>
        /// <param name="userSelectedTargetSyncRootFolder"> Sync Root folder with Sync icon</param>
        /// <param name="usr"> Current User Status </param>
        /// <param name="setting"> Current User Settings </param>
        /// <param name="defaultSyncRootFolderName"> Name of Default Sync Root folder</param>
        /// <param name="changeValue">Sync Root Folder</param>
        /// <returns> State of the changed sync path. </returns>
        private SyncRootSettingStatus setSyncRootFolder(string userSelectedTargetSyncRootFolder, IUserSettingRepository usr, UserSetting setting, string defaultSyncRootFolderName, out string changeValue)
        {
            // Starts empty so that the finally block skips restarting the file watcher when the
            // method leaves before a target has been chosen.
            string targetSyncRootFolder = string.Empty;
            changeValue = string.Empty;

            try
            {
                // An empty stored path is treated the same as no previous root (null).
                string previousSyncRootFolder =
                    setting != null && setting.LocalPath != null && setting.LocalPath.Length > 0 ? setting.LocalPath : null;

                if (!PathIsNetworkPath(userSelectedTargetSyncRootFolder))
                {
                    //the following logic to determine free disk space will not work on UNC paths
                    var driveInfo = new DriveInfo(Path.GetPathRoot(userSelectedTargetSyncRootFolder));
                    // Only a drive with zero free bytes is rejected: even 1 byte passes, and the
                    // size of the data to be copied is not compared against it.
                    long freeDiscSpace = driveInfo.AvailableFreeSpace;

                    Trace.TraceInformation("Available space in {0} is {1} bytes.", userSelectedTargetSyncRootFolder, freeDiscSpace);

                    if (freeDiscSpace <= 0)
                    {
                        string message = string.Format("Not enough free space present in Path \"{0}\", so could not be set as Sync. Root!", userSelectedTargetSyncRootFolder);
                        Trace.TraceWarning(message);
                        return SyncRootSettingStatus.NoDiscSpace;
                    }
                }

                // With no active setting, or a UserId of 0 or less, this block is skipped and
                // control passes through finally to the UnknownError return.
                if (setting != null && setting.UserId > 0)
                {
                    string candidateSyncRootFolder = Path.Combine(userSelectedTargetSyncRootFolder, defaultSyncRootFolderName);
                    targetSyncRootFolder = previousSyncRootFolder != null && Directory.Exists(previousSyncRootFolder) && previousSyncRootFolder.ToLower().Equals(candidateSyncRootFolder.ToLower())
                        ? candidateSyncRootFolder
                        : createSyncRootFolder(userSelectedTargetSyncRootFolder, defaultSyncRootFolderName);
                    // A null result means clearing the candidate folder failed.
                    if (targetSyncRootFolder != null && !string.IsNullOrEmpty(targetSyncRootFolder))
                    {
                        if (!string.IsNullOrEmpty(previousSyncRootFolder) && Directory.Exists(previousSyncRootFolder))
                        {
                            // The three monitors are halted before any copy; the finally block
                            // below decides which of them restart.
                            FileComparerMonitor.Instance.Block();
                            FileWatcherMonitor.Instance.StopObserving();
                            FeedSystemWatcher.Instance.StopObserving();

                            // When the two paths match ignoring case, nothing is copied or saved
                            // and control reaches the FailedToClearDirectory return below.
                            if (!previousSyncRootFolder.ToLower().Equals(targetSyncRootFolder.ToLower()))
                            {
                                // Following snippet of code works for both local & network share path
                                if (!copyDirectory(new DirectoryInfo(previousSyncRootFolder), new DirectoryInfo(targetSyncRootFolder)))
                                {
                                    // Removes the partly copied target and points back to the
                                    // previous root, whose files stay in place. copyDirectory
                                    // never deletes its source, so the old root also keeps its
                                    // files after a successful move.
                                    ClearDirectory(targetSyncRootFolder);
                                    targetSyncRootFolder = previousSyncRootFolder;
                                    Trace.TraceError("Failed to set Path \"{0}\" as Sync. Root! 'Copy' of current files to target sync folder failed!", userSelectedTargetSyncRootFolder);
                                    return SyncRootSettingStatus.FailedToCopyDirectory;
                                }

                                if (Directory.Exists(targetSyncRootFolder))
                                {
                                    // The path is saved before changeValue is set, and the
                                    // repository's boolean result is not checked.
                                    usr.SetSyncPathForActiveUser(setting.UserId, targetSyncRootFolder);
                                    changeValue = targetSyncRootFolder;
                                    return SyncRootSettingStatus.Successfull;
                                }

                                // A missing target after the copy falls through to the
                                // FailedToClearDirectory return.
                                Trace.TraceError(string.Format("Sync Root \"{0}\" doesn't exist!", targetSyncRootFolder));
                            }
                            // else this means synch root is not changed at ALL!
                        }
                        else
                        {
                            if (Directory.Exists(targetSyncRootFolder))
                            {
                                // With no usable previous root there is nothing to copy, so the
                                // prepared target is saved directly.
                                usr.SetSyncPathForActiveUser(setting.UserId, targetSyncRootFolder);
                                changeValue = targetSyncRootFolder;
                                return SyncRootSettingStatus.Successfull;
                            }

                            Trace.TraceError(string.Format("Sync Root \"{0}\" doesn't exist!", targetSyncRootFolder));
                        }
                    }

                    // Reached when the target could not be prepared, when the paths matched, or
                    // when the target was missing afterwards.
                    return SyncRootSettingStatus.FailedToClearDirectory;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here, and the method then ends with UnknownError
                // after finally runs.
                Trace.TraceError("Failed to set Sync. Root to Path \"{0}\"! Error:{1}", userSelectedTargetSyncRootFolder, ex.Message);
                Trace.TraceError(ex.StackTrace);
                Log.WriteLog(ex, Severity.Error);
            }
            finally
            {
                // Start file monitor watch
                if (FileWatcherMonitor.Instance.WatchObject != null)
                {
                    // Runs after every return above as well as after exceptions. The watcher is
                    // restarted on the target only if the target is non-empty and differs from the
                    // watched path, compared case-sensitively here, and the download setting is
                    // not OnlyForDownload.
                    if (!FileWatcherMonitor.Instance.WatchObject.Path.Equals(targetSyncRootFolder) && !string.IsNullOrEmpty(targetSyncRootFolder))
                    {
                        // Don't start the FileWatcher when downloadsetting is 0. : only for download not FileWatch

                        if (setting.Ext_Number_1 != (long)DownloadSetting.OnlyForDownload)
                        {
                            if (setting != null)
                            { FileWatcherMonitor.Instance.StartObserving(targetSyncRootFolder); }
                        }
                        else
                        {
                            // Logs the skip instead of starting the watcher.
                            Log.WriteLog(string.Format("Did not start File watcher monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Warning);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(targetSyncRootFolder))
                {
                    // With no watch object yet, the watcher is started on any non-empty target
                    // under the same download-setting rule.
                    if (setting.Ext_Number_1 != (long)DownloadSetting.OnlyForDownload)
                    {
                        if (setting != null)
                        { FileWatcherMonitor.Instance.StartObserving(targetSyncRootFolder); }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("Did not start File watcher monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Warning);
                    }
                }

                // The feed watcher is restarted unless Ext_Number_1 equals DownloadAndFileWatch;
                // with a null setting nothing is started.
                if (setting == null || setting.Ext_Number_1 != (long)DownloadSetting.DownloadAndFileWatch)
                {
                    if (setting != null)
                    { FeedSystemWatcher.Instance.StartObserving(); }
                }
                else
                {
                    Log.WriteLog(string.Format("Did not start Feed watcher monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Warning);
                }

                // The comparer is unblocked unless Ext_Number_1 is OnlyForDownload, so in that
                // case the Block above stays in effect. UnBlock is also called on paths that never
                // called Block.
                if (setting == null || setting.Ext_Number_1 != (long)DownloadSetting.OnlyForDownload)
                {
                    if (setting != null)
                    { FileComparerMonitor.Instance.UnBlock(); }
                }
                else
                {
                    Log.WriteLog(string.Format("Did not unblock File comparer monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Warning);
                }
            }

            // Reached after a caught exception or when the setting is missing or has no valid
            // UserId.
            return SyncRootSettingStatus.UnknownError;
        }

        public long CurrentUserUploadPreference()
        {
            // Same read as the UserUploadPreference getter, through a fresh DataBaseIO.
            return this.DbHelper.ApplicationSettingsRepository.GetUserUploadPreference();
        }

        public string CurrentUserSelectedList()
        {
            // Same read as the UserSelectedList getter, through a fresh DataBaseIO.
            return this.DbHelper.ApplicationSettingsRepository.GetUserSelectedList();
        }

        #region Folder Manipulation


        /// <summary>
        /// This method clear a directory. If for the first attempt fails to delete (for some reasons) then try to delete all files 1 by 1 for 2nd attempt!
        /// </summary>
        /// <param name="rootFolder">Folder which will be cleared.</param>
        /// <returns> True if the directoy is successfully deleted, false otherwise. </returns>
        public bool ClearDirectory(string rootFolder)
        {
            try
            {
                var dirInfo = new DirectoryInfo(rootFolder);
                // The recursive delete removes the folder itself, not just its contents.
                dirInfo.Delete(true);
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Failed to delete folder:{0} at 1st attempt! Error:{1}.", rootFolder, ex.Message);
            }

            Trace.TraceError("Failed to delete folder:{0} at 1st attempt! Trying to delete 1 by 1!", rootFolder);
            // The fallback deletes files individually and then the tree. A folder that does not
            // exist fails the first delete but succeeds here, so ClearDirectory returns true for
            // it.
            bool isDeleted = deleteAllFilesOneByOne(rootFolder);

            if (isDeleted)
            {
                return isDeleted;
            }

            Trace.TraceError(string.Format("Failed to delete folder:{0} at 1st attempt! 2nd try also failed when tried to delete 1 by 1!", rootFolder));
            return false;
        }

        /// <summary>
        /// Delete all files one by one.
        /// If in some circumstances the deletetion of directory fail, then this will ensure deletion of all child file system objects.
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <returns></returns>
        private bool deleteAllFilesOneByOne(string rootFolder)
        {
            var dirInfo = new DirectoryInfo(rootFolder);
            // A missing folder counts as already deleted.
            if (!dirInfo.Exists)
            {
                return true;
            }

            FileInfo[] fileInfos = dirInfo.GetFiles("*", SearchOption.AllDirectories);

            bool isFilesDeleted = true;
            // Keeps going past failed files so that as many as possible are removed, then reports
            // the failure once.
            foreach (FileInfo fileInfo in fileInfos)
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Failed to delete file:{0}! Error:{1}.", rootFolder, ex.Message);
                    isFilesDeleted = false;
                }
            }

            // If any file remained, the folder is left in place and false is returned.
            if (!isFilesDeleted)
            {
                return false;
            }

            try
            {
                // The recursive delete clears the now file-free subfolders along with the root.
                dirInfo.Delete(true);
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Failed to delete folder:{0}! Error:{1}.", rootFolder, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Copy all files and sub directories of the source directory into the target directory.
        /// </summary>
        /// <param name="source"> Directory to copy from</param>
        /// <param name="target"> Directory to copy into</param>
        /// <returns> True if everything is copied, false otherwise. </returns>
        private bool copyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            try
            {
                // Creates the target and any missing parent folders.
                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }

                foreach (FileInfo fileInfo in source.GetFiles())
                {
                    // Copies only the files at this level, overwriting any same-named file in the
                    // target.
                    fileInfo.CopyTo(Path.Combine(target.ToString(), fileInfo.Name), true);
                }

                foreach (DirectoryInfo sourceSubDir in source.GetDirectories())
                {
                    // CreateSubdirectory yields the target subfolder; the first subtree that fails
                    // stops the copy, and files already copied stay behind.
                    DirectoryInfo targetSubDir = target.CreateSubdirectory(sourceSubDir.Name);
                    if (!copyDirectory(sourceSubDir, targetSubDir))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception becomes false; ChangeLocalFolder's path then clears the target.
                Trace.TraceError("Failed to copy directory \"{0}\" to \"{1}\"! Error:{2}", source.FullName, target.FullName, ex.Message);
                Trace.TraceError(ex.StackTrace);
                return false;
            }
        }
        
        public static bool PathIsRemovableDrive(string path)
        {
            try
            {
                // Matches the path root against drive names ignoring case; for example,
                // "E:\Photos" gives root "E:\", which matches drive "E:\".
                string root = Path.GetPathRoot(path);
                foreach (DriveInfo info in DriveInfo.GetDrives())
                {
                    if (info.Name.ToLower().Equals(root.ToLower()))
                    {
                        return info.DriveType == DriveType.Removable;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Error);
            }

            // Reached when no drive matches or an exception was logged, so unknown paths count as
            // not removable.
            return false;
        }

        public void SetStartup(bool set)
        {
            // Does nothing outside Windows.
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            try
            {
                // Opens the per-user Run key for writing.
                RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

                // Add the value in the registry so that the application runs at startup
                if (set)
                {
                    // The executable path is stored in quotes followed by an argument; GetStartup
                    // recognises the entry by that quoted prefix.
                    rkApp.SetValue(Management.ApplicationNameShort, "\"" + Environment.ProcessPath + "\" /Splash:N");
                }
                else
                {
                    // Remove the value from the registry so that the application doesn't start
                    rkApp.DeleteValue(Management.ApplicationNameShort, false);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing key, is logged and not reported to the caller.
                Log.WriteLog(ex, Severity.Error);
            }
        }

        public bool GetStartup()
        {
            try
            {
                // The path to the key where Windows looks for startup applications
                string appName = Management.ApplicationNameShort;
                // Opened read-only here.
                RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");

                //// Check if the value exists
                if (rkApp == null || rkApp.GetValue(appName) == null)
                {
                    return false;
                }

                string currentValue = rkApp.GetValue(appName).ToString();
                string currentPath = Environment.ProcessPath;
                // Compares only the quoted executable prefix, ignoring case. For example, stored
                // "\"C:\App\a.exe\" /Splash:N" with process path "c:\app\a.exe" gives true, while
                // an entry for another install location gives false.
                bool isStartupExisting = currentValue.StartsWith(string.Format("\"{0}\"", currentPath), StringComparison.OrdinalIgnoreCase);
                return isStartupExisting;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false.
                Log.WriteLog(ex, Severity.Error);
                return false;
            }
        }

        public ProxySettingsProxy GetProxySetting()
        {
            // Reads the single proxy record with id 0, the same id DeleteProxySetting removes.
            ProxySetting settings = SyncFrameworkInitializer.DbHelper.ProxySettingRepository.GetById(0);
            if (settings == null)
            {
                return null;
            }

            // The entity is handed out wrapped in a ProxySettingsProxy; no record gives null.
            return new ProxySettingsProxy(settings);
        }

        public bool DeleteProxySetting()
        {
            // True when at least one row was removed.
            return SyncFrameworkInitializer.DbHelper.ProxySettingRepository.Delete(0) > 0;
        }

        public bool SetProxySetting(string type, string server, string port, bool bypass, string username, string password, string domain)
        {
            var set = new ProxySetting
            {
                ProxyType = type,
                ProxyServer = server,
                ProxyPort = port,
                ProxyBypassLocal = bypass,
                ProxyUsername = username,
                ProxyPassword = password,
                ProxyDomain = domain
            };

            // True when Create reports a positive count.
            return SyncFrameworkInitializer.DbHelper.ProxySettingRepository.Create(set) > 0;
        }

        public bool ChangeDownloadLimit(int limit)
        {
            var isUpdated = false;
            try
            {
                // A missing setting or UserId of 0 or less leaves isUpdated false, as does an
                // exception, which is logged.
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    settings.DownloadLimit = limit;
                    // True when Update reports at least one changed row.
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }
        #endregion Folder manipulation

        /// <summary>
        /// UI wanted to change Download Options
        /// </summary>
        /// <param name="downloadSetting"></param>
        /// <returns></returns>
        public bool ChangeDownloadSetting(long? downloadSetting)
        {
            var isUpdated = false;

            // The active user is read outside the try, so exceptions here reach the caller.
            User activeUser = SyncFrameworkInitializer.DbHelper.UserRepository.GetActiveUser();
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // The monitors are updated through SyncFrameworkInitializer with the new
                    // value; this method does not store the setting itself.
                    SyncFrameworkInitializer.UpdateMonitorsOnDownloadSettingChange(activeUser, settings, downloadSetting); // via events
                }

                // Set to true even when no active setting existed and nothing was applied; only an
                // exception yields false.
                isUpdated = true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
                return isUpdated;
            }
            return isUpdated;
        }


        public bool ChangeUploadPreference(long uploadPreference, string userSelectedList)
        {
            var isUpdated = false;
            // The returned user is not used.
            SyncFrameworkInitializer.DbHelper.UserRepository.GetActiveUser();
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // only store the value for user-selected, but not for all files
                    if (this.DbHelper.ApplicationSettingsRepository.SetUserSelectedList(userSelectedList) ||
                        uploadPreference == (long)UploadPreference.AllFiles)
                    {
                        // Reached when SetUserSelectedList, which runs first in every case,
                        // returns true, or when the preference is AllFiles. For example, AllFiles
                        // with a failed list store still saves the preference.
                        this.DbHelper.ApplicationSettingsRepository.SetUserUploadPreference(uploadPreference);
                        isUpdated = true;
                    }

                    // False when neither condition held; nothing else is undone.
                    return isUpdated;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
                return isUpdated;
            }
              // No active setting, or a UserId of 0 or less, gives false.
              return isUpdated;
        }

        public bool ChangeNotification(int notification)
        {
            var isUpdated = false;
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // Writes the same Notification field, in the same way, as
                    // ChangeNotificationSettings.
                    settings.Notification = notification;
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }

      
        public bool ChangeConflict(long conflict)
        {
            var isUpdated = false;
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // Stores the conflict value as given; no range is checked here.
                    settings.Conflict = conflict;
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }

        /// <summary>
        /// Notification Settings : Changes from UI
        /// </summary>
        /// <param name="notification"></param>
        /// <returns></returns>
        public bool ChangeNotificationSettings(int notification)
        {
            var isUpdated = false;
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // Identical effect to ChangeNotification.
                    settings.Notification = notification;
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }
        public bool ChangeUploadLimit(int limit)
        {
            var isUpdated = false;
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // Stores the limit as given; no range is checked here.
                    settings.UploadLimit = limit;
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }

        //change exclude list
        /// <summary>
        /// To change the Exclude list
        /// </summary>
        /// <param name="exclude"></param>
        /// <returns></returns>
        public bool ChangeExcludeList(string exclude)
        {
            var isUpdated = false;
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings != null && settings.UserId > 0)
                {
                    // The whole exclude list is stored as one string, replacing the previous one.
                    settings.ExcludeList = exclude;
                    isUpdated = SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(settings) > 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return isUpdated;
        }


        public UserSettingsProxy GetActiveUserSetting()
        {
            UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
            if (settings == null)
            {
                // No active setting gives null rather than an empty proxy.
                return null;
            }

            return new UserSettingsProxy(settings);
        }

        #region Folder Operations(Work Without UI)

        /// <summary>
        /// Clear only child file system objects.
        /// </summary>
        /// <param name="rootFolder"> Directory which should be cleared</param>
        /// <returns> True if the directoy is successfully deleted, false otherwise. </returns>
        private bool clearChildFileSystemObjects(string rootFolder)
        {
            var dirInfo = new DirectoryInfo(rootFolder);

            if (!dirInfo.Exists)
            {
                // A missing folder counts as cleared, so createSyncRootFolder goes on to create
                // it.
                Trace.TraceInformation("Directory:{0} doesn't exist, so deletion of content is not applicable!", rootFolder);
                return true;
            }

            DirectoryInfo[] childDirs = dirInfo.GetDirectories();
            if (childDirs != null && childDirs.Length > 0)
            {
                foreach (DirectoryInfo childDir in childDirs)
                {
                    // Each child folder is removed whole through ClearDirectory; the first failure
                    // stops the loop and leaves the remaining items.
                    if (!ClearDirectory(childDir.FullName))
                    {
                        return false;
                    }
                }
            }

            // Only top-level files remain to delete, since the subfolders are already gone.
            FileInfo[] childFiles = dirInfo.GetFiles("*", SearchOption.TopDirectoryOnly);

            foreach (FileInfo fileInfo in childFiles)
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Failed to delete file:{0}! Error:{1}.", rootFolder, ex.Message);
                    // The first file that cannot be deleted ends the loop with false.
                    return false;
                }
            }

            Trace.TraceInformation("Content of directory:{0} has been deleted successfully!", rootFolder);
            return true;
        }

        /// <summary>
        /// Create Sync Root Folder
        /// </summary>
        /// <param name="userSelectedFolder"> Folder selected by user</param>
        /// <param name="defaultSyncRootFolderName"> Default name of synchronization folder</param>
        /// <returns> Created Sync root folder </returns>
        private string createSyncRootFolder(string userSelectedFolder, string defaultSyncRootFolderName)
        {
            // For example, "D:\Work" with name "Sync" gives "D:\Work\Sync".
            string syncRootFolder = Path.Combine(userSelectedFolder, defaultSyncRootFolderName);

            // Any existing content of that folder is erased before it is used as the root.
            if (clearChildFileSystemObjects(syncRootFolder))
            {
                if (!Directory.Exists(syncRootFolder))
                {
                    Directory.CreateDirectory(syncRootFolder);
                    Trace.TraceInformation("Sync Root Folder ({0}) has been created successfully.", syncRootFolder);
                }

                return syncRootFolder;
            }

            // null tells setSyncRootFolder that clearing failed.
            return null;
        }

        #endregion Folder Operations(Work Without UI)

        #region Sync Root Queries

        public bool IsLocalPathSet()
        {
            string localPath = string.Empty;

            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings == null || string.IsNullOrEmpty(settings.LocalPath))
                {
                    return false;
                }

                // An exception leaves localPath empty, so the result is false.
                localPath = settings.LocalPath;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return !string.IsNullOrEmpty(localPath);
        }

        public bool CheckPath(string path, string defaultSyncRootFolderName)
        {
            string localSyncRootFolderPath = Path.Combine(path, defaultSyncRootFolderName);
            // Only tests whether path\name exists on disk; the database is not consulted.
            return Directory.Exists(localSyncRootFolderPath);
        }

        public string GetCurrentSyncRoot()
        {
            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                if (settings == null)
                {
                    return null;
                }

                // May be null or empty when no root is set; an exception is logged and also gives
                // null.
                return settings.LocalPath;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return null;
        }

        /// <summary>
        /// This Method Check the Sync Root Path & Exist in the DB or Not
        /// </summary>
        /// <param name="path"></param>
        /// <param name="defaultSyncRootFolderName"></param>
        /// <returns></returns>
        public bool IsLocalPathExistInDB(string path, string defaultSyncRootFolderName)
        {
            bool value = false;
            string localSyncRootFolderPath = Path.Combine(path, defaultSyncRootFolderName);

            try
            {
                UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();
                // Exact, case-sensitive comparison: "C:\Data" plus "Sync" against a stored
                // "c:\data\Sync" gives false. Any exception is logged and gives false.
                if (localSyncRootFolderPath == settings.LocalPath)
                {
                    value = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Warning);
            }

            return value;
        }

        /// <summary>
        /// Get the Sync Root Path from the DB.
        /// </summary>
        /// <returns></returns>
        public string LocalPathInDB()
        {
            // Unlike the other queries, this one calls SyncFrameworkInitializer.Start before
            // reading the setting.
            SyncFrameworkInitializer.Start();
            UserSetting settings = SyncFrameworkInitializer.DbHelper.UserSettingRepository.GetActiveUserSetting();

            if (settings == null)
            {
                return string.Empty;
            }

            // A null path is returned as an empty string, so callers never get null.
            if (settings.LocalPath == null)
            {
                return string.Empty;
            }

            return settings.LocalPath;
        }
        #endregion
        #endregion Private methods

        /// <summary>
        /// Create an object to track and notify for setting the selected Sync Root Folder.
        /// Notifications will be issues for - start of this timed activity and to end it.
        /// </summary>
        /// <param name="previousSyncPath"></param>
        /// <returns></returns>
        private AutoExecuteStartFinishTasks getSyncRootFolderActivityNotifier(string previousSyncPath)
        {
            // Both callbacks report the previous path, with true for start and false for stop;
            // when each one runs is decided by AutoExecuteStartFinishTasks.
            return new AutoExecuteStartFinishTasks(
                start: ()=>
                    {
                        EventManager.NotifySyncRootFolderActivity(this, previousSyncPath, true);
                    },
                stop: ()=>
                    {
                        EventManager.NotifySyncRootFolderActivity(this, previousSyncPath, false);
                    });
        }
    }
}

/*
 * Keeps the local copies of synced folders on disk in step with their folder rows in the database:
 * it creates, deletes, renames and moves directories and updates each row's name, relative name
 * path, relative id path and selection state. Local paths are built from the active user setting's
 * root, the container name and the parent folder's stored relative path, and stored paths are
 * written with backslashes. Before each disk change the affected paths are put in the update
 * bucket, and a finally block takes them out again; most changes also run inside a
 * getInternalFSActivityNotifier scope. The Job-driven overloads read ids and the new name from the
 * bound job and write the resulting source and destination paths back to it. Conflicted folders
 * are moved into a per-container conflicts tree, and user notifications are raised on background
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Exceptions;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.Common;
using Alphaleonis.Win32.Filesystem;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// Works through the inherited database, Provider, Job and update-bucket members of BaseHelper,
    /// and adds local-folder operations that keep disk and database in step.
    /// </summary>
    public class LocalFolderHelper : BaseHelper
    {
        /// <summary>
        /// Seeded with two extension entries, one for ignored items and one for permission-denied
        /// items.
        /// </summary>
        private IList<string> ignoredExtensions = new List<string> { "ignored","permissiondenied" };

        /// <summary>
        /// Builds a helper with no bound job. The overloads that read Job.ContainerId, Job.ItemId
        /// and similar fields need the other constructor; only the methods that take explicit ids
        /// suit this instance.
        /// </summary>
        public LocalFolderHelper()
            : base(SyncFrameworkInitializer.Provider)
        {
            //Get Exclude Extensions
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            if (userSetting != null)
            {
                ignoredExtensions.Concat(userSetting.ExcludeExtensions);
            }
        }

        /// <summary>
        /// Binds the helper to a job. The parameterless CreateLocalFolder, DeleteLocalFolder,
        /// RenameLocalFolder and MoveLocalFolder take their ids and names from it, and several
        /// methods record SourcePath and DestinationPath on it.
        /// </summary>
        public LocalFolderHelper(Job job)
            : base(SyncFrameworkInitializer.Provider, job)
        {
            //Get Exclude Extensions
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            if (userSetting != null)
            {
                ignoredExtensions.Concat(userSetting.ExcludeExtensions);
            }
        }

        /// <summary>
        /// Gets the local folders count.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns></returns>
        public int GetLocalFoldersCount(long containerid)
        {
            // The long container id is narrowed to int before the repository count is taken.
            var count = database.FolderRepository.GetCountByContainerId((int)containerid);
            return count;
        }

        /// <summary>
        /// To check whether Local folder is exists.
        /// </summary>
        /// <param name="folderid"></param>
        /// <param name="containerId"></param>
        /// <returns></returns>
        public bool IsLocalFolderExists(long folderid, long containerId)
        {
            // A row counts as present only when it matches both the folder id and the container
            // id, so the same folder id under another container gives false.
            Folder folder = database.FolderRepository.GetByIdAndContainerId(folderid, containerId);
            bool retVal = folder == null ? false : true;
            return retVal;
        }

        /// <summary>
        /// Create LocalFolder
        /// </summary>
        /// <returns></returns>
        public bool CreateLocalFolder()
        {
            // Maps the job onto the full overload. ParentId is the parent folder (0 means the
            // container root), ItemId is the new folder's id, ActionDetails is its name, and the
            // folder is recorded as fully selected.
            return CreateLocalFolder(Job.ContainerId, Job.ParentId, Job.ItemId, Job.ActionDetails, Common.SelectionState.Full);
        }

        /// <summary>
        /// Create actual folder under the parent folder of that container
        /// </summary>
        /// <param name="folderid">Container Folder ID(It could be Folder Id or Container Id)</param>
        /// <param name="containerid">Container ID</param>
        /// <returns></returns>
        public bool CreateLocalFolder(long folderid, long containerid)
        {
            // Fills an existing local folder with its items, not a directory. The result is true
            // only when both an active user setting and the container exist. A failed GetItems is
            // logged and does not change the result.
            bool retval = false;
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            Container container = database.ContainerRepository.GetById(containerid);
            retval = userSetting != null && container != null;
            ContainerItemHelper itemHelper = new ContainerItemHelper(Job);
            // Passes 0 as the count and false as the last flag, while CreateFolderItems passes the
            // sibling count and true. The folderid may be a container id, as its parameter
            // documentation states.
            if (!itemHelper.GetItems(userSetting, container, 0, folderid, Common.SelectionState.Full, false))
            {
                Log.WriteLog("CreateLocalFolder: GetItems failed", Severity.Error);
            }

            return retval;
        }

        /// <summary>
        /// Create actual folder under the parent folder of that container
        /// </summary>
        /// <param name="containerId">Container ID</param>
        /// <param name="parentfolderid">Parent Folder ID(could be 0 of Container)</param>
        /// <param name="folderid">Folder ID</param>
        /// <param name="foldername">Name of the folder that is to be created</param>
        /// <returns></returns>
        public bool CreateLocalFolder(long containerId, long parentfolderid, long folderid, string foldername, Common.SelectionState state)
        {
            // Logs the start and the end of the creation. An exception thrown in between skips the
            // end entry.
            Log.WriteLog($"Jordan- Creation of local folder started - {foldername}", Severity.Info);

            // Rejects bad names before any path is built or anything is touched on disk.
            if (foldername.HasInvalidPathCharacter())
            {
                // Path contains illegal characters.
                throw new IOException($"Cannot create folder {foldername} - Invalid characters in path");
            }

            bool retval = false;
            // Resolves to root\ContainerName\parent relative path\foldername, as traced in
            // GetLocalFolderPath.
            var localPath = GetLocalFolderPath(database, containerId, parentfolderid, foldername);
            try
            {
                // The directory creation and the database insert both run inside the notifier
                // scope, which is disposed before the update bucket entry is removed in finally.
                using (var taskRunner = getInternalFSActivityNotifier(containerId, localPath, FileSystemActivity.CreateFolder))
                {
                    // The new path goes into the update bucket before the directory exists, so it
                    // is already registered when the directory is created.
                    AddToUpdateBucket(localPath, true);

                    DirectoryInfo directoryInfo = Directory.CreateDirectory(localPath);

                    if (directoryInfo != null)
                    {
                        // Both relative paths extend the parent's stored paths. With a parent
                        // stored as "A\B" with id path "3\7", a new folder 9 named "C" gets
                        // "A\B\C" and "3\7\9". At the container root (parent 0) they are just "C"
                        // and "9".
                        Folder folder = new Folder
                        {
                            FolderId = folderid,
                            FolderName = foldername,
                            FolderRelativePath = Alphaleonis.Win32.Filesystem.Path.Combine(parentfolderid == 0 ? string.Empty : database.FolderRepository.GetByIdAndContainerId(parentfolderid, containerId).FolderRelativePath, foldername).Replace(System.IO.Path.DirectorySeparatorChar, '\\'),
                            FolderIdRelativePath = Alphaleonis.Win32.Filesystem.Path.Combine(parentfolderid == 0 ? string.Empty : database.FolderRepository.GetByIdAndContainerId(parentfolderid, containerId).FolderIdRelativePath, folderid.ToString()).Replace(System.IO.Path.DirectorySeparatorChar, '\\'),
                            ContainerId = containerId,
                            FolderLastSyncTime = directoryInfo.LastWriteTimeUtc,
                            SelectionState = (long)state,
                            ParentFolderId = parentfolderid
                        };

                        // Succeeds only if the repository reports a positive result for the
                        // insert. The directory stays on disk even when the insert reports no
                        // rows.
                        retval = database.FolderRepository.Create(folder) > 0;
                        // The job-less constructor leaves Job null, so the path is recorded only
                        // when a job is bound.
                        if (Job != null)
                            Job.SourcePath = localPath;
                    }
                }
            }

            finally
            {
                // Runs on success and on exceptions from invalid state or I/O, so the path never
                // stays in the bucket.
                RemoveFromUpdateBucket(localPath);
            }
            Log.WriteLog($"Jordan- Creation of local folder ended - {foldername}", Severity.Info);
            return retval;
        }

        /// <summary>
        /// Try to delete the actual folder with the JobId
        /// </summary>
        public void DeleteLocalFolder()
        {
            // The job's folder is deleted with isDeleteViaCS set, so its contents are cleared
            // rather than kept as an ".unsynced" copy.
            DeleteLocalFolder(Job.ItemId, Job.ContainerId, true);
        }

        /// <summary>
        /// Delete the actual folder from directory and folder DB
        /// </summary>
        /// <param name="folderid">Folder ID</param>
        /// <param name="containerId">Container ID</param>
        /// <returns></returns>
        /// <exception cref="FileInUseException"/>
        public int DeleteLocalFolder(long folderid, long containerId, bool isDeleteViaCS = false)
        {
            // Throws DoesNotExistException when the folder has no row for this container; nothing
            // on disk is touched in that case.
            Folder folder = database.FolderRepository.GetByIdAndContainerId(folderid, containerId);
            int retval = 0;
            if (folder != null)
            {
                // Passing folderid as the parent with no name gives the folder's own path:
                // root\ContainerName\its relative path.
                string folderPath = GetLocalFolderPath(database, folder.ContainerId, folderid);

                if (Job != null)
                    Job.SourcePath = folderPath;

                try
                {
                    using (var taskRunner = getInternalFSActivityNotifier(containerId, folderPath, FileSystemActivity.DeleteFolder))
                    {
                        AddToUpdateBucket(folderPath, true);
                        // If the directory is already gone, only the database row is removed.
                        if (!Directory.Exists(folderPath))
                        {
                            database.FolderRepository.Delete(containerId, folderid);
                        }
                        else if (!FileDirectoryPath.FolderBusy(folderPath))
                        {
                            database.FolderRepository.Delete(containerId, folderid);
                            // Deletes requested through isDeleteViaCS clear the directory. Other
                            // deletes keep the data by renaming the directory aside.
                            if (isDeleteViaCS)
                            {
                                UserSettingHelper userSettingHelper = new UserSettingHelper();
                                userSettingHelper.ClearDirectory(folderPath);
                            }
                            else
                            {
                                // The folder is moved to "<path>.unsynced". If that name is taken,
                                // " (1)", " (2)" and so on are appended until a free name is
                                // found, for example "Docs.unsynced (2)" when "Docs.unsynced" and
                                // "Docs.unsynced (1)" both exist.
                                var fileName = folderPath + ".unsynced";
                                if (Directory.Exists(folderPath))
                                {
                                    var fileNameNew = fileName;
                                    int count = 0;
                                    while (Directory.Exists(fileNameNew))
                                    {
                                        count++;
                                        fileNameNew = string.Format("{0} ({1})", fileName, count);
                                    }

                                    Directory.Move(folderPath, fileNameNew);
                                }
                            }
                        }
                        else
                        {
                            throw new FileInUseException("File in use");
                        }
                    }
                }
                finally
                {
                    RemoveFromUpdateBucket(folderPath);
                }
            }
            else
            {
                // The int cast keeps only the low 32 bits of the id in the exception.
                throw new DoesNotExistException("delete", (int)folderid);
            }
            return retval;
        }

        /// <summary>
        /// Delete the actual folder of the container under root folder path from the disk
        /// </summary>
        /// <param name="containerid">Container ID</param>
        /// <returns></returns>
        public bool DeleteContainerFolder(long containerid)
        {
            // A missing container gives false without touching the disk.
            Container container = database.ContainerRepository.GetById(containerid);
            if (container != null)
            {
                // Parent 0 and no name gives the container's own root folder, root\ContainerName.
                string folderPath = GetLocalFolderPath(database, containerid, 0);
                try
                {
                    AddToUpdateBucket(folderPath, true);
                    UserSettingHelper userSettingHelper = new UserSettingHelper();
                    // The result of ClearDirectory is returned directly. Any exception is logged
                    // and turns into false, and the bucket entry is still removed in finally.
                    return userSettingHelper.ClearDirectory(folderPath);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                    Log.WriteLog("Not able to delete the container properly", Severity.Info);
                }
                finally
                {
                    RemoveFromUpdateBucket(folderPath);
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the unsynced data under sync folder
        /// </summary>
        /// <param name="containerid">Container ID</param>
        /// <returns></returns>
        public void DeleteContainersChildFolder(int containerid)
        {
            // Clears each subdirectory directly under the container root. Files lying directly in
            // the root are not touched.
            Container container = database.ContainerRepository.GetById(containerid);
            if (container != null)
            {
                string folderPath = GetLocalFolderPath(database, containerid, 0);
                var directoryInfo = new DirectoryInfo(folderPath);
                try
                {
                    // One try wraps the whole loop, so the first exception is logged and the
                    // remaining subdirectories are left as they are.
                    foreach (var itemInfo in directoryInfo.GetDirectories())
                    {
                        UserSettingHelper userSettingHelper = new UserSettingHelper();
                        userSettingHelper.ClearDirectory(itemInfo.FullName);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                }
            }
        }

        /// <summary>
        /// Rename the Actual folder of the LocalFolder with the JobId
        /// </summary>
        /// <returns></returns>
        public bool RenameLocalFolder()
        {
            // Ids are narrowed to int. ActionDetails holds only the new name, not a path.
            int containerId = (int)Job.ContainerId;
            int folderid = (int)Job.ItemId;
            var newName = Job.ActionDetails;
            if (newName.HasInvalidPathCharacter())
            {
                // Path contains illegal characters.
                throw new IOException($"Cannot rename folder {newName} - Invalid characters in path");
            }

            var localPath = GetLocalFolderPath(database, containerId, folderid);
            // The renamed path keeps the same parent directory and swaps only the last segment.
            var renamedlocalpath = Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(localPath), newName);
            bool retval = true;
            try
            {
                if (!localPath.ToLower().Equals(renamedlocalpath))
                {
                    // Both the old and the new path go into the update bucket before the directory
                    // is moved.
                    AddToUpdateBucket(localPath, true);
                    AddToUpdateBucket(renamedlocalpath, true);
                    DirectoryInfo dirInfo = new DirectoryInfo(localPath);
                    // If the source directory is missing, nothing is moved and the result stays
                    // true.
                    if (dirInfo.Exists)
                    {
                        using (var taskRunner = getInternalFSActivityNotifier(containerId, localPath, renamedlocalpath, FileSystemActivity.RenameFolder))
                        {
                            // A rename that changes only letter case, such as "docs" to "Docs",
                            // goes through a sibling named "Temp" in two moves, so the directory
                            // is moved away from its old name before it takes the new one.
                            if (renamedlocalpath.ToLower() == localPath.ToLower())
                            {
                                //Use another path to temporarily rename the folder
                                string tempPath = Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(localPath), "Temp");
                                dirInfo.MoveTo(tempPath);

                                //Restore the target path
                                DirectoryInfo dirInfo2 = new DirectoryInfo(tempPath);
                                dirInfo2.MoveTo(renamedlocalpath);
                            }
                            else
                            {
                                dirInfo.MoveTo(renamedlocalpath);
                            }
                            // The row is looked up by folder id alone, unlike most lookups here,
                            // which also use the container id.
                            var folder = database.FolderRepository.GetById(folderid);

                            folder.FolderName = newName;
                            // Only the last segment of the stored path is replaced: "A\B\Old"
                            // becomes "A\B\New", and a top-level "Old", whose directory part is
                            // empty, becomes "New". The id path is left as it is because ids do
                            // not change on rename.
                            folder.FolderRelativePath = string.IsNullOrEmpty(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(folder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar)))
                                ? newName : Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(folder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar)).Replace(System.IO.Path.DirectorySeparatorChar, '\\') + "\\" + newName;
                            folder.FolderLastSyncTime = new DirectoryInfo(renamedlocalpath).LastWriteTimeUtc;
                            retval = database.FolderRepository.Update(folder) > 0;

                            // Called after the folder's own row is saved, so the tree update
                            // starts from the new relative path.
                            FileDirectoryPath.UpdateFolderTree(containerId, folderid);

                            Job.SourcePath = localPath;
                            Job.DestinationPath = renamedlocalpath;
                        }
                    }
                }
            }
            finally
            {
                RemoveFromUpdateBucket(localPath);
                RemoveFromUpdateBucket(renamedlocalpath);
            }

            return retval;
        }

        /// <summary>
        /// Move the actual folder with the JobId
        /// </summary>
        /// <returns></returns>
        public bool MoveLocalFolder()
        {
            int containerId = (int)Job.ContainerId;
            int destinationFolderID = (int)Job.ParentId;
            int folderid = (int)Job.ItemId;
            bool isdeltadownload = false;
            ContainerHelper containerHelper = new ContainerHelper();
            // Used when the destination is the container root (0): a fully selected container
            // means the moved folder should exist locally.
            bool containerSelectionState = containerHelper.GetContainerById(containerId).SelectionState == (long)Common.SelectionState.Full;

            Folder sourceFolder = database.FolderRepository.GetByIdAndContainerId(folderid, containerId);
            // Cloud details are fetched up front; null means the cloud has no such folder. Several
            // branches below throw ObjectNotPresentException in that case.
            IContainerFolder folderDetails = Provider.GetFolderDetails(containerId, folderid);

            // && binds tighter than ||, so this branch covers a move into a real folder, or a move
            // to the root of a folder not yet known locally.
            if (destinationFolderID > 0 && folderid > 0 || sourceFolder == null && destinationFolderID == 0)
            {
                bool isFullySelection = false;
                bool isPartiallySelection = false;
                bool deleted = false;
                Folder destinationFolder = null;
                if (destinationFolderID > 0)
                {
                    destinationFolder = database.FolderRepository.GetByIdAndContainerId(destinationFolderID, containerId);
                    isFullySelection = destinationFolder == null ? false : destinationFolder.SelectionState == (long)Common.SelectionState.Full;
                    deleted = destinationFolder == null ? false : destinationFolder.SelectionState == (long)Common.SelectionState.Deleted;
                    if (!isPartiallySelection)
                        isPartiallySelection = destinationFolder == null ? false : destinationFolder.SelectionState == (long)Common.SelectionState.Partial;

                }
                if (sourceFolder == null)
                {
                    // An unknown source only needs to appear locally if it lands in a fully
                    // selected folder or in the root of a fully selected container. Otherwise
                    // nothing local exists to move, and the method returns true.
                    if ((destinationFolder != null && isFullySelection != false) || (destinationFolderID == 0 && containerSelectionState != false))
                    {
                        bool retVal = false;
                        if (folderDetails == null)
                        {
                            throw new ObjectNotPresentException("Folder does not exists in cloud for move", folderid);
                        }
                        // The folder row and directory are created first, then its contents are
                        // fetched. The result is true only if both steps report success.
                        retVal = CreateLocalFolder(containerId, destinationFolderID, folderid, Job.ActionDetails, Common.SelectionState.Full);
                        bool retVal2 = CreateLocalFolder(folderid, containerId);
                        return retVal && retVal2;
                    }
                    return true;
                }
                else
                {
                    // A partially selected source moving into a fully synced place is moved and
                    // then filled through a delta download. Otherwise its local copy is removed
                    // only when the destination is partial or deleted.
                    if (sourceFolder.SelectionState == (long)Common.SelectionState.Partial)
                    {
                        if ((destinationFolder != null && isFullySelection != false) || (destinationFolderID == 0 && containerSelectionState != false))
                        {
                            if (folderDetails == null)
                            {
                                throw new ObjectNotPresentException("Folder does not exists in cloud for move", folderid);
                            }
                            isdeltadownload = true;
                        }
                        else
                        {
                            if (sourceFolder != null)
                            {
                                if (isPartiallySelection || deleted)
                                {
                                    DeleteLocalFolder(folderid, containerId, true);
                                }
                            }
                            return true;
                        }

                    }
                    //If destination is Folder and it is partially selected then we need to delete the folder locally
                    if (sourceFolder != null)
                    {
                        if (destinationFolder == null || isPartiallySelection)
                        {
                            DeleteLocalFolder(folderid, containerId, true);
                            return true;
                        }
                    }
                }
            }
            else if (destinationFolderID == 0 && sourceFolder != null && !containerSelectionState)
            {
                DeleteLocalFolder(folderid, containerId, true);
                return true;
            }
            bool retval = true;
            // to check whether folder details in api and DB are same
            bool isFolderExist = IsFolderExistsInWeb(folderDetails, destinationFolderID, containerId, folderid);
            if (!isFolderExist)
            {
                throw new ObjectNotPresentException("Folder does not exists in cloud for move", folderid);
            }

            var sourcelocalpath = GetLocalFolderPath(database, containerId, folderid);
            // The destination path keeps the source folder's name under the new parent. A
            // destination of 0 gives root\ContainerName\name.
            var destlocalpath = GetLocalFolderPath(database, containerId, destinationFolderID, sourceFolder.FolderName);

            try
            {
                // Source and destination paths that match ignoring case mean the folder is already
                // in place; no disk change, row update or job path is made then.
                if (!sourcelocalpath.ToLower().Equals(destlocalpath.ToLower()))
                {
                    AddToUpdateBucket(sourcelocalpath, true);
                    AddToUpdateBucket(destlocalpath, true);
                    DirectoryInfo dirInfo = new DirectoryInfo(sourcelocalpath);
                    if (dirInfo.Exists)
                    {
                        using (var taskRunner = getInternalFSActivityNotifier(containerId, sourcelocalpath, destlocalpath, FileSystemActivity.MoveFolder))
                        {
                            // Only the disk move runs inside the notifier scope; the database
                            // update follows after the scope is disposed.
                            dirInfo.MoveTo(destlocalpath);
                        }

                        Folder destinationfolder = null;
                        if (destinationFolderID > 0)
                        {
                            destinationfolder = database.FolderRepository.GetByIdAndContainerId(destinationFolderID, containerId);
                        }

                        // The row is rebuilt rather than patched. With a destination stored as
                        // "X\Y" with id path "5\6", folder 9 named "C" gets "X\Y\C" and "5\6\9";
                        // at the root these are "C" and "9". The selection state carries over from
                        // the source row.
                        Folder folder = new Folder
                        {
                            FolderId = folderid,
                            FolderName = sourceFolder.FolderName,
                            FolderRelativePath = destinationFolderID == 0 ? sourceFolder.FolderName : destinationfolder.FolderRelativePath.TrimEnd('\\') + "\\" + sourceFolder.FolderName,
                            FolderIdRelativePath = destinationFolderID == 0 ? sourceFolder.FolderId.ToString() : destinationfolder.FolderIdRelativePath.TrimEnd('\\') + "\\" + sourceFolder.FolderId.ToString(),
                            ContainerId = containerId,
                            ParentFolderId = destinationFolderID,
                            FolderLastSyncTime = new DirectoryInfo(destlocalpath).LastWriteTimeUtc,
                            SelectionState = sourceFolder.SelectionState
                        };
                        retval = database.FolderRepository.Update(folder) > 0;
                        FileDirectoryPath.UpdateFolderTree(containerId, folderid);
                    }

                    // Runs only for a partially selected source moved into a fully synced place,
                    // and only after the move, so the children are created under the new location.
                    if (isdeltadownload)
                    {
                        DowndoladDeltaFolders(containerId, folderid, (int)Job.ContainerType);
                    }

                    Job.SourcePath = sourcelocalpath;
                    Job.DestinationPath = destlocalpath;

                }
            }
            finally
            {
                RemoveFromUpdateBucket(sourcelocalpath);
                RemoveFromUpdateBucket(destlocalpath);
            }

            return retval;
        }

        /// <summary>
        /// Get the Complete path of the LocalFolder
        /// </summary>
        /// <param name="containerId">Container Id</param>
        /// <param name="parentfolderId">Parent Folder Id(could be 0 if container is the parent folder)</param>
        /// <param name="foldername">Folder Name</param>
        /// <returns>Folder Path</returns>
        public static string GetLocalFolderPath(IDataBaseIO database, long containerId, long parentfolderId, string foldername = null)
        {
            // Expects an active user setting and an existing container.
            Container container = database.ContainerRepository.GetById(containerId);
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            Folder parentFolder = parentfolderId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(parentfolderId, containerId);
            // Joins root, container name, the parent's stored path turned into platform
            // separators, and the name. For root "C:\Sync", container "Docs", parent "A\B" and
            // name "C" this gives "C:\Sync\Docs\A\B\C". A parent of 0 or a missing parent row
            // drops that segment, and a null or empty name gives the parent folder's own path.
            return Alphaleonis.Win32.Filesystem.Path.Combine(userSetting.LocalPath,
                                               container.ContainerName,
                                               parentFolder == null ? string.Empty : parentFolder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                                               string.IsNullOrEmpty(foldername) ? string.Empty : foldername);
        }

        /// <summary>
        /// Builds the same path as GetLocalFolderPath, but returns an empty string when the parent
        /// is 0 or has no row for this container, so root-level paths are never produced.
        /// </summary>
        public string LocalFolderPath(long containerId, long parentfolderId, string foldername = null)
        {
            Container container = database.ContainerRepository.GetById(containerId);
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            Folder parentFolder = parentfolderId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(parentfolderId, containerId);
            // For Bug 8463
            if (parentFolder == null)
            {
                return string.Empty;
            }
            else
            {
                return Alphaleonis.Win32.Filesystem.Path.Combine(userSetting.LocalPath,
                                                   container.ContainerName,
                                                   parentFolder == null ? string.Empty : parentFolder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                                                   string.IsNullOrEmpty(foldername) ? string.Empty : foldername);
            }
        }

        /// <summary>
        /// Check Is folder path excedes the maxium length.
        /// </summary>
        /// <param name="job"></param>
        /// <returns>Returns boolean</returns>
        public bool PathTooLong(Job job)
        {
            string path = string.Empty;
            Container container = database.ContainerRepository.GetById(job.ContainerId);
            UserSetting userSetting = database.UserSettingRepository.GetActiveUserSetting();
            // The path is built the same way as in GetLocalFolderPath, from the job's parent and
            // ActionDetails as the new name.
            Folder parentFolder = job.ParentId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(job.ParentId, job.ContainerId);

            path = Alphaleonis.Win32.Filesystem.Path.Combine(userSetting.LocalPath,
                                               container.ContainerName,
                                               parentFolder == null ? string.Empty : parentFolder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                                               string.IsNullOrEmpty(job.ActionDetails) ? string.Empty : job.ActionDetails);

            // The check includes the boundary: a path of exactly 248 characters already counts as
            // too long.
            if (path.Length >= 248)
                return true;
            else
                return false;
        }

        public Folder[] GetImmediateChildren(long containerId, params long[] rootFolderIds)
        {
            // Several root ids can be passed at once; the query is delegated to the repository.
            return database.FolderRepository.GetImmediateChildren(containerId, rootFolderIds);
        }
        /// <summary>
        /// Downloads folder and its subfolders
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="folderid"></param>
        /// <param name="containerType"></param>
        private bool DowndoladDeltaFolders(int containerId, int folderid, int containerType)
        {
            bool retValdfolder = false;
            bool retValdselectionfolder = false;
            FolderHelper folderHelper = new FolderHelper();
            // Lists the moved folder's cloud subfolders; a null or empty list creates nothing and
            // returns false.
            IContainerFolderList foldes = folderHelper.GetFolders(containerId, containerType, folderid);
            if (foldes != null && foldes.Folders.Count() > 0)
            {
                foreach (IContainerFolder folderDetails in foldes.Folders)
                {
                    //Create folder
                    retValdfolder = CreateLocalFolder(containerId, folderid, folderDetails.ContainerFolderID, folderDetails.FolderName, Common.SelectionState.Full);
                    retValdselectionfolder = CreateLocalFolder(folderDetails.ContainerFolderID, containerId);
                }
            }
            return retValdselectionfolder & retValdfolder;
        }
        /// <summary>
        /// To check whether sync with web
        /// </summary>
        /// <param name="folderDetails"></param>
        /// <param name="parentfolderId"></param>
        /// <param name="containerId"></param>
        /// <param name="folderId"></param>
        /// <returns></returns>
        private bool IsFolderExistsInWeb(IContainerFolder folderDetails, int parentfolderId, int containerId, int folderId)
        {
            // A root parent (0) or missing cloud details skip the comparison and count as a match.
            Folder parentFolder = parentfolderId == 0 ? null : database.FolderRepository.GetByIdAndContainerId(parentfolderId, containerId);
            // To check whether folder details in api and DB are same
            if (folderDetails != null && parentfolderId != 0)
            {
                // The cloud path uses '>' between ids. "12>34>56" becomes "12\34\56". With a
                // parent id path "12\34" and folderId 56, the database form is "\12\34\56\", which
                // trims to the same string, so the result is true.
                var webPath = folderDetails.PathFolderID.Replace(">", "\\");
                var dbPath = "\\" + parentFolder.FolderIdRelativePath.TrimEnd('\\') + "\\" + folderId.ToString() + "\\";
                if (webPath.Trim('\\') != dbPath.Trim('\\'))
                    return false;
                else
                    return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Move Conflicted Folder to the conflicts folder
        /// </summary>
        /// <param name="jobToExecute"></param>
        public void MoveConflictFolder(Job jobToExecute, ConflictType typeOfConflict)
        {
            // Does nothing unless ActionDetails names an existing directory, which here holds a
            // full local path.
            if (Directory.Exists(jobToExecute.ActionDetails))
            {
                string subFolderPath = string.Empty;
                string message = Management.PermissionDeniedConflictMessage;
                string messageSuffix = Management.PermissionDeniedConflictMessageSuffix;
                // Upload, rename and move conflicts get their own subfolders with the
                // permission-denied texts. Selective-sync conflicts also switch the message. Any
                // other type leaves the subfolder empty, so the folder lands directly under the
                // container's conflicts folder.
                switch (typeOfConflict)
                {
                    case ConflictType.Upload:
                        subFolderPath = Dalnotix.Synchronization.Common.Management.UploadConflict;
                        break;
                    case ConflictType.Rename:
                        subFolderPath = Dalnotix.Synchronization.Common.Management.RenameConflict;
                        break;
                    case ConflictType.Move:
                        subFolderPath = Dalnotix.Synchronization.Common.Management.MoveConflict;
                        break;
                    case ConflictType.SelectiveSync:
                        subFolderPath = Dalnotix.Synchronization.Common.Management.SelectiveSyncConflict;
                        message = Dalnotix.Synchronization.Common.Management.SelectiveSyncConflictMessage;
                        messageSuffix = Dalnotix.Synchronization.Common.Management.SelectiveSyncConflictMessageSuffix;
                        break;
                    default:
                        break;
                }
                UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();

                var containerName = database.ContainerRepository.GetById(jobToExecute.ContainerId).ContainerName;

                var name = new DirectoryInfo(jobToExecute.ActionDetails).Name;
                // The conflicts tree is root\ConflictsFolder\ContainerName\conflict subfolder, and
                // each level is created in turn before the next is added.
                string conflictPath = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, Dalnotix.Synchronization.Common.Management.ConflictsFolder);

                string destFolderPath = string.Empty;
                Createconflictdir(conflictPath);

                conflictPath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictPath, containerName);
                Createconflictdir(conflictPath);

                conflictPath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictPath, subFolderPath);
                Createconflictdir(conflictPath);

                destFolderPath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictPath, name);
                // Clashing names get "(n)" with no space: "Report", then "Report(1)", "Report(2)".
                int count = 1;
                while (Directory.Exists(destFolderPath))
                {
                    var destNameNew = string.Format("{0}({1})", name, count++);
                    destFolderPath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictPath, destNameNew);
                }

                try
                {
                    // The move is the only step whose exceptions are caught here; they are logged
                    // and no notification is raised.
                    Directory.Move(jobToExecute.ActionDetails, destFolderPath);

                    jobToExecute.DestinationPath = destFolderPath;
                    var FolderName = name;
                    int NotificationId = 1;
                    var ReasonPhrase = string.Format("{0} {1}", FolderName, messageSuffix);
                    // The notification is raised on a background task, so this method returns
                    // without waiting for it.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        /*This Condition is to check that Toaster for the message should be shown when the Guest user logged in
                        If user doesn't exists during initialization and if a job is getting failed then don't show the toast.
                        This can be verified via UserSetting object*/
                        if (userSettings != null && jobToExecute.Status != (long)JobStatus.Cancel)
                        {
                            EventManager.NotificationPermissionRestricted(this, NotificationId, (int)jobToExecute.JobId, jobToExecute.ContainerId, message, (int)ItemType.Folder, ReasonPhrase,
                                                                      FolderName, jobToExecute.SourcePath, jobToExecute.DestinationPath, messageSuffix, true, jobToExecute.RetryCount);
                        }
                        return;
                    }
                        );
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                }
            }
        }

        /// <summary>
        /// To send Toaster notification while deleting the folder.
        /// </summary>
        public void SendDeleteFolderNoti(Job jobToExecute)
        {
            // Uses the permission-denied message with the delete-specific suffix; nothing on disk
            // or in the database changes.
            string message = Management.PermissionDeniedConflictMessage;
            string messageSuffix = Management.PermissionDeniedConflictOnDeleteMessageSuffix;

            // The name shown is the last segment of ActionDetails, read as a directory path.
            var FolderName = new DirectoryInfo(jobToExecute.ActionDetails).Name;

            int NotificationId = 1;
            var ReasonPhrase = string.Format("{0} {1}", FolderName, messageSuffix);
            UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();
            // As in MoveConflictFolder, the notification is fired without waiting and is skipped
            // when there is no active user setting or the job was cancelled.
            Task.Factory.StartNew(() =>
            {
                /*This Condition is to check that Toaster for the message should be shown when the Guest user logged in
                 If user doesn't exists during initialization and if a job is getting failed then don't show the toast.
                 This can be verified via UserSetting object*/
                if (userSettings != null && jobToExecute.Status != (long)JobStatus.Cancel)
                {
                    EventManager.NotificationPermissionRestricted(this, NotificationId, (int)jobToExecute.JobId, jobToExecute.ContainerId, message, (int)ItemType.Folder, ReasonPhrase,
                                                              FolderName, jobToExecute.SourcePath, jobToExecute.DestinationPath, messageSuffix, true, jobToExecute.RetryCount);
                }
                return;
            }
            );
        }

        /// <summary>
        /// Creates the local subfolders of the job's folder and their items
        /// </summary>
        /// <param name="jobToExecute"></param>
        public void CreateFolderItems(Job jobToExecute)
        {
            database.UserRepository.GetActiveUser();
            UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();

            Container container = database.ContainerRepository.GetById(jobToExecute.ContainerId);

            ContainerItemHelper itemHelper = new ContainerItemHelper(jobToExecute);
            RemoteFileHelper remoteFileHelper = new RemoteFileHelper(jobToExecute);


            // The related folders and the documents recorded in them are read before the parent's
            // row is deleted below.
            IEnumerable<Folder> subFolders = database.FolderRepository.GetRelatedFoldersById(jobToExecute.ContainerId, jobToExecute.ItemId);
            database.FolderRepository.GetChildItemsCount(jobToExecute.ContainerId, jobToExecute.ItemId);
            IEnumerable<long> folderids = subFolders.Select(x => x.FolderId);
            Dalnotix.Synchronization.Common.Models.Document[] documentArray =
                database.DocumentRepository.GetByContainerAndFolderIds(container.ContainerId, folderids.ToArray());

            //Before downloader, we should delete the folder of the parent folder, to avoid the "Folder Name is not RecentlyChanged" error.
            new FolderHelper().DeleteFolderDBEntry(jobToExecute.ItemId);

            foreach (Folder subFolder in subFolders)
            {
                //Making sure the subfolder are not existing in main folder to avoid the "Folder is RecentlyChanged" error.
                bool IsSubfolderExsit = database.FolderRepository.FolderExist((int)container.ContainerId, (int)subFolder.FolderId);
                // Fully selected subfolders are created and then filled through GetItems.
                // Partially selected ones get only the documents already recorded for them.
                // Subfolders in other states are skipped.
                if (subFolder.SelectionState == (long)Common.SelectionState.Full && !IsSubfolderExsit)
                {
                    CreateLocalFolder(subFolder.ContainerId, subFolder.ParentFolderId, subFolder.FolderId, subFolder.FolderName, Common.SelectionState.Full);
                    // A failed item fetch is only logged, and the loop goes on with the next
                    // subfolder.
                    if (!itemHelper.GetItems(userSettings, container, subFolders.Count(), subFolder.FolderId, Common.SelectionState.Full, true))
                    {
                        Log.WriteLog("GetItems failed", Severity.Error);
                    }
                }
                else if (subFolder.SelectionState == (long)Common.SelectionState.Partial && !IsSubfolderExsit)
                {
                    CreateLocalFolder(subFolder.ContainerId, subFolder.ParentFolderId, subFolder.FolderId, subFolder.FolderName, Common.SelectionState.Partial);
                    if (documentArray != null)
                    {
                        IList<IContainerDocument> containerDocuments = new List<IContainerDocument>();
                        foreach (Dalnotix.Synchronization.Common.Models.Document document in documentArray)
                        {
                            // Only documents recorded in this subfolder are queued; each one's
                            // details are fetched from the remote before the download jobs are
                            // created for the whole set.
                            if (document.FolderId == subFolder.FolderId) // we got a folder of  a document
                            {
                                IContainerDocument newItem = remoteFileHelper.GetDocumentDetails((int)jobToExecute.ContainerId, (int)jobToExecute.ContainerType, (int)document.DocumentId);
                                containerDocuments.Add(newItem);
                            }
                        }
                        itemHelper.CreateDownloadJobs(containerDocuments);
                    }
                }
            }
        }
    }
}

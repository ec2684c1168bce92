/*
 * Turns local folder changes into remote folder operations and keeps the local folder records in
 * the database in step with each result. ProcessNewFolder builds a tree of the new local folder
 * and its subfolders (CreateRootFolders, CreateChildFolders), sends it to the provider in one
 * call, and then walks the returned tree with ProcessRemotefolders. That walk stores records for
 * new folders and merges or moves aside folders that already exist. RenameRemoteFolder,
 * RemoveRemoteFolder and MoveRemoteFolder each read the folder record by Job.ItemId, call the
 * provider, and update or delete the record. Every method reads its inputs from the shared Job and
 * releases its path from the FileComparerMonitor sets under a lock when it ends.
 */
namespace Dalnotix.Synchronization.Framework.Helpers
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    using Alphaleonis.Win32.Filesystem;

    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Exceptions;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using Dalnotix.Synchronization.Framework.Common;
    using Dalnotix.Synchronization.Framework.Monitor;

    #endregion

    public partial class RemoteFolderHelper : BaseHelper
    {
        /// <summary>
        /// Starts with two fixed entries; the constructor appends the user's excluded extensions
        /// after them, so the list can hold duplicates.
        /// </summary>
        private readonly IList<string> ignoredExtensions = new List<string> { "ignored", "permissiondenied" };

        /// <summary>
        /// When no active user setting exists, only the two fixed entries stay in the list.
        /// </summary>
        public RemoteFolderHelper(Job job)
            : base(SyncFrameworkInitializer.Provider, job)
        {
            UserSetting userSetting = this.database.UserSettingRepository.GetActiveUserSetting(); // Gets the setting information stored in the database 
            if (userSetting != null)
            {
                foreach (string extension in userSetting.ExcludeExtensions) { this.ignoredExtensions.Add(extension); } // Gets all the exclude extensions to be filtered
            }
        }

        /// <summary>
        /// Returns false when the provider reports an error that is only logged, or when an
        /// unexpected exception is swallowed. It throws for missing local folders and for
        /// permission, permission-not-determined, special-character and already-exists failures.
        /// Job.ItemId is set to the first folder stored in the database during the walk.
        /// </summary>
        public bool ProcessNewFolder()
        {
            int containerId = (int)this.Job.ContainerId;
            int parentFolderId = (int)this.Job.ParentId;
            string folderpath = this.Job.ActionDetails;
            Job.SourcePath = folderpath;
           
            // This check sits before the try block, so a missing folder throws
            // ObjectNotPresentException without running the finally that cleans up
            // UploadingFolders.
            if (!Directory.Exists(folderpath))
            {
                throw new ObjectNotPresentException("Folder does not exists in local for cloud", 0);
            }

            bool returnvalue = true; 
            
            try
            {
                DirectoryInfo foldertobecreated = new DirectoryInfo(folderpath);
                UserSetting userSetting = this.database.UserSettingRepository.GetActiveUserSetting(); // Gets the setting information stored in the database 
                string containerName = Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.GetContainerNameByRelativePath(foldertobecreated.FullName, userSetting.LocalPath);
                // The whole local subtree goes to the provider in one request, so each result
                // below describes one container tree, not one folder.
                var rootfoldersWithErrorInfo = this.CreateRemoteFolderTree(foldertobecreated, containerId, parentFolderId, userSetting.LocalPath);
                if (rootfoldersWithErrorInfo != null)
                {
                    foreach (var rootfolderWithErrorInfo in rootfoldersWithErrorInfo)
                    {
                        if (rootfolderWithErrorInfo.Error != null)
                        {
                            // A tree-level error is checked before the errors on individual root
                            // folders; only codes 18 and 88 throw, and any other code is logged
                            // and yields false.
                            if (rootfolderWithErrorInfo.Error.ErrorCode == 18) //Parent folder does not have the write access
                            {
                                Log.WriteLog(rootfolderWithErrorInfo.Error.ErrorMessage, Severity.Error);
                                throw new PermissionDeniedException("Create folder", parentFolderId);
                            }

                            if (rootfolderWithErrorInfo.Error.ErrorCode == 88) // Permission not determined yet for current user
                            {
                                Log.WriteLog(rootfolderWithErrorInfo.Error.ErrorMessage, Severity.Error);
                                throw new PermissionNotDeterminedException("Create folder", parentFolderId);
                            }

                            Log.WriteLog(rootfolderWithErrorInfo.Error.ErrorMessage, Severity.Error);
                            returnvalue = false;
                        }
                        else
                        {
                            // Only the first root folder's ErrorInfo is inspected, since
                            // CreateRemoteFolderTree always sends exactly one root folder.
                            if (rootfolderWithErrorInfo.RootFolders != null && rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo != null)
                            {
                                if (rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorCode == 39)
                                {
                                    Log.WriteLog(rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorMessage, Severity.Error);
                                    throw new SpecialCharectorException("Create folder", rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorMessage);
                                }

                                if (rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorCode == 18) //Parent folder does not have the write access
                                {
                                    Log.WriteLog(rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorMessage, Severity.Error);
                                    // When the PermissionEnhancement setting is missing it reads
                                    // as "false". When it is true, the local folder is moved aside
                                    // as a permission conflict before the exception is thrown.
                                    bool isPermissionEnhancementAllowed = Convert.ToBoolean(ConfigurationManager.AppSettings["PermissionEnhancement"] ?? "false");
                                    if (isPermissionEnhancementAllowed)
                                    {
                                        // The conflict move changes the local path, so the path is
                                        // taken out of UploadingFolders at once rather than
                                        // waiting for the finally block.
                                        LocalFolderHelper localFolderHelper = new LocalFolderHelper(Job);
                                        localFolderHelper.MoveConflictFolder(Job, ConflictType.RemotePermissionDenied);
                                        lock (FileComparerMonitor.Instance.UploadingFolders)
                                        {
                                            FileComparerMonitor.Instance.UploadingFolders.Remove(Job.ActionDetails);
                                        }
                                    }

                                    throw new PermissionDeniedException("Create folder", parentFolderId);
                                }

                                if (rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorCode == 88) // Permission not determined yet for current user
                                {
                                    Log.WriteLog(rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorMessage, Severity.Error);
                                    throw new PermissionNotDeterminedException("Create folder", parentFolderId);
                                }

                                // Error codes other than 39, 18 and 88 do not stop the loop; they
                                // are logged and the method returns false.
                                Log.WriteLog(rootfolderWithErrorInfo.RootFolders.FirstOrDefault().ErrorInfo.ErrorMessage, Severity.Error);
                                returnvalue = false;
                            }
                            else
                            {
                                // With no error, each returned root folder is walked with
                                // rootfolder=true, starting at the local folder path that was
                                // uploaded.
                                foreach (var rootfolder in rootfolderWithErrorInfo.RootFolders)
                                {
                                    this.ProcessRemotefolders(rootfolder, rootfolderWithErrorInfo.ContainerId, (int)this.Job.ContainerType, folderpath, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.WriteLog(exception, Severity.Error);
                returnvalue = false;
                // Only these four exception types reach the caller, which can react to them; every
                // other failure is logged and turns into a false result.
                if (exception is FolderAlreadyExistsInRemoteException || exception is PermissionDeniedException || exception is PermissionNotDeterminedException || exception is SpecialCharectorException)
            {
                throw;
            }
            }
            finally
            {
                // The set is rebuilt rather than changed during enumeration. Every entry whose
                // text starts with folderpath is dropped, so the uploaded folder and all its
                // subfolders stop being marked as uploading. For example, with folderpath
                // C:\Sync\A, the entries C:\Sync\A and C:\Sync\A\B are removed and C:\Sync\C is
                // kept.
                lock (FileComparerMonitor.Instance.UploadingFolders)
                {
                    HashSet<string> folders = FileComparerMonitor.Instance.UploadingFolders;
                    var list = folders.Where(f => !f.StartsWith(folderpath));
                    var initIntSetValues = new HashSet<string>(list);
                    
               
                    FileComparerMonitor.Instance.UploadingFolders.Clear();
                    if (initIntSetValues.Count > 0)
                    {
                        FileComparerMonitor.Instance.UploadingFolders.UnionWith(initIntSetValues);
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// The new name is the last segment of Job.ActionDetails. The database record is changed
        /// only after the provider confirms the rename, and every outcome removes the lower-cased
        /// path from RenamingItems.
        /// </summary>
        public void RenameRemoteFolder()
        {
            int containerId = (int)this.Job.ContainerId;
            int folderId = (int)this.Job.ItemId;
            string folderName = Path.GetFileName(this.Job.ActionDetails);
            Folder folder = this.database.FolderRepository.GetByIdAndContainerId(folderId, containerId);
            if (folder != null)
            {
                UserSetting userSetting = this.database.UserSettingRepository.GetActiveUserSetting(); // Gets the setting information stored in the database 
                Container containerMapping = this.database.ContainerRepository.GetById(folder.ContainerId);
                // SourcePath is rebuilt from the stored relative path, which holds backslashes, so
                // it points at the folder's old local location.
                this.Job.SourcePath = Path.Combine(userSetting.LocalPath, containerMapping.ContainerName, folder.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar));
                try
                {
                    int parentFolderId = (int)folder.ParentFolderId;
                    var status = this.Provider.RenameFolder(containerId, (int)this.Job.ContainerType, folderId, parentFolderId, folderName);
                    if (status)
                    {
                        string oldFolderName = folder.FolderName;
                        string oldFolderRelativePath = folder.FolderRelativePath;
                        folder.FolderName = folderName;
                        // Strips the local root and container name from the new full path. For
                        // example, with LocalPath C:\Sync, container Team and ActionDetails
                        // C:\Sync\Team\Docs\New, the result is Docs\New.
                        folder.FolderRelativePath = this.Job.ActionDetails.Replace(Path.Combine(userSetting.LocalPath, containerMapping.ContainerName), string.Empty).Replace(Path.DirectorySeparatorChar, '\\').Trim('\\');
                        this.database.FolderRepository.Update(folder);
                        // Runs after the record is saved so that the paths of descendant folders
                        // can be brought in line with the renamed folder.
                        Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.UpdateFolderTree(containerId, folderId);
                        string[] parameters = new[] { this.Job.ActionDetails };
                    }
                    else
                    {
                        throw new InvalidOperationException("Rename operation failed");
                    }
                }
                catch (PermissionDeniedException ex)
                {
                    // A permission failure removes the local record of the folder, then the
                    // exception is passed on.
                    this.database.FolderRepository.Delete(folderId);
                    Log.WriteLog(ex, Severity.Error);
                    throw;
                }
                catch (Exception ex)
                {
                    // The provider's failure is recognised only by the text "Already exists" in
                    // the message. That case is rethrown as FolderAlreadyExistsInRemoteException
                    // without being logged.
                    if (ex.Message.Contains("Already exists"))
                    {
                        throw new FolderAlreadyExistsInRemoteException("Folder could not be renamed as a folder with same name already exists in server.");
                    }

                    Log.WriteLog(ex, Severity.Error);
                    throw;
                }
                finally
                {
                    // Runs on success and on failure so the folder is not left marked as being
                    // renamed; the set is keyed by the lower-cased path.
                    lock (FileComparerMonitor.Instance.RenamingItems)
                    {
                        FileComparerMonitor.Instance.RenamingItems.Remove(this.Job.ActionDetails.ToLower());
                    }
                }
            }
            else
            {
                throw new DoesNotExistException("Folder does not exists in local for cloud", folderId);
            }
        }

        /// <summary>
        /// The database record is deleted only after the provider reports success. A false status
        /// throws, and the record stays in place.
        /// </summary>
        public void RemoveRemoteFolder()
        {
            int containerId = (int)this.Job.ContainerId;
            int folderId = (int)this.Job.ItemId;
            Folder folder = this.database.FolderRepository.GetByIdAndContainerId(folderId, containerId);
            if (folder != null)
            {
                UserSetting userSetting = this.database.UserSettingRepository.GetActiveUserSetting(); // Gets the setting information stored in the database 
                Container containerMapping = this.database.ContainerRepository.GetById(folder.ContainerId);
                this.Job.SourcePath = Path.Combine(userSetting.LocalPath, containerMapping.ContainerName, folder.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar));
                try
                {
                    var status = this.Provider.RemoveFolder(containerId, (int)this.Job.ContainerType, folderId, true);
                    if (!status)
                    {
                        throw new InvalidOperationException("Delete operation failed");
                    }
                    this.database.FolderRepository.Delete(folderId);
                }
                catch (PermissionDeniedException)
                {
                    throw;
                }
                finally
                {
                    // Runs on every path inside the try, so the lower-cased path leaves
                    // DeletingItems even when the remote delete fails.
                    lock (FileComparerMonitor.Instance.DeletingItems)
                    {
                        FileComparerMonitor.Instance.DeletingItems.Remove(this.Job.ActionDetails.ToLower());
                    }
                }
            }
            else
            {
                throw new ObjectNotPresentException("Folder does not exists in local for cloud", folderId);
            }
        }

        /// <summary>
        /// Job.ParentId is the new parent, where 0 means the container root; Job.ActionDetails is
        /// the new local path.
        /// </summary>
        public void MoveRemoteFolder()
        {
            int containerId = (int)this.Job.ContainerId;
            int parentFolderId = (int)this.Job.ParentId;
            int folderId = (int)this.Job.ItemId;
            Folder folder = this.database.FolderRepository.GetByIdAndContainerId(folderId, containerId);
            if (folder != null)
            {
                // A parent id of 0 skips the lookup, and the folder is then treated as a top-level
                // folder of the container.
                Folder newParentFolder = parentFolderId == 0 ? null : this.database.FolderRepository.GetByIdAndContainerId(parentFolderId, containerId);
                UserSetting userSetting = this.database.UserSettingRepository.GetActiveUserSetting(); // Gets the setting information stored in the database 
                Container containerMapping = this.database.ContainerRepository.GetById(folder.ContainerId);
                this.Job.SourcePath = Path.Combine(userSetting.LocalPath, containerMapping.ContainerName, folder.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar));
                this.Job.DestinationPath = this.Job.ActionDetails;
                // Both paths are worked out before the provider call but saved only when it
                // succeeds. For example, new parent Docs\Work and name Plan give Docs\Work\Plan;
                // at the root the relative path is just Plan.
                folder.FolderRelativePath = newParentFolder != null ? newParentFolder.FolderRelativePath + "\\" + folder.FolderName : folder.FolderName;
                // The parent's id path is trimmed of trailing backslashes before the separator is
                // added. For example, 3\7\ and id 12 give 3\7\12, and at the root the id path is
                // just 12.
                folder.FolderIdRelativePath = newParentFolder != null ? newParentFolder.FolderIdRelativePath.TrimEnd('\\') + "\\" + folder.FolderId : folder.FolderId.ToString();
                folder.ParentFolderId = newParentFolder != null ? newParentFolder.FolderId : 0;
                try
                {
                    // The container type comes from the stored container record here, not from
                    // Job.ContainerType as in the other operations.
                    var status = this.Provider.MoveFolder(containerId, (int)containerMapping.ContainerType, parentFolderId, folderId);

                    if (status)
                    {
                        this.database.FolderRepository.Update(folder);
                        Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.UpdateFolderTree(containerId, folderId);
                        // After a successful move, the new path leaves UploadingFolders and the
                        // old path leaves DeletingItems. That keeps the monitor from treating the
                        // move as a separate create and delete.
                        FileComparerMonitor.Instance.MovingItems.Remove(Job.ActionDetails.ToLower());
                        lock (FileComparerMonitor.Instance.UploadingFolders)
                        {
                            FileComparerMonitor.Instance.UploadingFolders.Remove(Job.DestinationPath);
                        }

                        lock (FileComparerMonitor.Instance.DeletingItems)
                        {
                            FileComparerMonitor.Instance.DeletingItems.Remove(Job.SourcePath);
                        }

                        string[] parameters = new[] { Job.ActionDetails };
                    }
                    else
                    {
                        throw new InvalidOperationException("Move operation failed");
                    }
                }
                catch (PermissionDeniedException ex)
                {
                    // As with rename, a permission failure deletes the local folder record before
                    // rethrowing.
                    this.database.FolderRepository.Delete(folderId);
                    Log.WriteLog(ex, Severity.Error);
                    throw;
                }
            }
            else
            {
                throw new DoesNotExistException("Folder does not exists in local for cloud", folderId);
            }
        }

        /// <summary>
        /// Goes depth first: each subdirectory is created remotely, and the id returned for it
        /// becomes the parent id for its own children.
        /// </summary>
        private void WalkDirectoryTree(DirectoryInfo root, string containername, int containerId, int containerType, int parentfolderid, string localpath)
        {
            if (root != null && Directory.Exists(root.FullName))
            {
                foreach (DirectoryInfo directory in root.GetDirectories())
                {
                    int folderId = this.CreateRemoteFolder(containerId, containerType, directory, parentfolderid, SelectionState.Full);
                    this.WalkDirectoryTree(directory, containername, containerId, containerType, folderId, localpath);
                }
            }
        }

        /// <summary>
        /// Matches one node of the provider's reply to its local path. For the root node,
        /// currentpath is the uploaded folder; for a child, currentpath is the parent's path joined
        /// with the child's FolderName. rootfolder is not read in this method.
        /// </summary>
        private void ProcessRemotefolders(IContainerFolder remotefolder, int containerId, int containerType, string currentpath, bool rootfolder)
        {
            DirectoryInfo foldertobecreated = new DirectoryInfo(currentpath);
            if (remotefolder.ErrorInfo != null)
            {
                // Code 18 first marks the local folder with the .permissiondenied suffix, which
                // matches an entry in ignoredExtensions, and then throws; any other code except 88
                // is only logged, and that branch is skipped.
                if (remotefolder.ErrorInfo.ErrorCode == 18) //Parent folder does not have the write access
                {
                    if (Directory.Exists(currentpath))
                    {
                        Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.IgnoreItemsForProecessing(currentpath, ".permissiondenied");
                    }
                    
                    Log.WriteLog(remotefolder.ErrorInfo.ErrorMessage, Severity.Error);
                    throw new PermissionDeniedException("Create folder", remotefolder.ParentFolderID);
                }

                if (remotefolder.ErrorInfo.ErrorCode == 88) // Permission not determined yet for current user
                {
                    Log.WriteLog(remotefolder.ErrorInfo.ErrorMessage, Severity.Error);
                    throw new PermissionNotDeterminedException("Create folder", remotefolder.ParentFolderID);
                }

                Log.WriteLog(remotefolder.ErrorInfo.ErrorMessage, Severity.Error);
                return;
            }

            // A null IsNew is treated the same as false, so the folder goes to the already-exists
            // handling below.
            if (remotefolder.IsNew.HasValue && (bool)remotefolder.IsNew)
            {
                int folderId = this.AddFolderInfoToDB(remotefolder.ContainerFolderID, containerId, containerType, foldertobecreated, remotefolder.ParentFolderID, SelectionState.Full);
                // Only the first folder stored in a walk sets Job.ItemId, so the job ends up
                // pointing at the uploaded root folder, not at its children.
                if (this.Job.ItemId == 0)
                {
                    this.Job.ItemId = folderId;
                }

                // Children are handled only under a newly created folder; an existing remote
                // folder is merged or moved aside as a whole.
                if (remotefolder.ChildFolders != null && remotefolder.ChildFolders.Any())
                {
                    foreach (IContainerFolder childfolder in remotefolder.ChildFolders)
                    {
                        this.ProcessRemotefolders(
                            childfolder,
                            containerId,
                            containerType,
                            Path.Combine(currentpath, childfolder.FolderName),
                            false);
                    }
                }
            }
            else
            {
                // When the MergeFolder setting is missing or false, the local folder is moved
                // aside as a conflict with the remote folder of the same name.
                if (!Convert.ToBoolean(ConfigurationManager.AppSettings["MergeFolder"] ?? "false"))
                {
                    LocalFolderHelper localFolderHelper = new LocalFolderHelper(Job);
                    localFolderHelper.MoveConflictFolder(Job, ConflictType.RemoteFolderAlreadyExisted);
                    lock (FileComparerMonitor.Instance.UploadingFolders)
                    {
                        FileComparerMonitor.Instance.UploadingFolders.Remove(Job.ActionDetails);
                    }
                }
                else
                {
                    // Merging needs the local folder to still exist; otherwise an
                    // InvalidOperationException reports the name clash.
                    if (foldertobecreated != null && Directory.Exists(foldertobecreated.FullName))
                    {
                        // Builds the relative path the folder would have under its remote parent.
                        // When the parent id is 0, the parent part is empty and the path is just
                        // the folder name.
                        string parentdirectory = remotefolder.ParentFolderID == 0 ? string.Empty : this.database.FolderRepository.GetByIdAndContainerId(remotefolder.ParentFolderID, containerId).FolderRelativePath;
                        string relativefolderpath = Path.Combine(parentdirectory, foldertobecreated.Name).Replace(Path.DirectorySeparatorChar, '\\');
                        // When a record already exists at that relative path, the folder is
                        // already known locally, so nothing is downloaded.
                        if (Dalnotix.Synchronization.Framework.Common.FileDirectoryPath.GetFolderByRealtivePath(containerId, relativefolderpath) != null)
                        {
                            Log.WriteLog("a duplicate attempt made to create folder on server--" + foldertobecreated.Name, Severity.Information);
                            return;
                        }

                        Log.WriteLog("Downloading folder--" + foldertobecreated.Name, Severity.Information);
                        // ActionDetails is overwritten with the bare local name. The
                        // RenameRemoteFolder call below takes the new name from it, and
                        // Path.GetFileName of a bare name is the name itself.
                        this.Job.ActionDetails = foldertobecreated.Name;
                        var containerMapping = this.database.ContainerRepository.GetById(this.Job.ContainerId);
                        // The remote folder is found by a case-insensitive name match among the
                        // folders under Job.ParentId, and its id becomes the job's item id.
                        var folderlist = this.Provider.GetContainerFolderList((int)containerMapping.ContainerId, (int)containerMapping.ContainerType, (int)Job.ParentId, null, null);
                        IContainerFolder remoteFolder = folderlist.Folders.Where(x => x.FolderName.ToLower().Equals(foldertobecreated.Name.ToLower()) && x.ParentFolderID == (int)Job.ParentId).FirstOrDefault();
                        this.Job.ItemId = remoteFolder.ContainerFolderID;
                        // The record is created before CreateLocalFolder runs, so the local folder
                        // helper can look the folder up by Job.ItemId.
                        this.CreateMergeFolderInDB(remotefolder.ContainerFolderID, containerId, containerType, foldertobecreated, remotefolder.ParentFolderID, SelectionState.Full);
                        LocalFolderHelper localFolderHelper = new LocalFolderHelper(Job);
                        localFolderHelper.CreateLocalFolder(Job.ItemId, Job.ContainerId);
                        // The names can differ only in case. For example, remote Reports and local
                        // reports cause the remote folder to be renamed to the local spelling.
                        if (!remoteFolder.FolderName.Equals(foldertobecreated.Name))
                        {
                            this.RenameRemoteFolder();
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("Folder could not be created as a folder with same name already exists in server.");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a record only when the id is positive, the local directory exists and no record
        /// with that id is stored yet. In every other case it does nothing.
        /// </summary>
        private void CreateMergeFolderInDB(int folderid, int containerId, int containerType, DirectoryInfo directory, int parentfolderid, SelectionState state)
        {
            if (folderid > 0)
            {
                Folder folder = this.database.FolderRepository.GetByIdAndContainerId(folderid, containerId);
                if (Directory.Exists(directory.FullName))
                {
                    if (folder == null)
                    {
                        // Both paths extend the parent's stored paths. For example, parent Docs
                        // with id path 4, a folder named Q1 and id 9 give Docs\Q1 and 4\9; for a
                        // parent id of 0 they are just Q1 and 9.
                        Folder folderobj = new Folder
                        {
                            ContainerId = containerId,
                            FolderId = folderid,
                            FolderName = directory.Name,
                            FolderRelativePath = Path.Combine(
                                parentfolderid == 0 ? string.Empty : this.database.FolderRepository.GetByIdAndContainerId(parentfolderid, containerId).FolderRelativePath,
                                directory.Name).Replace(Path.DirectorySeparatorChar, '\\'),
                            FolderIdRelativePath = Path.Combine(
                                parentfolderid == 0 ? string.Empty : this.database.FolderRepository.GetByIdAndContainerId(parentfolderid, containerId).FolderIdRelativePath,
                                folderid.ToString()).Replace(Path.DirectorySeparatorChar, '\\'),
                            FolderLastSyncTime = directory.LastAccessTimeUtc,
                            SelectionState = (long)state,
                            ParentFolderId = parentfolderid
                        };

                        this.database.FolderRepository.Create(folderobj);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the single root folder in a one-element tree for the container, so the provider
        /// gets one request for the whole subtree.
        /// </summary>
        private IList<IContainerFolderTree> CreateRemoteFolderTree(DirectoryInfo root, int containerId, int parentfolderid, string localPath)
        {
            IList<ContainerFolderTree> tree = new List<ContainerFolderTree>();

            ContainerFolderTree treeofdirectory = new ContainerFolderTree();
            ContainerFolder rootfolder = this.CreateRootFolders(root, parentfolderid, localPath);
            treeofdirectory.ContainerId = containerId;
            treeofdirectory.RootFolders = new List<ContainerFolder> { rootfolder };
            tree.Add(treeofdirectory);
            var rootfoldersWithErrorInfo = this.Provider.CreateFolderTree(tree);
            return rootfoldersWithErrorInfo;
        }

        /// <summary>
        /// Builds the request tree only; nothing is sent here. The folder counter is shared with
        /// CreateChildFolders by reference, so the FolderUploadLimit setting caps the whole tree,
        /// not each level.
        /// </summary>
        private ContainerFolder CreateRootFolders(DirectoryInfo root, int parentfolderid, string localPath)
        {
            ContainerFolder rootfolder = new ContainerFolder();
            long folderscount = 0;
            // When FolderUploadLimit is missing, Convert.ToInt32(null) gives 0. Then the first
            // child pushes the counter to 1, which is over the limit, so no subfolders are added.
            long maxfolderlimit = Convert.ToInt32(ConfigurationManager.AppSettings["FolderUploadLimit"]);
            rootfolder.ParentFolderID = parentfolderid;
            rootfolder.FolderName = root.Name;
            rootfolder.ChildFolders = new List<IContainerFolder>();

            if (root != null && Directory.Exists(root.FullName))
            {
                foreach (DirectoryInfo directory in root.GetDirectories())
                {
                    // Stops visiting siblings once a deeper call has pushed the shared counter
                    // past the limit.
                    if (folderscount > maxfolderlimit)
                    {
                        break;
                    }

                    this.CreateChildFolders(directory, rootfolder, localPath, ref folderscount);
                }
            }

            return rootfolder;
        }

        /// <summary>
        /// Each visited directory raises the shared counter before the limit check. With a limit of
        /// 2, the first two directories are added, and the third raises the counter to 3 and
        /// returns without being added.
        /// </summary>
        private void CreateChildFolders(DirectoryInfo currentfolder, ContainerFolder rootfolder, string localPath, ref long folderscount)
        {
            folderscount++;
            long maxfolderlimit = Convert.ToInt32(ConfigurationManager.AppSettings["FolderUploadLimit"]);
            if (folderscount > maxfolderlimit)
            {
                return;
            }

            // Checks the part of the path below localPath, so the full name must start under
            // localPath. Any folder whose path there contains .unsynced is skipped together with
            // its subtree, though it still counts toward the limit.
            if (!currentfolder.FullName.Remove(0, localPath.Length).Contains(".unsynced"))
            {
                ContainerFolder childrendfolder = new ContainerFolder();
                childrendfolder.FolderName = currentfolder.Name;
                // Concat builds a new sequence each time rather than changing the existing child
                // list, and the result is assigned back to ChildFolders.
                rootfolder.ChildFolders = rootfolder.ChildFolders.Concat(new[] { childrendfolder });

                // ChildFolders is set only on folders that have subdirectories, so leaf folders
                // keep whatever value the ContainerFolder constructor gives.
                if (Directory.GetDirectories(currentfolder.FullName, "*.*", System.IO.SearchOption.TopDirectoryOnly).Count() > 0)
                {
                    childrendfolder.ChildFolders = new List<ContainerFolder>();

                    foreach (var subdirectory in currentfolder.GetDirectories())
                    {
                        if (folderscount > maxfolderlimit)
                        {
                            return;
                        }

                        this.CreateChildFolders(subdirectory, childrendfolder, localPath, ref folderscount);
                    }
                }
            }

            return;
        }
    }
}

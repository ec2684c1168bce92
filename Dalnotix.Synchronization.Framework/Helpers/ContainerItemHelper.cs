/*
 * Pulls a container's folder and document metadata from the remote provider page by page and
 * mirrors it into the local sync folder and database. Both GetContainerItems overloads resolve the
 * active user setting and the job's container, set Job.SourcePath to the container's local root,
 * then call GetItems. GetItems pages the provider, creates or moves local folders through
 * MergeFolder, and gathers documents. The gathered documents are kept only if their paths fall
 * inside the container root, any existing local file with the same name is renamed aside to a
 * "Copy of" name, and the rest are passed to CreateDownloadJobs. A failed fetch deletes the
 * container's local folders and records via CleanUpContainer before the exception is rethrown,
 * while GetContainerFolderItemLists pages the same data but only collects it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL.Common;
using Container = Dalnotix.Synchronization.Common.Models.Container;
using Folder = Dalnotix.Synchronization.Common.Models.Folder;
using Dalnotix.Synchronization.Common.Extensions;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Common.Exceptions;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    public partial class ContainerItemHelper : BaseHelper
    {
        /// <summary>
        /// Result of the last GetContainerItems call; GetItems declares its own local success, so
        /// it never changes this field.
        /// </summary>
        private bool success;

        /// <summary>
        /// Used for container jobs; both GetContainerItems overloads and CleanUpContainer read Job,
        /// so they rely on this constructor.
        /// </summary>
        public ContainerItemHelper(Job job)
            : base(SyncFrameworkInitializer.Provider, job)
        {
        }
        /// <summary>
        /// Leaves Job null; GetItems then skips the job status update, and
        /// GetContainerFolderItemLists does not use Job at all.
        /// </summary>
        public ContainerItemHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        /// <summary>
        /// Fetches items for each selected folder, giving GetItems a per-folder item total for
        /// progress, then recomputes the container's overall status from containerItemCount. A
        /// false result from GetItems is only logged and does not change the returned value, which
        /// reflects only whether the setting and container were found; an exception from GetItems
        /// propagates before the status check.
        /// </summary>
        public bool GetContainerItems(IList<FolderInfo> folderList, int containerItemCount)
        {
            var settings = database.UserSettingRepository.GetActiveUserSetting();
            var container = database.ContainerRepository.GetById(Job.ContainerId);
            // Both the active setting and the container record are required; if either is missing
            // nothing is fetched and false is returned.
            success = settings != null && container != null;
            if (success)
            {
                Job.SourcePath = Alphaleonis.Win32.Filesystem.Path.Combine(settings.LocalPath, container.ContainerName);
                // The container root must exist before MergeFolder runs, because MergeFolder
                // returns without doing anything when it is missing.
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(Job.SourcePath))
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(Job.SourcePath);              
                foreach (var item in folderList)
                {
                    
                    int Count = 0;
                    // The stored int is used as a position in the enum's value array, which
                    // Enum.GetValues sorts by underlying value, rather than cast directly; an
                    // index past the end throws.
                    Common.SelectionState selectionState = (Common.SelectionState)Enum.GetValues(typeof(Common.SelectionState)).GetValue(item.SelectionState);
                    if (selectionState == Common.SelectionState.Full)
                    {
                        // A fully selected folder counts subfolders plus documents as the progress
                        // total, e.g. 3 + 10 gives 13; a partial selection counts documents only,
                        // and any other state passes 0, which turns off percentage updates in
                        // GetItems.
                        Count = item.ChildFolderCount + item.DocumentCount;
                    }
                    else if (selectionState == Common.SelectionState.Partial)
                    {
                        Count = item.DocumentCount;
                    }
                    if (!GetItems(settings, container, Count, item.FolderID, selectionState,true))
                        Log.WriteLog("GetItems failed", Severity.Error);
                }
                // Update the overall percentage and state
               new ContainerHelper().VerifyContainerOverAllStatus((int)Job.ContainerId, containerItemCount);
            }

            return success;
        }

        /// <summary>
        /// Fetches one level under parentfolderid (0 by default) for the job's container and raises
        /// ContainerChanged once GetItems returns, whether or not any items were found.
        /// </summary>
        public bool GetContainerItems(int totalItemsCount, long parentfolderid = 0, Common.SelectionState selectedstate = Common.SelectionState.Full)
        {
            var settings = database.UserSettingRepository.GetActiveUserSetting();
            var container = database.ContainerRepository.GetById(Job.ContainerId);
            success = settings != null && container != null;
            if (success)
            {
                Job.SourcePath = Alphaleonis.Win32.Filesystem.Path.Combine(settings.LocalPath, container.ContainerName);
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(Job.SourcePath))
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(Job.SourcePath);  

                success = GetItems(settings, container, totalItemsCount, parentfolderid, selectedstate);
                EventManager.ContainerChanged(this, container.ContainerId, container.ContainerName);
            }

            if (!success)
                Log.WriteLog("GetItems failed", Severity.Error);

            return success;
        }

        /// <summary>
        /// Loops while the provider's NextPage stays positive, merging folders locally and
        /// collecting documents, then renames clashing local files and queues downloads. Any error
        /// inside the loop runs CleanUpContainer when iscontainerjob is set, is logged and
        /// rethrown, so a normal return always carries true.
        /// </summary>
        public bool GetItems(UserSetting settings, Container container, int totalItemsCount, long parentfolderid, Common.SelectionState selectedstate,bool iscontainerjob=true)
        {
            var page = 1;
            // A missing pagesize setting falls back to 200; a non-numeric value throws here,
            // before the try, so no cleanup runs.
            var pagesize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["pagesize"] ?? "200");
            var success = true;
            IList<IContainerDocument> alldocuments = new List<IContainerDocument>();
            try
            {
                int totalFolders = 0;
                int totalDocuments = 0;
                // Ids of folders skipped for bad names or over-long paths; kept across pages so
                // that documents on later pages in those folders are dropped too.
                List<int> folderWithInvalidCharacter = new List<int>();
                while (page > 0)
                {
                    if (totalItemsCount > 0)
                    {
                        // Integer percentage of items seen so far, taken before each page is
                        // fetched, e.g. 150 of 600 gives 25; skipped when totalItemsCount is 0 to
                        // avoid dividing by zero.
                        database.ContainerRepository.UpdateContainerPercentage(container.ContainerId, (((totalFolders + totalDocuments) * 100 / totalItemsCount)), 1);
                    }
                    Log.WriteLog("Getting containeritems metadata for page: " + page, Severity.Debug);
                    // Defaults to NextPage 0, so when the provider denies permission this empty
                    // result is processed and the loop ends after this page.
                    IContainerItems containerItems = new Common.ContainerItems()
                    {
                        Folders = new List<IContainerFolder>(),
                        Documents = new List<IContainerDocument>(),
                        NextPage = 0
                    };
                    try
                    {
                        containerItems = Provider.GetContainerItems(
                            (int)container.ContainerId, 
                            (int)container.ContainerType, 
                            (int)parentfolderid, 
                            page, 
                            pagesize,
                            1);
                       
                    }catch(PermissionDeniedException exp)
                    {
                        Log.WriteLog("GetItems failed -" + exp.Message, Severity.Debug);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("GetItems failed -" + ex.Message, Severity.Debug);
                        // Any other provider failure is replaced by a generic exception, which the
                        // outer catch turns into cleanup and a rethrow.
                        throw new Exception("Server response error. GetItems failed");
                    }

                    page = containerItems.NextPage;
                    // In a partial selection folders are neither merged nor counted, because only
                    // documents are fetched.
                    if (containerItems.Folders != null && selectedstate != Common.SelectionState.Partial)
                    {
                        foreach (var item in containerItems.Folders.ToList())
                        {
                            try
                            {
                                if (item.FolderName.HasInvalidPathCharacter())
                                {
                                    folderWithInvalidCharacter.Add(item.ContainerFolderID);
                                }
                                else
                                {
                                    MergeFolder(settings, container, item, selectedstate);
                                }
                            }
                            catch (System.IO.PathTooLongException)
                            {
                                // A path too long for the file system is handled like an invalid
                                // name: the folder and its documents are skipped.
                                folderWithInvalidCharacter.Add(item.ContainerFolderID);
                            }
                        }
                        // Counts every folder on the page, including skipped ones, so progress
                        // reflects items fetched rather than items merged.
                        totalFolders += containerItems.Folders.Count();
                    }
                    if (containerItems.Documents != null)
                    {
                        if (selectedstate == Common.SelectionState.Partial)
                        {
                            // In a partial selection only documents directly inside parentfolderid
                            // are kept; documents of subfolders on the page are ignored.
                            var tempdocuments = containerItems.Documents.Where(p => p.ContainerFolderID == (int)parentfolderid).ToList();
                            foreach (var documen in tempdocuments)
                            {
                                if (!folderWithInvalidCharacter.Contains(documen.ContainerFolderID))
                                {
                                    alldocuments.Add(documen);
                                }
                            }
                            totalDocuments += containerItems.Documents.Count(p => p.ContainerFolderID == (int)parentfolderid);
                        }
                        else
                        {
                            foreach (var documen in containerItems.Documents.ToList())
                            {
                                if (!folderWithInvalidCharacter.Contains(documen.ContainerFolderID))
                                {
                                    alldocuments.Add(documen);
                                }
                            }
                            totalDocuments += containerItems.Documents.Count();
                        }
                    }
                    // Argument 0 is the next page number; 1 and 2 are the running totals.
                    Log.WriteLog(String.Format("Got {1} folders {2} files. Next={0}", page, totalFolders, totalDocuments), Severity.Debug);
                }
                folderWithInvalidCharacter.Clear();
                if (Job != null)
                {
                    // The job is marked completed for any change type other than 3; documents are
                    // queued only after this step.
                    if (Job.ChangeType != 3)
                    {
                        database.JobRepository.UpdateJobStatus(Job.JobId, JobStatus.Completed);
                    }
                }
            }
            catch (Exception e)
            {
                success = false;

                // Only container jobs wipe the container's local folders and database records on
                // failure.
                if (iscontainerjob) CleanUpContainer(container.ContainerId);

                Log.WriteLog(e, Severity.Error);
                throw;
            }
            if (alldocuments.Any())
            {
                var setting = database.UserSettingRepository.GetActiveUserSetting();
                var containerRoot = Alphaleonis.Win32.Filesystem.Path.Combine(setting.LocalPath, container.ContainerName);
                // Drops any document whose path would land outside the container root once " >> "
                // separators become directory separators and relative segments are resolved.
                alldocuments = alldocuments.Where(p => IsUnderFolder(containerRoot, Alphaleonis.Win32.Filesystem.Path.Combine(containerRoot, p.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()), p.DocumentName))).ToList();
                foreach (var documenttobedownloaded in alldocuments)
                {
                    // Rename the existing local file by prefixing "Copy of" to the document name
                    if (Alphaleonis.Win32.Filesystem.File.Exists(Alphaleonis.Win32.Filesystem.Path.Combine(setting.LocalPath, container.ContainerName, documenttobedownloaded.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()), documenttobedownloaded.DocumentName)))
                    {
                        // Finds a free name for moving the existing local file aside: "Copy of
                        // name" first, then "Copy (1) of name", "Copy (2) of name" and so on. It
                        // skips names already on disk or used by another queued document in the
                        // same folder. For example, if a.txt and "Copy of a.txt" both exist
                        // locally, a.txt becomes "Copy (1) of a.txt" and the download keeps the
                        // original name.
                        int count = 0;
                        string newDocName = string.Format("Copy of {0}", documenttobedownloaded.DocumentName);
                        while (alldocuments.Where(p => p.DocumentName == newDocName && p.ContainerFolderID == documenttobedownloaded.ContainerFolderID).ToList().Count > 0
                            || Alphaleonis.Win32.Filesystem.File.Exists(Alphaleonis.Win32.Filesystem.Path.Combine(setting.LocalPath, container.ContainerName, documenttobedownloaded.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()), newDocName)))
                        {
                            count++;
                            newDocName = string.Format("Copy ({0}) of {1}", count, documenttobedownloaded.DocumentName);
                        }
                        var oldfile = Alphaleonis.Win32.Filesystem.Path.Combine(setting.LocalPath, container.ContainerName, documenttobedownloaded.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()), documenttobedownloaded.DocumentName);
                        var newfile = Alphaleonis.Win32.Filesystem.Path.Combine(setting.LocalPath, container.ContainerName, documenttobedownloaded.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()), newDocName);
                        // The move is done only when the renamed path still resolves inside the
                        // container root.
                        if (IsUnderFolder(containerRoot, newfile))
                            Alphaleonis.Win32.Filesystem.File.Move(oldfile, newfile);

                    }
                }
                // The filter above can empty the list, so it is checked again before queuing.
                if (alldocuments.Any())
                    CreateDownloadJobs(alldocuments);
            }
            return success;
        }

        /// <summary>
        /// Collects every page of folders and documents under parentfolderid without touching the
        /// disk or the database. On a null page or any other error it logs and returns the
        /// ContainerItems object with the gathered lists left unassigned.
        /// </summary>
        public IContainerItems GetContainerFolderItemLists(Container container, long parentfolderid = 0)
        {
            var page = 1;
            var pagesize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["pagesize"] ?? "200");
            IList<IContainerDocument> alldocuments = new List<IContainerDocument>();
            IList<IContainerFolder> allFolders = new List<IContainerFolder>();
            Common.ContainerItems items = new Common.ContainerItems();
            try
            {
                while (page > 0)
                {
                    Log.WriteLog("Getting containeritems metadata for page: " + page, Severity.Debug);
                    var containerItems = Provider.GetContainerItems((int)container.ContainerId, (int)container.ContainerType, (int)parentfolderid, page, pagesize);
                    // -2 marks a null response and is turned into an exception just below, which
                    // the catch logs.
                    page = (containerItems != null) ? containerItems.NextPage : -2;

                    if (page == -2)
                    {
                        throw new Exception("Server response error. GetItems failed");
                    }

                    foreach (var item in containerItems.Folders)
                    {
                        allFolders.Add(item);
                    }
                    foreach (var item in containerItems.Documents)
                    {
                        alldocuments.Add(item);
                    }
                }
                items.Folders = allFolders;
                items.Documents = alldocuments;
            }
            catch (Exception e)
            {
                Log.WriteLog(e, Severity.Error);
            }
            return items;
        }

        /// <summary>
        /// Removes the container's local folders, then in the database its other jobs (keeping the
        /// current one), notifications, folders and documents. A failure deleting local folders is
        /// logged and the database deletes still run; a failure in the database deletes is logged
        /// and stops the remaining ones.
        /// </summary>
        private void CleanUpContainer(long containerid)
        {

            try
            {
                //Delete the folder structure
                try
                {
                    LocalFolderHelper localfolderhelper = new LocalFolderHelper();
                    localfolderhelper.DeleteContainersChildFolder((int)containerid);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Error);
                    //Continue deleting container if unable to delete folder
                    Log.WriteLog("Not able to delete the folder structure- but continuing deleting containers", Severity.Debug);
                }


                //Delete the list job of containers
                database.JobRepository.DeleteJobsForContainerExcept(containerid, new long[] { Job.JobId });
                database.NotificationRepository.DeleteForContainer(containerid);
                database.FolderRepository.DeleteFromContainer(containerid);
                database.DocumentRepository.DeleteFromContainer(containerid);
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Error);
                Log.WriteLog("Not able to delete the container properly", Severity.Debug);
            }
        }

        /// <summary>
        /// True when path resolves to folder itself or to anything beneath it. Both are made
        /// absolute and given one trailing separator before a case-insensitive prefix test, so
        /// C:\Sync\Box does not match C:\Sync\Boxes, and C:\Sync\Box\..\Other\a.txt resolves to
        /// C:\Sync\Other\a.txt and fails.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            var root = Alphaleonis.Win32.Filesystem.Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Alphaleonis.Win32.Filesystem.Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Brings one remote folder into line locally: creates it when unknown, moves the old
        /// directory when its stored relative path differs (ignoring case), or recreates it when
        /// the record matches but the directory is gone. Returns without change if the container
        /// root is missing or a path would leave it.
        /// </summary>
        private void MergeFolder(UserSetting localpath, Container container, IContainerFolder item, Common.SelectionState state)
        {
            var folder = database.FolderRepository.GetByIdAndContainerId(item.ContainerFolderID, item.ContainerId);
            var OldContainerPath = Alphaleonis.Win32.Filesystem.Path.Combine(localpath.LocalPath, container.ContainerName, item.PathName.Replace(" >> ", Path.DirectorySeparatorChar.ToString()));

            var parentPath = (Alphaleonis.Win32.Filesystem.Path.Combine(localpath.LocalPath, container.ContainerName));
            if (!Alphaleonis.Win32.Filesystem.Directory.Exists(parentPath))
            {
                return;
            }
            if (!IsUnderFolder(parentPath, OldContainerPath))
            {
                return;
            }

            // The id path turns '>' separators into backslashes and trims the outer ones, e.g.
            // "12>34" becomes "12\34".
            var newFolder = new Folder()
            {
                FolderId = item.ContainerFolderID,
                ContainerId = container.ContainerId,
                FolderName = item.FolderName,
                FolderRelativePath = item.PathName.Replace(" >> ", "\\"),
                FolderIdRelativePath = item.PathFolderID.Replace(">", "\\").Trim('\\'),
                SelectionState = (long)state,
                ParentFolderId = item.ParentFolderID
            };
            if (folder == null)
            {
                DirectoryInfo directoryInfo = Directory.CreateDirectory(OldContainerPath);
                newFolder.FolderLastSyncTime = directoryInfo.LastWriteTimeUtc;
                database.FolderRepository.Create(newFolder);
            }
            else
            {
                // When the stored path differs, the directory at the stored location is moved to
                // the new path and the record is updated.
                if (!folder.FolderRelativePath.ToLower().Equals(item.PathName.Replace(" >> ", "\\").ToLower()))
                {
                    var previousPath = Alphaleonis.Win32.Filesystem.Path.Combine(localpath.LocalPath, container.ContainerName, folder.FolderRelativePath.Replace('\\', Path.DirectorySeparatorChar));
                    if (!IsUnderFolder(parentPath, previousPath))
                    {
                        return;
                    }
                    Directory.Move(previousPath, OldContainerPath);
                    newFolder.FolderLastSyncTime = new DirectoryInfo(OldContainerPath).LastWriteTimeUtc;
                    database.FolderRepository.Update(newFolder);
                }
                else
                {
                    // Record and path match: only a missing directory is recreated, and an
                    // existing one is left untouched.
                    if (!Directory.Exists(OldContainerPath))
                    {
                        DirectoryInfo directoryInfo = Directory.CreateDirectory(OldContainerPath);
                        newFolder.FolderLastSyncTime = directoryInfo.LastWriteTimeUtc;
                        database.FolderRepository.Create(newFolder);
                    }
                }

            }
        }
    }

}

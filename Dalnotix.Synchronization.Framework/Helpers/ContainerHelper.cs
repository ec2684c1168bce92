/*
 * Keeps the active user's sync containers consistent across three places: the server listings
 * reached through Provider, the local repositories reached through database, and the folders and
 * files under the user's local sync path. Selective-sync requests enter through
 * ProcessSelectiveChanges. For each added, removed or partial container it compares paged server
 * folder lists (GetServerItems) with the stored folder rows. It creates local folders through
 * AddToFolderList into one FolderList shared by the whole call, and deletes deselected folders
 * through RemoveFoldersList. It then either queues a selective sync job or settles the container's
 * selection state with VerifyContainerOverAllStatus. Other members rename, remove or unsync
 * containers, reconcile folders after a permission change, and move local items with no database
 * match into an upload-conflict folder.
 */
namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using DAL.Common.Entities;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using DAL;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Exceptions;
    using Dalnotix.Synchronization.Common.Extensions;
    using Framework.Common;
    using Framework.Monitor;
    using Common = Dalnotix.Synchronization.Common;

    /// <summary>
    /// Responsible for all the operations on container
    /// </summary>
    public sealed partial class ContainerHelper : BaseHelper
    {
        /// <summary>
        /// Count of containers to fetch with single GetContainer call.
        /// </summary>
        private const int _countOfContainersPerPage = 1000;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerHelper" /> class.
        /// </summary>
        public ContainerHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        /// <summary>
        /// Stores the job that RenameLocalContainer and RemoveUserFromContainer read through Job;
        /// the parameterless constructor passes null, so those two methods need this overload.
        /// </summary>
        public ContainerHelper(Common.Models.Job job): base(SyncFrameworkInitializer.Provider, job)
        {
        }

        public string ContainerName
        {
            // Read from Provider on every access rather than cached, so it follows whatever the
            // provider currently reports.
            get { return Provider.ContainerName; }
        }

        public string ContainerNamePlural
        {
            get { return Provider.ContainerNamePlural; }
        }

        /// <summary>
        /// Gets the containers from the server.
        /// </summary>
        /// <param name="nextpage">The containers page number that you wish to fetch.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>
        /// List of containers of specific page number.
        /// </returns>
        public IContainerList GetContainers(int nextpage, string filter)
        {
            // Without a signed-in provider user no server call is made and the result is null
            // rather than an empty list, so callers must check for null.
            if(Provider.User != null)
            {
                IContainerList serverContainers;
                int totalCountOfFetchedItems;

                // Local containers are loaded once, before the server request, so the parallel
                // loop below matches against this snapshot instead of querying the repository for
                // each server item.
                IEnumerable<Common.Models.Container> localContainers =
                    SyncFrameworkInitializer.DbHelper.ContainerRepository.GetLocalContainersByUserId(
                        Provider.User.UserId);

                Trace.TraceInformation("Fetching {0}# of Container Records for Page#{1}...",
                    _countOfContainersPerPage, nextpage);

                // Requests a single page of at most _countOfContainersPerPage (1000) items for the
                // requested page number; paging across further pages is left to the caller, which
                // passes the next page number.
                serverContainers = Provider.GetContainerList(nextpage, _countOfContainersPerPage, filter, 0);

                // The count covers only this page, although the log line below says "so far"; a
                // null list or a null Containers collection counts as 0.
                totalCountOfFetchedItems = serverContainers != null && serverContainers.Containers != null ?
                    serverContainers.Containers.Count() : 0;

                Trace.TraceInformation("Fetched {0}/{1} # of Container Records so far, last Page#{2}.",
                    totalCountOfFetchedItems, _countOfContainersPerPage, nextpage);

                // The flags are only filled in when the page holds at least one container; a null
                // or empty page is returned as it came.
                if(serverContainers != null && serverContainers.Containers != null &&
                   serverContainers.Containers.Any())
                {
                    // Each iteration writes only to its own server item p, so no mutable state is
                    // shared between threads; each lookup is a linear scan of localContainers by
                    // ContainerId.
                    Parallel.ForEach(serverContainers.Containers, p =>
                    {
                        Common.Models.Container localContainer =
                            localContainers.FirstOrDefault(lp => lp.ContainerId == p.ContainerId);

                        // A container with no local row is reported as Initializing; otherwise the
                        // stored SyncStatus is copied onto the server item.
                        p.SyncStatus = localContainer != null ? (int)localContainer.SyncStatus : (int)ContainerSyncStatus.Initializing;
                        // IsLocal becomes tri-state through ContainerSelectionState: true for a
                        // fully selected local container, null for any other stored selection,
                        // false when there is no local row.
                        p.IsLocal = ContainerSelectionState(localContainer);
                    });
                }

                return serverContainers;
            }

            return null;
        }

        public bool AreAllContainersSynced()
        {
            // Delegates entirely to the repository; nothing about server state is checked.
            return database.ContainerRepository.AreAllContainersSynced();
        }


        public Common.Models.Container GetContainerById(long containerId)
        {
            // Reads only the local repository by id; no server lookup is made.
            return database.ContainerRepository.GetById(containerId);
        }
        /// <summary>
        /// Returns only the stored containers for the provider's user, with no server call; like
        /// the paged overload it returns null when there is no provider user.
        /// </summary>
        public List<Common.Models.Container> GetContainers()
        {
            if(Provider.User != null)
            {
                IEnumerable<Common.Models.Container> localContainers =
                    SyncFrameworkInitializer.DbHelper.ContainerRepository.GetLocalContainersByUserId(
                        Provider.User.UserId);
                return localContainers.ToList();
            }

            return null;
        }

        /// <summary>
        /// Maps a stored container to the nullable flag used for IsLocal. For example,
        /// SelectionState Full gives true, Partial gives null, and no stored row gives false. Any
        /// stored value other than Full also gives null, not only Partial.
        /// </summary>
        private bool? ContainerSelectionState(Common.Models.Container localContainer)
        {
            if(localContainer != null)
            {
                if(localContainer.SelectionState == (long)SelectionState.Full)
                {
                    return true;
                }
                else
                {
                    //a value of null indicates that the selection state is partial
                    return null;
                }

            }

            return false;

        }

        /// <summary>
        /// Processing of the FolderTree.
        /// </summary>
        /// <param name="addedcontainers">Container that needs to be added.</param>
        /// <param name="removedcontainers">Container that needs to be removed.</param>
        /// <param name="selectedfolders">Folders that are selected.</param>
        /// <param name="removefolders">Folders that needs to be removed.</param>
        /// <returns>Count of changes in the folder.</returns>
        public int ProcessSelectiveChanges(IEnumerable<SyncContainer> addedcontainers, IEnumerable<SyncContainer> removedcontainers, IEnumerable<SyncContainer> partialcontainers, IEnumerable<FolderTree> selectedfolders, IEnumerable<FolderInfo> removefolders, IList<int> userspecifiedaddedcontainers, IList<int> userspecifiedremovedcontainers)
        {
            // User and settings are read once and handed to every DiffFolders and
            // CreateSelectiveSyncJob call in this pass.
            Common.Models.User user = database.UserRepository.GetActiveUser();
            Common.Models.UserSetting usersetting = database.UserSettingRepository.GetActiveUserSetting();
            // Collects every folder that AddToFolderList created during this call. It is created
            // once and shared by all containers processed in the call, and CreateSelectiveSyncJob
            // receives it whenever it is non-empty.
            List<FolderInfo> FolderList = new List<FolderInfo>();
            // Counts removals only: each container whose RemoveSyncContainer succeeds adds 1, and
            // each DiffFolders call adds the number its removal pass reports.
            int foldercount = 0;
            // One try covers the whole pass. An exception at any point skips all remaining
            // containers, and the method still returns the count gathered before the failure.
            try
            {

                // The sync root is created first when it is missing, so the local folder creation
                // that follows has a parent directory.
                if (usersetting != null && !String.IsNullOrEmpty(usersetting.LocalPath) && !Alphaleonis.Win32.Filesystem.Directory.Exists(usersetting.LocalPath))
                {
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(usersetting.LocalPath);
                }

                // removedcontainers may be null. addedcontainers below has no null check, so a
                // null value throws inside the try and skips every partial container as well.
                if (removedcontainers != null)
                {
                    foreach (SyncContainer container in removedcontainers)
                    {
                        Common.Models.Container entity = database.ContainerRepository.GetById(container.ContainerId);
                        if (entity != null)
                        {
                            // The status is set to ReadyToSync before removal. RemoveSyncContainer
                            // then deletes the container row if its database cleanup succeeds.
                            database.ContainerRepository.ChangeContainerStatus(entity.ContainerId, (int)ContainerSyncStatus.ReadyToSync);
                            if(RemoveSyncContainer(container.ContainerId))
                            {
                                foldercount++;
                            }
                        }
                    }
                }

                foreach (SyncContainer container in addedcontainers)
                {
                    Common.Models.Container local = database.ContainerRepository.GetById(container.ContainerId);
                    // Containers already stored as Full are skipped; new containers and partially
                    // selected ones go on.
                    if (local == null || local.SelectionState != (long)SelectionState.Full)
                    {
                        // A container stored as Partial is upgraded in place: only its missing
                        // folders are fetched and created, instead of resyncing it from scratch.
                        if (local != null && local.SelectionState == (long)SelectionState.Partial)
                        {
                            IList<FolderInfo> tobedownloaded = new List<FolderInfo>();
                            // The item count is FolderCount plus DocumentCount. FolderCount is
                            // nullable, so if it is null the sum is null and the int cast throws,
                            // which ends the pass through the outer catch.
                            FoldersToBeDownloaded(tobedownloaded, true, (int)(container.FolderCount + container.DocumentCount), removefolders, null, container);

                            if (tobedownloaded != null && tobedownloaded.Any())
                            {
                                foreach (FolderInfo tobedownload in tobedownloaded)
                                {
                                    AddToFolderList(tobedownload, FolderList, container.ContainerId, SelectionState.Full);
                                }
                                // Every stored folder of the container is marked Full only when at
                                // least one missing folder was found; otherwise existing rows keep
                                // their states.
                                database.FolderRepository.UpdateSelectionStateByContainerID(container.ContainerId, (int)SelectionState.Full);
                            }

                            // When folders were created, a selective sync job is queued for them.
                            // Otherwise VerifyContainerOverAllStatus compares the stored folder
                            // count with the server's FolderCount to settle the container state.
                            if (FolderList.Any())
                            {
                                CreateSelectiveSyncJob(user, usersetting, container.ContainerId, FolderList, container.FolderCount.Value);
                            }
                            else
                            {
                                VerifyContainerOverAllStatus(container.ContainerId, container.FolderCount.Value);
                            }
                        }
                        else
                        {
                            // A container with no local row, or one whose stored state is neither
                            // Full nor Partial, is synced through SyncContainer with
                            // SelectionState.Full.
                            this.SyncContainer(container.ContainerId, container.ContainerType, container.OwnerUserId, container.ContainerName, container.ContainerNumber, (int)(container.FolderCount + container.DocumentCount), SelectionState.Full);
                        }
                    }
                }

                // Partial containers split three ways by their stored state: stored Full, stored
                // Partial, or not stored at all.
                if (partialcontainers != null)
                {
                    foreach (SyncContainer container in partialcontainers)
                    {
                        Common.Models.Container local = database.ContainerRepository.GetById(container.ContainerId);
                        if (local != null && local.SelectionState == (long)SelectionState.Full)
                        {
                            // This must run before DiffFolders because it can replace
                            // removefolders through ref. When the user removed this container, the
                            // extra removed folders it computes are then deleted by DiffFolders.
                            DetectUserSpecifiedAction(userspecifiedaddedcontainers, userspecifiedremovedcontainers, container, ref removefolders, selectedfolders, FolderList);


                            // Only the selection trees for this container are passed. The returned
                            // removal count is added, but created folders arrive through
                            // FolderList, not the count.
                            foldercount += DiffFolders(container.ContainerId, selectedfolders.Where(f => f.ContainerID == container.ContainerId).ToList<FolderTree>(), removefolders, user, usersetting, FolderList);
                            //detect the partialy selected folders
                            if (FolderList.Any())
                            {
                                CreateSelectiveSyncJob(user, usersetting, container.ContainerId, FolderList, container.FolderCount.Value);
                            }
                            else
                            {
                                if (FolderList.Count <= 0)
                                {
                                    VerifyContainerOverAllStatus(container.ContainerId, container.FolderCount.Value);
                                }
                            }
                        }
                        else if (local != null && local.SelectionState == (long)SelectionState.Partial)
                        {
                            DetectUserSpecifiedAction(userspecifiedaddedcontainers, userspecifiedremovedcontainers, container, ref removefolders, selectedfolders, FolderList);


                            foldercount += this.DiffFolders(container.ContainerId, selectedfolders.Where(f => f.ContainerID == container.ContainerId).ToList<FolderTree>(), removefolders, user, usersetting, FolderList);
                            //detect the partialy selected folders
                            if (FolderList.Any())
                            {
                                CreateSelectiveSyncJob(user, usersetting, container.ContainerId, FolderList, container.FolderCount.Value);
                            }
                            else
                            {
                                if (FolderList.Count <= 0)
                                {
                                    VerifyContainerOverAllStatus(container.ContainerId, container.FolderCount.Value);

                                    // Only in this stored-Partial branch, and only when nothing
                                    // was created, is the percentage reset to 0 and the status set
                                    // to Synced after verification.
                                    database.ContainerRepository.UpdateContainerPercentage(container.ContainerId, 0, (int)ContainerSyncStatus.Synced);
                                }
                            }

                        }
                        else
                        {
                            // The container has no local row. If the selection holds trees for it,
                            // a Partial row is created first so the folder rows that DiffFolders
                            // creates have a container.
                            if (selectedfolders != null && selectedfolders.Where(f => f.ContainerID == container.ContainerId).Count() > 0)
                            {

                                // If the container row cannot be stored, this container is skipped
                                // and the loop moves on to the next one.
                                if (!CreateContainerDB(container, user, SelectionState.Partial))
                                    continue;

                                foldercount += this.DiffFolders(container.ContainerId, selectedfolders.Where(f => f.ContainerID == container.ContainerId).ToList<FolderTree>(), removefolders, user, usersetting, FolderList);

                                // ContainerChanged is raised after the folder diff but before the
                                // sync job is queued or the status is verified.
                                EventManager.ContainerChanged(this, container.ContainerId, container.ContainerName);
                                if (FolderList.Any())
                                {
                                    CreateSelectiveSyncJob(user, usersetting, container.ContainerId, FolderList, container.FolderCount.Value);
                                }
                                else
                                {
                                    VerifyContainerOverAllStatus(container.ContainerId, container.FolderCount.Value);
                                }

                            }

                            else if (userspecifiedaddedcontainers.Contains(container.ContainerId) && CreateContainerDB(container, user, SelectionState.Partial))
                            {
                                //if selected folders count is zero meaning that all the folders are removed
                                //simply it adds the container and marks to add all the changed folders.
                                DetectUserSpecifiedAction(userspecifiedaddedcontainers, userspecifiedremovedcontainers, container, ref removefolders, selectedfolders, FolderList);

                                // Reached when the selection has no trees for this container but
                                // the user explicitly added it. The Partial row already exists
                                // from the CreateContainerDB call in the condition, and
                                // DetectUserSpecifiedAction has queued its missing root folders as
                                // Full.
                                foldercount += this.DiffFolders(container.ContainerId, selectedfolders.Where(f => f.ContainerID == container.ContainerId).ToList<FolderTree>(), removefolders, user, usersetting, FolderList);

                                EventManager.ContainerChanged(this, container.ContainerId, container.ContainerName);

                                if (FolderList.Any())
                                {
                                    CreateSelectiveSyncJob(user, usersetting, container.ContainerId, FolderList, container.FolderCount.Value);
                                }
                                else
                                {
                                    VerifyContainerOverAllStatus(container.ContainerId, container.FolderCount.Value);
                                }

                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. Work already committed for earlier
                // containers is not rolled back, and the partial removal count is still returned.
                Log.WriteLog("Processing Foldertree failed..", Severity.Information);
                Log.WriteLog(ex, Severity.Error);
            }
            return foldercount;
        }
        /// <summary>
        /// Adjusts the inputs for containers the user explicitly toggled. For a removed container
        /// it appends the folders that are no longer selected to removefolders, through ref, so the
        /// caller's later DiffFolders deletes them. For an added container it creates the missing
        /// folders as Full into FolderList. If an id is in both lists, the removed branch wins.
        /// </summary>
        private void DetectUserSpecifiedAction(IList<int> userspecifiedaddedcontainers, IList<int> userspecifiedremovedcontainers, SyncContainer container, ref IEnumerable<FolderInfo> removefolders, IEnumerable<FolderTree> selectedfolders, IList<FolderInfo> FolderList)
        {
            //check container added/removed
            if (userspecifiedremovedcontainers.Contains(container.ContainerId))
            {
                IEnumerable<FolderInfo> tobeAdded = new List<FolderInfo>();
                // DetectRemovedFolders does not return null; it returns an empty sequence when
                // nothing was deselected, so this branch always replaces or extends removefolders.
                var items = DetectRemovedFolders(container.ContainerId, selectedfolders.Where(f => f.ContainerID == container.ContainerId).ToList<FolderTree>());
                if (items != null)
                {
                    // Any() is called directly on removefolders, so a null removefolders throws
                    // here.
                    if (removefolders.Any())
                    {
                        // Concat is lazy: the new sequence still reads the earlier removefolders
                        // and items whenever it is enumerated.
                        tobeAdded = removefolders.Concat(items);
                        removefolders = tobeAdded;
                    }
                    else
                    {
                        removefolders = items;
                    }
                }
            }
            else if (userspecifiedaddedcontainers.Contains(container.ContainerId))
            {
                IList<FolderInfo> tobedownloaded = new List<FolderInfo>();
                // The same download of missing folders used when a stored Partial container is
                // re-added in full: the item count is FolderCount plus DocumentCount, and folders
                // already in removefolders are left out.
                FoldersToBeDownloaded(tobedownloaded, true, (int)(container.FolderCount + container.DocumentCount), removefolders, null, container);

                if (tobedownloaded != null && tobedownloaded.Any())
                {
                    foreach (FolderInfo tobedownload in tobedownloaded)
                    {
                        AddToFolderList(tobedownload, FolderList, container.ContainerId, SelectionState.Full);
                    }
                }
            }

        }
        /// <summary>
        /// Finds the stored folders that the new selection drops. A stored top-level folder is
        /// dropped when it is not among the selected roots. Under a root selected as Partial,
        /// FoldersToBeRemovedFullToPartial adds stored children that are no longer selected. For
        /// example, with stored roots A, B and C, and a selection of A Full plus B Partial with
        /// only B1 under it, the result is C and B's other children.
        /// </summary>
        private IEnumerable<FolderInfo> DetectRemovedFolders(int containerid, IList<FolderTree> selected)
        {
            var allrootfolderslist = new List<FolderInfo>();
            // Stored rows are turned into FolderInfo so they can be compared with the selection
            // using the same comparer; the counts are filled with 0 because only the ids matter
            // here.
            database.FolderRepository.GetTopLevelFoldersByContainerID(containerid).ToList().ForEach(t =>
            {
                //Note: For identifying the removed folders from current container, selectionstate field is used
                //which has no meaning for new selection.
                allrootfolderslist.Add(new FolderInfo((int)t.FolderId, t.FolderName, (int)t.ParentFolderId, 0, 0, (int)t.ContainerId, 0,true));
            });

            IList<FolderInfo> toberemoved = new List<FolderInfo>();
            IEnumerable<FolderInfo> newtoberemoved = new List<FolderInfo>();
            var rootfolderlist = new List<FolderInfo>();

            if (allrootfolderslist != null)
            {
                foreach (var rawfolder in selected)
                {
                    // Roots are selection entries with ParentFolderID 0; deeper entries are only
                    // reached through the recursion for Partial roots.
                    var rootfolders = rawfolder.SelectedFolder.Where(f => f.ParentFolderID == 0);
                    if (rootfolders != null)
                    {
                        foreach (var eachroot in rootfolders)
                        {
                            rootfolderlist.Add(eachroot);
                            if (eachroot.SelectionState == (long)SelectionState.Partial)
                            {
                                // Roots selected as Full need no further work, since everything
                                // under them stays selected; only Partial roots are searched for
                                // deselected descendants.
                                FoldersToBeRemovedFullToPartial(eachroot, rawfolder.SelectedFolder, toberemoved);
                            }
                        }
                    }
                }

            }


            // Except uses CompareFolderInfoById, so stored roots are matched to selected roots
            // through that comparer rather than by object reference.
            IEnumerable<FolderInfo> notheldroot = allrootfolderslist.Except(rootfolderlist, new CompareFolderInfoById());
            if (notheldroot != null)
            {
                // Dropped roots come first, followed by the deselected descendants found under
                // Partial roots.
                newtoberemoved = notheldroot.Concat(toberemoved);
            }

            return newtoberemoved;
        }

        /// <summary>
        /// Walks the stored children of a Partial folder. A child missing from the selection is
        /// added to toberemoved, and its descendants are not visited, since removing it covers
        /// them. A child selected as Partial is searched again recursively. A child selected as
        /// Full is left alone.
        /// </summary>
        private void FoldersToBeRemovedFullToPartial(FolderInfo folder, IList<FolderInfo> selectedlist, IList<FolderInfo> toberemoved)
        {
            List<FolderInfo> childfolderslist = new List<FolderInfo>();
            database.FolderRepository.GetByParentFolderId(folder.FolderID).ToList().ForEach(t =>
            {
                childfolderslist.Add(new FolderInfo((int)t.FolderId, t.FolderName, (int)t.ParentFolderId,0,0,(int)t.ContainerId,0,true));
            });
             
            if (childfolderslist != null)
            {
                foreach (FolderInfo childfolder in childfolderslist)
                {
                    if (selectedlist.Any(s => s.FolderID == childfolder.FolderID))
                    {
                        // Any() above guarantees a match, but SingleOrDefault throws if
                        // selectedlist holds the same FolderID more than once.
                        FolderInfo selection = selectedlist.Where(t => t.FolderID == childfolder.FolderID).SingleOrDefault();
                        if (selection.SelectionState == (long)SelectionState.Partial)
                        {
                            FoldersToBeRemovedFullToPartial(childfolder, selectedlist, toberemoved);
                        }
                    }
                    else
                    {
                        toberemoved.Add(childfolder);
                    }
                }
            }

        }

        /// <summary>
        /// Get the list of folders yet to be downloaded.
        /// </summary>
        /// <param name="tobedownloaded">folders to be downloaded</param>
        /// <param name="iscontainer">container then true else false</param>
        /// <param name="itemcount">The folder/container count.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="container">The container.</param>
        /// <param name="removefolders">folders to be removed</param>
        private void FoldersToBeDownloaded(IList<FolderInfo> tobedownloaded, bool iscontainer, int itemcount, IEnumerable<FolderInfo> removefolders, FolderInfo folder = null, SyncContainer container = null)
        {
            // Builds the list of server folders that have no local row, either at the container
            // root (iscontainer true, folder null) or under one folder (iscontainer false,
            // container null). If the server listing cannot be fetched completely, tobedownloaded
            // is left untouched.
            IList<IContainerFolder> serverFolderList = new List<IContainerFolder>();
            IList<Common.Models.Folder> localFolderList = new List<Common.Models.Folder>();
            bool allfoldersget = false;

            if (iscontainer)
            {
                // Parent folder id 0 asks for the container's root level.
                allfoldersget = this.GetServerItems(container.ContainerId, container.ContainerType, itemcount, 0, ref serverFolderList);
            }
            else
            {
                allfoldersget = this.GetServerItems(folder.ContainerId, folder.ContainerType, itemcount, folder.FolderID, ref serverFolderList);

            }

            // On a failed fetch nothing is added, so callers see an empty tobedownloaded and fall
            // through to their no-folders branch.
            if (allfoldersget)
            {
                if (iscontainer)
                {
                    // Loads every stored folder of the container so that both the root check and
                    // the recursion can look up folders at any depth.
                    localFolderList = database.FolderRepository.GetByContainerIds(new List<long> { (long)container.ContainerId }).ToList();

                    if (serverFolderList != null && localFolderList != null)
                    {
                        // Only root folders are compared directly. Deeper missing folders are
                        // found by GetFoldersNotExistLocal, starting from roots stored as Partial.
                        IEnumerable<IContainerFolder> rootfolders = serverFolderList.Where(f => f.ParentFolderID == 0);
                        foreach (var eachfolder in rootfolders)
                        {
                            var localfolder = localFolderList.Where(f => f.FolderId == eachfolder.ContainerFolderID).SingleOrDefault();
                            // A root that exists locally and is not about to be removed only needs
                            // work when it is Partial, since a Full root already has its whole
                            // subtree. Roots listed in removefolders are skipped entirely.
                            if (localfolder != null && !removefolders.Any(f => f.FolderID == localfolder.FolderId))
                            {
                                if (localfolder.SelectionState == (long)SelectionState.Partial)
                                {
                                    var foldertoberemoved = new FolderInfo(eachfolder.ContainerFolderID, eachfolder.FolderName, eachfolder.ParentFolderID, eachfolder.ChildFolderCount, eachfolder.DocumentCount, container.ContainerId, container.ContainerType, true);
                                    GetFoldersNotExistLocal(foldertoberemoved, localFolderList, tobedownloaded);
                                }
                            }
                            else if (localfolder == null)
                            {
                                // A root with no local row is queued unless it is in
                                // removefolders. The extra trailing argument 1 is only passed for
                                // folders that are to be created.
                                if (!removefolders.Any(f => f.FolderID == eachfolder.ContainerFolderID))
                                {
                                    tobedownloaded.Add(new FolderInfo(eachfolder.ContainerFolderID,
                                      eachfolder.FolderName, eachfolder.ParentFolderID, eachfolder.ChildFolderCount, eachfolder.DocumentCount, eachfolder.ContainerId, container.ContainerType, true,1));
                                }
                            }

                        }

                    }

                }
                else
                {
                    // In the folder case the listing fetched above is only used as a success
                    // check. GetFoldersNotExistLocal fetches the folder's children again and
                    // compares them with the folder's stored related rows.
                    localFolderList = database.FolderRepository.GetRelatedFoldersById(folder.ContainerId, folder.FolderID).ToList();
                    if (serverFolderList != null && localFolderList != null)
                    {
                        GetFoldersNotExistLocal(folder, localFolderList, tobedownloaded);

                    }

                }

                serverFolderList.Clear();
                localFolderList.Clear();
            }
        }

        /// <summary>
        /// Get the folders that are not present in local.
        /// </summary>
        /// <param name="folder">The parent folder.</param>
        /// <param name="localfolderlist">The local folder list.</param>
        /// <param name="foldersnotexist">The folders not exist.</param>
        private void GetFoldersNotExistLocal(FolderInfo folder, IList<Common.Models.Folder> localfolderlist, IList<FolderInfo> foldersnotexist)
        {
            // Recursively collects, under one folder, the server child folders that have no local
            // row. A child stored as Partial is searched again, and a child stored as any other
            // state is skipped. Each recursion level makes its own paged server request, and a
            // failed request there adds nothing for that subtree.
            IList<IContainerFolder> serverfolderlist;
            bool allfoldersget;

            serverfolderlist = new List<IContainerFolder>();
            allfoldersget = this.GetServerItems(folder.ContainerId, folder.ContainerType, folder.ChildFolderCount, folder.FolderID, ref serverfolderlist);
            if (allfoldersget)
            {
                // The fetched list is reduced to the direct children of this folder before
                // comparing, so only one level is handled per call.
                IEnumerable<IContainerFolder> childfolders = serverfolderlist.Where(f => f.ParentFolderID == folder.FolderID);
                if (childfolders != null)
                {
                    foreach (var childfolder in childfolders)
                    {
                        if (childfolder != null)
                        {
                            Common.Models.Folder localfolder = localfolderlist.Where(f => f.FolderId == childfolder.ContainerFolderID).SingleOrDefault();
                            if (localfolder != null)
                            {
                                if (localfolder.SelectionState == (long)SelectionState.Partial)
                                {
                                    FolderInfo foldertoberemoved = new FolderInfo(childfolder.ContainerFolderID, childfolder.FolderName, childfolder.ParentFolderID, childfolder.ChildFolderCount, childfolder.DocumentCount, childfolder.ContainerId, folder.ContainerType,true);
                                    GetFoldersNotExistLocal(foldertoberemoved, localfolderlist, foldersnotexist);
                                }
                            }
                            else
                            {
                                foldersnotexist.Add(new FolderInfo(childfolder.ContainerFolderID, childfolder.FolderName, childfolder.ParentFolderID, childfolder.ChildFolderCount, childfolder.DocumentCount, childfolder.ContainerId, folder.ContainerType,true,1));
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the container/ folders on the server.
        /// </summary>
        /// <param name="containerid">The containerid.</param>
        /// <param name="containertype">The containertype.</param>
        /// <param name="totalItemsCount">Total number of items.</param>
        /// <param name="parentfolderid">The parentfolderid.</param>
        /// <param name="tobedownloaded">The serverfolderlist.</param>
        /// <returns>
        /// is all items on the server are recieved.
        /// </returns>
        private bool GetServerItems(long containerid, int containertype, int totalItemsCount, long parentfolderid, ref IList<IContainerFolder> tobedownloaded)
        {
            // Fetches every page of server folders under parentfolderid, 100 per page starting at
            // page 1, and appends them to tobedownloaded through ref. Paging stops when NextPage
            // drops to 0 or below. For example, responses with NextPage 2 and then 0 mean two
            // requests whose folders are concatenated. It returns false after any exception, in
            // which case pages already appended may remain in the list.
            int currentpage = 1;
            bool allpagesretrieved = true;
            IEnumerable<IContainerFolder> folders = new List<IContainerFolder>();
            try
            {

                while (currentpage > 0)
                {
                    IContainerFolderList serveritems = Provider.GetContainerFolderList((int)containerid, containertype, (int)parentfolderid, currentpage, 100, null);

                    // A null response is turned into -2, which the next check turns into an
                    // exception; a server that reports NextPage -2 itself takes the same path.
                    currentpage = serveritems != null ? serveritems.NextPage : -2;

                    if (currentpage == -2)
                    {
                        throw new Exception("Server response error. GetServerItems failed");
                    }

                    // A page whose Folders is null adds nothing, but paging continues with its
                    // NextPage.
                    if (serveritems.Folders != null)
                    {
                        // Each page builds a new list from the previous contents plus this page,
                        // replacing the caller's list through ref.
                        if (tobedownloaded.Any())
                        {
                            folders = tobedownloaded.Concat(serveritems.Folders.ToList());
                            tobedownloaded = folders.ToList();
                        }
                        else
                        {
                            tobedownloaded = serveritems.Folders.ToList();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Error);
                allpagesretrieved = false;
            }

            return allpagesretrieved;
        }

        /// <summary>
        /// Diffs the folders.
        /// </summary>
        /// <param name="containerid">The container id.</param>
        /// <param name="selected">The selected folders.</param>
        /// <param name="removed">The removed folders.</param>
        /// <param name="user">The user.</param>
        /// <param name="setting">The setting.</param>
        /// <param name="FolderList">The folder list.</param>
        /// <returns>Count of changes in the folder</returns>
        private int DiffFolders(int containerid, IList<FolderTree> selected, IEnumerable<FolderInfo> removed, Common.Models.User user, Common.Models.UserSetting setting, IList<FolderInfo> FolderList)
        {
            // Applies a container's selection to its stored folders and then deletes removed ones.
            // For a Full selection, a missing folder is created Full, and a stored Partial folder
            // gets its missing descendants downloaded and is then marked Full. For a Partial
            // selection, a missing folder is created Partial, and a stored folder in another state
            // is downgraded. The return value counts only removals; created folders go into
            // FolderList.
            int foldercount = 0;

            foreach (FolderTree foldertree in selected)
            {
                foreach (FolderInfo folder in foldertree.SelectedFolder)
                {
                    var local = database.FolderRepository.GetByIdAndContainerId(folder.FolderID, containerid);

                    if (folder.SelectionState == (long)SelectionState.Full)
                    {

                        if (local == null || local.SelectionState != (int)SelectionState.Full)
                        {
                            if (local != null && local.SelectionState == (int)SelectionState.Partial)
                            {
                                IList<FolderInfo> tobedownloaded = new List<FolderInfo>();

                                // The item count is the folder's child folder count plus its
                                // document count, turned into an int through string formatting and
                                // parsing.
                                FoldersToBeDownloaded(tobedownloaded, false, int.Parse((folder.ChildFolderCount + folder.DocumentCount).ToString()), removed, folder);
                                if (tobedownloaded != null && tobedownloaded.Any())
                                {

                                    foreach (FolderInfo tobedownload in tobedownloaded)
                                    {
                                        AddToFolderList(tobedownload, FolderList, containerid, SelectionState.Full);
                                    }

                                }
                                // Only this folder's row is marked Full; the descendants created
                                // above were stored as Full when AddToFolderList created them.
                                database.FolderRepository.UpdateSelectionStateByFolderID(folder.ContainerId, folder.FolderID, (int)SelectionState.Full);
                            }

                            else
                            {
                                AddToFolderList(folder, FolderList, containerid, SelectionState.Full);
                            }
                        }
                    }
                    else if (folder.SelectionState == (int)SelectionState.Partial)
                    {
                        if (local == null || local.SelectionState != (int)SelectionState.Partial)
                        {
                            // Inside the outer check this means the folder is stored but not
                            // Partial, that is, stored as Full, so only its state is lowered and
                            // nothing is deleted. A missing folder goes to the else branch and is
                            // created.
                            if (local != null && local.SelectionState != (int)SelectionState.Partial)
                            {
                                database.FolderRepository.UpdateSelectionStateByFolderID(folder.ContainerId, folder.FolderID, (int)SelectionState.Partial);
                            }
                            else
                            {
                                AddToFolderList(folder, FolderList, containerid, SelectionState.Partial);
                            }
                        }
                    }
                }

            }

            // The removal pass runs once per call, after all selections, using the complete
            // removed list, which can include folders of other containers.
            if (removed.Any())
            {
                // This yields matches when any folder created in this call, including ones left in
                // FolderList by earlier containers, shares a ContainerId with any removed folder.
                // For example, FolderList holding a folder of container 7 and removed holding
                // another folder of container 7 takes the first branch.
                var tobedeleted = FolderList.Join(removed, firstItem => firstItem.ContainerId, secondItem => secondItem.ContainerId, (firstItem, secondItem) => firstItem);
                if (tobedeleted != null && tobedeleted.Any())
                {
                    foldercount = RemoveFoldersList(removed, FolderList, containerid);
                }
                else
                {
                    // When nothing new was created for that container id, the container is marked
                    // ReadyToSync before deleting, and the queue manager's state is refreshed
                    // after the delete.
                    database.ContainerRepository.ChangeContainerStatus(containerid, (int)ContainerSyncStatus.ReadyToSync);
                    foldercount = RemoveFoldersList(removed, FolderList, containerid);
                    WorkerQueueManager.Instance.QueueManager.RefreshProjectSyncState(containerid);
                }
            }

            return foldercount;
        }

        /// <summary>
        /// Removes the folders list.
        /// </summary>
        /// <param name="toberemoved">The toberemoved folder list.</param>
        /// <param name="FolderList">The folder list for addiong the removed folders.</param>
        /// <param name="containerId">The container id.</param>
        /// <returns>count of folders removed</returns>
        private int RemoveFoldersList(IEnumerable<FolderInfo> toberemoved, IList<FolderInfo> FolderList, long containerId)
        {
            // Deletes each folder in toberemoved that has a stored row for containerId, and skips
            // the rest. The return value is the sum of what DeleteLocalFolder reports.
            int foldercount = 0;
            foreach (FolderInfo remove in toberemoved)
            {
                var localfolder = database.FolderRepository.GetByIdAndContainerId(remove.FolderID, containerId);

                if (localfolder != null)
                {
                    Log.WriteLog("Removing folders---" + remove.FolderName, Severity.Information);
                    // Detection is blocked for the folder's container during the delete, and the
                    // unblock below runs even when deletion throws, because the catch sits between
                    // the two calls.
                    FileComparerMonitor.Instance.Block(remove.ContainerId);
          
                    // Related folder ids are read before DeleteLocalFolder runs, so the later job
                    // and notification cleanup uses the folder tree as it was stored before
                    // deletion.
                    var relatedfolders = database.FolderRepository.GetRelatedFoldersById(containerId, remove.FolderID).ToList();
                  
                    try
                    {
                        foldercount += new LocalFolderHelper().DeleteLocalFolder(remove.FolderID, remove.ContainerId);
                        if (relatedfolders.Any())
                        {
                            IList<int> relatedfolderids = new List<int>();
                            relatedfolders.ToList().ForEach(t =>
                            {
                                relatedfolderids.Add((int)t.FolderId);
                            });

                            // Jobs and notifications are cleaned only when related folders were
                            // found, and only after the local delete returned without throwing.
                            database.JobRepository.DeleteJobsRelatedToFolderID(relatedfolderids);
                            database.NotificationRepository.DeleteNotificationsRelatedToFolderID(relatedfolderids, containerId);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(ex, Severity.Error);
                        Log.WriteLog("Not able to delete folders---" + remove.FolderName, Severity.Information);
                    }

                    FileComparerMonitor.Instance.UnBlock(remove.ContainerId);

                }
            }

            return foldercount;
        }

        /// <summary>
        /// A folder is appended to FolderList only when CreateLocalFolder succeeds. A failure is
        /// logged without the exception details, and the folder is left out of FolderList, so no
        /// sync job covers it.
        /// </summary>
        private void AddToFolderList(FolderInfo add, IList<FolderInfo> FolderList, long containerid, SelectionState state)
        {
            try
            {
                new LocalFolderHelper().CreateLocalFolder(containerid, add.ParentFolderID, add.FolderID, add.FolderName, state);
                FolderList.Add(add);
            }
            catch(Exception)
            {
                Log.WriteLog("Unable to create local folder: "+ add.FolderName, Severity.Error);
            }

        }
        /// <summary>
        /// Reconciles a container's folders with the server after a permission change. It pages
        /// through the container's items, collecting server folders, until NextPage is 0 or below
        /// or a page includes documents. Stored folders missing on the server have their unmatched
        /// local content moved to conflicts and are then deleted. New server folders are created
        /// and their items fetched: any new folder for a Full container, and only folders whose
        /// stored parent is Full for a Partial container.
        /// </summary>
        public void UpdateLocalFoldersOnPermissionChange(long ContainerId)
        {
            int nextpage = 1;
            // The page size comes from the "pagesize" app setting and defaults to 200; a
            // non-numeric setting makes int.Parse throw before any work is done.
            int pagesize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["pagesize"] ?? "200");
            Common.Models.UserSetting setting = database.UserSettingRepository.GetActiveUserSetting();
            // The container must exist locally, because its id and type are read without a null
            // check when the first page is requested.
            Common.Models.Container container = database.ContainerRepository.GetById(ContainerId);

            ContainerItemHelper itemhelper = new ContainerItemHelper();
            List<Common.Models.Folder> localfolderlist = database.FolderRepository.GetByContainerIds(new List<long> { ContainerId }).ToList();
            IList<IContainerFolder> allserverfolders = new List<IContainerFolder>();

            // This placeholder has NextPage 0 and empty lists, so a PermissionDeniedException on
            // the first request ends the loop with no server folders.
            IContainerItems serveritems = new ContainerItems
            {
                Folders = new List<IContainerFolder>(),
                Documents = new List<IContainerDocument>(),
                NextPage = 0
            };

            while (nextpage > 0)
            {
                Log.WriteLog("Getting containeritems metadata for page: " + nextpage, Severity.Information);
                try
                {
                    serveritems = Provider.GetContainerItems((int)container.ContainerId, (int)container.ContainerType, 0, nextpage, pagesize, 1,null);
                }
                catch (PermissionDeniedException ex)
                {
                    Log.WriteLog("UpdateLocalFoldersOnPermission failed -" + ex.Message, Severity.Information);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("UpdateLocalFoldersOnPermission failed -" + ex.Message, Severity.Information);
                    // Any other failure is rethrown as a plain Exception whose message does not
                    // include the original error; that error appears only in the log line above.
                    throw new Exception("Server response error. UpdateLocalFoldersOnPermission failed");
                }
                nextpage = serveritems.NextPage;

                if(serveritems.Folders != null)
                {
                    foreach (IContainerFolder folder in serveritems.Folders.ToList())
                    {
                        allserverfolders.Add(folder);
                    }
                }

                // Paging stops as soon as a page contains any documents, even if NextPage still
                // points to a further page.
                if(serveritems.Documents != null && serveritems.Documents.Count() > 0)
                {
                    break;
                }

            }

            IEnumerable<long> needtoberemoved = null;
            IEnumerable<int> additionallist = null;

            if (localfolderlist != null)
            {
                // Ids of all stored folders for the container; a server folder whose id is not in
                // this set is treated as new.
                needtoberemoved = localfolderlist.Select(x => x.FolderId);
            }

            if (allserverfolders != null)
            {
                // Ids of all collected server folders; a stored folder whose id is not in this set
                // is treated as gone from the server.
                additionallist = allserverfolders.Select(x => x.ContainerFolderID);
            }

            if (container.SelectionState == (long)SelectionState.Full)
            {
                foreach (Common.Models.Folder localfolder in localfolderlist)
                {
                    if (!additionallist.Contains((int)localfolder.FolderId))
                    {
                        // Existence is checked in the repository at this point rather than relying
                        // on the localfolderlist snapshot taken before the loop.
                        bool folderexist = database.FolderRepository.FolderExist((int)ContainerId, (int)localfolder.FolderId);
                        if (folderexist)
                        {
                            // Local files and directories under the folder that do not match
                            // stored rows are moved to the upload-conflict folder before the local
                            // folder is deleted.
                            CompareFolderTreeWithDB(container, localfolder);
                            try
                            {
                                new LocalFolderHelper().DeleteLocalFolder(localfolder.FolderId, ContainerId,true);
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog(ex, Severity.Error);
                            }
                        }
                    }
                }
                foreach (IContainerFolder serverfolder in allserverfolders)
                {
                    if (!needtoberemoved.Contains(serverfolder.ContainerFolderID))
                    {
                        bool folderexist = database.FolderRepository.FolderExist((int)ContainerId, (int)serverfolder.ContainerFolderID);
                        if (!folderexist)
                        {
                            // The new folder is created as Full and its items are fetched right
                            // away; a failed fetch is only logged, and the loop continues with the
                            // next folder.
                            new LocalFolderHelper().CreateLocalFolder(container.ContainerId, serverfolder.ParentFolderID, serverfolder.ContainerFolderID, serverfolder.FolderName, SelectionState.Full);
                            if (!itemhelper.GetItems(setting, container, allserverfolders.Count, serverfolder.ContainerFolderID, SelectionState.Full, true))
                            {
                                Log.WriteLog("GetItems failed", Severity.Error);
                            }
                        }
                    }
                }

            }
            else if (container.SelectionState == (long)SelectionState.Partial)
            {
                // Removal works the same way for Full and Partial containers; only the adding step
                // below differs.
                foreach (Common.Models.Folder localfolder in localfolderlist)
                {
                    if (!additionallist.Contains((int)localfolder.FolderId))
                    {
                        bool folderexist = database.FolderRepository.FolderExist((int)ContainerId, (int)localfolder.FolderId);
                        if (folderexist)
                        {
                            CompareFolderTreeWithDB(container, localfolder);
                            try
                            {
                                new LocalFolderHelper().DeleteLocalFolder(localfolder.FolderId, ContainerId, true);
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog(ex, Severity.Error);
                            }
                        }
                    }
                }
                foreach (IContainerFolder serverfolder in allserverfolders)
                {
                    if (!needtoberemoved.Contains(serverfolder.ContainerFolderID))
                    {
                        // The parent is looked up in the snapshot of stored folders. A new folder
                        // whose parent is also new, and so not in the snapshot, is not added in
                        // this pass. For example, with stored A Full, a new A\B is added but a new
                        // A\B\C is not.
                        Common.Models.Folder parent = localfolderlist.Find(x => x.FolderId == serverfolder.ParentFolderID);
                        if (parent != null && parent.SelectionState == (long)SelectionState.Full)
                        {
                            bool folderexist = database.FolderRepository.FolderExist((int)ContainerId, serverfolder.ContainerFolderID);
                            if (!folderexist)
                            {
                                new LocalFolderHelper().CreateLocalFolder(container.ContainerId, serverfolder.ParentFolderID, serverfolder.ContainerFolderID, serverfolder.FolderName, SelectionState.Full);
                                if (!itemhelper.GetItems(setting, container, allserverfolders.Count, serverfolder.ContainerFolderID, SelectionState.Full, true))
                                {
                                    Log.WriteLog("GetItems failed", Severity.Error);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves local content under one folder that has no matching database entry into
        /// LocalPath\ConflictsFolder\ContainerName\UploadConflict. Subdirectories whose names match
        /// no stored related folder are moved first. Then each remaining file is moved if its path
        /// matches no stored document, or if its path matches but its hash matches no stored
        /// document's hash.
        /// </summary>
        public void CompareFolderTreeWithDB(Common.Models.Container container, Common.Models.Folder folder)
        {
            //folder in current sync root
            Common.Models.UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();
            IEnumerable<Common.Models.Folder> folders = database.FolderRepository.GetRelatedFoldersById(container.ContainerId, folder.FolderId);
            // Only the last path segment is compared. A local directory is kept when any stored
            // related folder has the same name, wherever that folder sits in the tree.
            IEnumerable<string> folderNames = folders.Select(x => Alphaleonis.Win32.Filesystem.Path.GetFileName(x.FolderName));

            var folderHelper = new FolderHelper();
            // The root is LocalPath, then the container name, then the folder's relative path with
            // backslashes converted to the platform separator.
            var root = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, container.ContainerName, folder.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            List<string> localSubFolders = new List<string>(GetDirectories(root));

            // The list grows while it is being walked, and Count is read on every pass, so nested
            // directories are appended and visited too. For example, root with X, and X with Y,
            // gives the list [X, Y].
            for (int i = 0; i < localSubFolders.Count; i++)
            {
                localSubFolders.AddRange(GetDirectories(localSubFolders[i]));
            }
            //move to UploadConflict
            foreach (string dir in localSubFolders)
            {
                string tempDir;
                tempDir = Alphaleonis.Win32.Filesystem.Path.GetFileName(dir);
                // Existence is rechecked because moving a parent earlier in the loop has already
                // carried its subdirectories with it.
                if (!folderNames.Contains(tempDir) && Alphaleonis.Win32.Filesystem.Directory.Exists(dir))
                {
                    string conflictpath = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, Management.ConflictsFolder);
                    string folderpath = string.Empty;
                    Createconflictdir(conflictpath);
                    conflictpath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictpath, container.ContainerName);
                    Createconflictdir(conflictpath);
                    conflictpath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictpath, Management.UploadConflict);
                    Createconflictdir(conflictpath);
                    folderpath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictpath, tempDir);

                    int count = 1;
                    // Name clashes in the conflict folder get a counter suffix: "Docs", then
                    // "Docs(1)", "Docs(2)" and so on, until a free name is found.
                    while (Alphaleonis.Win32.Filesystem.Directory.Exists(folderpath))
                    {
                        string tempFileName = string.Format("{0}({1})", tempDir, count++);
                        folderpath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictpath, tempFileName);
                    }

                    try
                    {
                        Alphaleonis.Win32.Filesystem.Directory.Move(dir, folderpath);
                    }
                    catch(Exception ex)
                    {
                        Log.WriteLog(ex, Severity.Error);
                    }
                }
            }

            // check if file exist if not then move it to upload conflict
            var dbfolders = database.FolderRepository.GetRelatedFoldersById(container.ContainerId, folder.FolderId);
            // Documents are gathered for this folder and all its related folders, matching the
            // AllDirectories file scan below.
            var dbfolderids = dbfolders.Select(x => x.FolderId);
            var Docs = database.DocumentRepository.GetByContainerAndFolderIds(container.ContainerId, dbfolderids.ToArray());
            IEnumerable<string> DBDocpaths = null;
            IEnumerable<string>  DBDocHash=null;
            if (Docs != null)
            {
                // Each stored document's expected full path is built the same way as root. The
                // later Contains is an ordinal string comparison, so a difference only in letter
                // case counts as a mismatch.
                DBDocpaths = Docs.Select(x => Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, container.ContainerName, x.FolderRelativePath.Replace('\\', System.IO.Path.DirectorySeparatorChar), x.DocumentName));
                // Hashes are pooled rather than paired with paths, so a file at a known path is
                // kept if its hash equals any stored document's hash in this tree.
                DBDocHash = Docs.Select(x => x.ItemHash);
            }

            var dir1 = new Alphaleonis.Win32.Filesystem.DirectoryInfo(root);
            // Files are listed once here, after the directory moves above, so files inside moved
            // directories are no longer listed.
            var item = dir1.GetFiles("*", SearchOption.AllDirectories);

            foreach (var localFile in item)
            {
                var conflictFolder = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, Management.ConflictsFolder);
                // Docs is null-checked before DBDocpaths and DBDocHash are built; while either
                // sequence is null, no file is moved.
                if (DBDocpaths != null && DBDocHash!=null)
                {
                    if (DBDocpaths.Contains(localFile.FullName) && Alphaleonis.Win32.Filesystem.File.Exists(localFile.FullName))
                    {
                        // Hashes are computed only for files at known paths; files at unknown
                        // paths are moved without hashing.
                        if (!DBDocHash.Contains(FileDirectoryPath.ComputeHash(localFile.FullName)))
                        {
                            FileMove(container, conflictFolder, localFile);
                        }
                    }
                    else
                    {
                        if (!DBDocpaths.Contains(localFile.FullName) && Alphaleonis.Win32.Filesystem.File.Exists(localFile.FullName))
                        {
                            FileMove(container, conflictFolder, localFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures the three-level conflict folder exists, then moves the file under a free name.
        /// The counter is appended after the whole file name, extension included. For example,
        /// "a.txt" becomes "a.txt(1)", then "a.txt(2)". Move failures are logged and the file stays
        /// in place.
        /// </summary>
        private void FileMove(Common.Models.Container container, string conflictFolder, Alphaleonis.Win32.Filesystem.FileInfo localFile)
        {
            string newFilePath = string.Empty;
            Createconflictdir(conflictFolder);
            conflictFolder = Alphaleonis.Win32.Filesystem.Path.Combine(conflictFolder, container.ContainerName);
            Createconflictdir(conflictFolder);
            conflictFolder = Alphaleonis.Win32.Filesystem.Path.Combine(conflictFolder, Management.UploadConflict);
            Createconflictdir(conflictFolder);

            newFilePath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictFolder, localFile.Name);
            int count = 1;
            while (Alphaleonis.Win32.Filesystem.File.Exists(newFilePath))
            {
                var tempFileName = string.Format("{0}({1})", localFile.Name, count++);
                newFilePath = Alphaleonis.Win32.Filesystem.Path.Combine(conflictFolder, tempFileName);
            }
            try
            {
                Alphaleonis.Win32.Filesystem.File.Move(localFile.FullName, newFilePath);
            }
            catch(Exception ex)
            {
                Log.WriteLog(ex, Severity.Error);
            }
        }


        private List<string> GetDirectories(string path)
        {
            // Returns only the immediate subdirectories of path; CompareFolderTreeWithDB drives
            // the deeper walk.
            return Alphaleonis.Win32.Filesystem.Directory.GetDirectories(path).ToList();
        }

        /// <summary>
        /// Stores a new container row with status ReadyToSync and the given selection state, owned
        /// by the given user. It returns false only when storing throws. A null container stores
        /// nothing and still returns true.
        /// </summary>
        private bool CreateContainerDB(SyncContainer container, Common.Models.User user, SelectionState state)
        {
            bool result = true;
            if (container != null)
            {
                try
                {

                    var containerentity = new Common.Models.Container
                    {
                        ContainerId = container.ContainerId,
                        ContainerType = container.ContainerType,
                        ContainerName = container.ContainerName,
                        ContainerNumber = container.ContainerNumber,
                        SyncStatus = (int)ContainerSyncStatus.ReadyToSync,
                        UserId = user.UserId,
                        SelectionState = (int)state
                    };

                    database.ContainerRepository.Create(containerentity);
                }
                catch (Exception ex)
                {
                    result = false;
                    Log.WriteLog(ex, Severity.Error);
                    Log.WriteLog("Not able to create container--" + container.ContainerName, Severity.Information);
                }
            }
            return result;
        }

        /// <summary>
        /// Settles a container's selection state from its stored folder count. No stored folders
        /// removes the container entirely. A count equal to the server's folder count makes it
        /// Full, and any other count makes it Partial. For example, with 10 folders on the server,
        /// 10 stored gives Full and 4 stored gives Partial. The row is updated only when the state
        /// actually changes.
        /// </summary>
        public void VerifyContainerOverAllStatus(int containerid, int containerfolderscount)
        {
            var localcontainer = database.ContainerRepository.GetById(containerid);
            if (localcontainer != null)
            {
                var localfolderscount = database.FolderRepository.GetFoldersCount(containerid);
                if (localfolderscount == 0)
                {
                    RemoveSyncContainer(containerid);
                }
                else if (localfolderscount == containerfolderscount)
                {
                    if (localcontainer.SelectionState != (int)SelectionState.Full)
                    {
                        localcontainer.SelectionState = (int)SelectionState.Full;
                        database.ContainerRepository.Update(localcontainer);
                    }

                }
                else if (localcontainer.SelectionState != (int)SelectionState.Partial)
                {
                    localcontainer.SelectionState = (int)SelectionState.Partial;
                    database.ContainerRepository.Update(localcontainer);
                }
            }
        }

        /// <summary>
        /// Gets the containers count.
        /// </summary>
        /// <returns>
        /// Total number of containers.
        /// </returns>
        public int GetContainerCount()
        {
            // Returns -1 when no network is available, so callers can tell "offline" from a real
            // count of 0.
            if (!SyncFrameworkInitializer.IsNetworkAvailable)
            {
                return -1;
            }

            return Provider.GetContainerCount();
        }

        /// <summary>
        /// Uns the sync container.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        public void UnSyncContainer(int containerId)
        {
            // With an empty or null UserLastSyncContext the container is removed entirely.
            // Otherwise only its status is set to NotSynced, and its rows and files stay.
            Common.Models.User user = this.database.UserRepository.GetActiveUser();
            if (user != null && user.UserId > 0)
            {
                if (String.IsNullOrEmpty(database.UserRepository.GetActiveUser().UserLastSyncContext))
                {
                    RemoveSyncContainer(containerId);
                }
                else
                {
                    database.ContainerRepository.ChangeContainerStatus(containerId, (int)ContainerSyncStatus.NotSynced);
                }
            }
        }

        /// <summary>
        /// Removes the sync container.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns>Remove is successful or not</returns>
        public bool RemoveSyncContainer(int containerId)
        {
            // Renames the container's local directory to "<path>.unsynced" instead of deleting it,
            // then deletes its database rows in the order jobs, notifications, folders, documents,
            // container. A failed rename is logged and does not stop the database cleanup. The
            // method returns false only when that cleanup throws, and deletions finished before
            // the failure are not undone.
            bool result = true;
            try
            {
                #region 1. Move the container file structure into a temp.

                if (true)
                {
                    try
                    {

                        // The path is looked up with folder id 0; if no such directory exists, the
                        // rename step is skipped.
                        String sourcepath = LocalFolderHelper.GetLocalFolderPath(SyncFrameworkInitializer.DbHelper, containerId, 0L);
                        var tempFolderName = sourcepath + ".unsynced";
                        if (Alphaleonis.Win32.Filesystem.Directory.Exists(sourcepath))
                        {
                            var destPath = tempFolderName;
                            int copyCount = 0;
                            // Existing destinations get a counter suffix: "X.unsynced", then
                            // "X.unsynced (1)", "X.unsynced (2)" and so on.
                            while (Alphaleonis.Win32.Filesystem.Directory.Exists(destPath))
                            {
                                copyCount++;
                                destPath = String.Format("{0} ({1})", tempFolderName, copyCount);
                            }
                            Alphaleonis.Win32.Filesystem.Directory.Move(sourcepath, destPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(
                            "RemoveSyncContainer: Deletion of directories for Sync Container ID:{0} Failed! Proceeding to clean-up database for the container; Error:{1}",
                            containerId, ex.Message);

                        Log.WriteLog(ex, Severity.Error);
                        Log.WriteLog("RemoveSyncContainer: Not able to delete the folder structure, but continuing deleting containers...", Severity.Information);
                    }
                }

                #endregion

                // result is still true at this point, so this line always reports "Successful"
                // before the database cleanup starts.
                Trace.TraceError("Removing Sync Container ID:{0} {1}", containerId, result ? "Successful" : "Failed");

                database.JobRepository.DeleteJobsFromContainer(containerId);
                database.NotificationRepository.DeleteForContainer(containerId);
                database.FolderRepository.DeleteFromContainer(containerId);
                database.DocumentRepository.DeleteFromContainer(containerId);
                database.ContainerRepository.DeleteContainer(containerId);
            }
            catch (Exception ex)
            {
                Trace.TraceError("RemoveSyncContainer: Failed to cleanup database for Container ID:{0}; Error:{1}!", containerId, ex.Message);
                Log.WriteLog(ex, Severity.Error);
                Log.WriteLog("Not able to delete the container properly", Severity.Information);
                result = false;
            }
            return result;

        }
        /// <summary>
        /// Gets the container sync status of the given container id.
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns>The Syncstatus</returns>
        public int GetContainerSyncStatus(int containerId)
        {
            // The container must exist; a missing row is dereferenced without a check.
            var container = database.ContainerRepository.GetById(containerId);
            return (int)container.SyncStatus;
        }

        /// <summary>
        /// Gets the containers count.
        /// </summary>
        /// <returns>Returns the number of containers.</returns>

        public List<KeyValuePair<ContainerSyncStatus, int>> GetContainersCount()
        {


            // Returns null when there is no active user; otherwise the counts cover only that
            // user's stored containers.
            Common.Models.User activeUser = database.UserRepository.GetActiveUser();

            if (activeUser == null)
            {
                return null;
            }

            IEnumerable<Common.Models.Container> containers =
                database.ContainerRepository.GetLocalContainersByUserId(activeUser.UserId);

            int notsynced = 0, synced = 0, syncingorwaiting = 0;

            foreach (var localContainer in containers)
            {
                // Waiting is counted as synced, and Syncing and ReadyToSync are counted together.
                // Any status without a case here, such as Initializing, is not counted at all.
                switch (localContainer.SyncStatus)
                {
                    case (long)ContainerSyncStatus.Waiting:
                        {
                            synced = synced + 1;
                            break;
                        }
                    case (long)ContainerSyncStatus.Syncing:
                        {
                            syncingorwaiting = syncingorwaiting + 1;
                            break;
                        }
                    case (long)ContainerSyncStatus.ReadyToSync:
                        {
                            syncingorwaiting = syncingorwaiting + 1;
                            break;
                        }

                    case (long)ContainerSyncStatus.Synced:
                        {
                            synced = synced + 1;
                            break;
                        }

                    case (long)ContainerSyncStatus.NotSynced:
                        {
                            notsynced = notsynced + 1;
                            break;
                        }

                }
            }

            // Always three entries in this order. The Syncing key carries the combined syncing and
            // ready-to-sync count, and Synced includes Waiting.
            List<KeyValuePair<ContainerSyncStatus, int>> resultList = new List<KeyValuePair<ContainerSyncStatus, int>>()
													{
														new KeyValuePair<Common.Models.ContainerSyncStatus, int>(ContainerSyncStatus.Syncing, syncingorwaiting),
														new KeyValuePair<Common.Models.ContainerSyncStatus, int>(ContainerSyncStatus.Synced, synced),
														new KeyValuePair<Common.Models.ContainerSyncStatus, int>(ContainerSyncStatus.NotSynced, notsynced)
													};
            return resultList;
        }

        /// <summary>
        /// Determines whether [is container exist] [the specified container id].
        /// </summary>
        /// <param name="containerId">The container id.</param>
        /// <returns></returns>
        public bool IsContainerExist(int containerId)
        {
            return (database.ContainerRepository.GetById(containerId) == null ? false : true);
        }

        /// <summary>
        /// Renames the local container.
        /// </summary>
        /// <returns>Returns true if successful otherwise returns false.</returns>
        public bool RenameLocalContainer()
        {
            // The container id and the new name both come from the job, which must have been
            // supplied through the job constructor.
            int containerId = (int)this.Job.ContainerId;
            string containerNewName = this.Job.ActionDetails;
            var container = database.ContainerRepository.GetById(containerId);

            if (container == null)
            {
                return false;
            }

            String containerOldName = container.ContainerName;

            // A new name with invalid file-name characters is not applied. Instead the container
            // is marked ReadyToSync and removed locally, and the method still returns true.
            if (containerNewName.HasInvalidFileNameCharacters())
            {
                database.ContainerRepository.ChangeContainerStatus(container.ContainerId,
                    (int)ContainerSyncStatus.ReadyToSync);

                RemoveSyncContainer(containerId);

                return true;
            }

            Common.Models.UserSetting userSettings = database.UserSettingRepository.GetActiveUserSetting();
            string currentPath = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, container.ContainerName);
            string newPath = Alphaleonis.Win32.Filesystem.Path.Combine(userSettings.LocalPath, containerNewName);

            bool result = false;
            // Only the id, new name and owner are filled in, which is what UpdateContainerName
            // receives; the same object is reused for the rollback.
            Common.Models.Container c = new Common.Models.Container()
            {
                ContainerId = (int)containerId,
                ContainerName = containerNewName,
                UserId = container.UserId
            };

            // The database name is changed first and the directory moved afterwards. If the
            // directory does not exist, the rename still succeeds with only the database updated.
            if (database.ContainerRepository.UpdateContainerName(c) > 0)
            {

                if (Alphaleonis.Win32.Filesystem.Directory.Exists(currentPath))
                {
                    Alphaleonis.Win32.Filesystem.DirectoryInfo dirInfo = new Alphaleonis.Win32.Filesystem.DirectoryInfo(currentPath);
                    try
                    {
                        if (!String.Equals(currentPath, newPath))
                        {
                            // A rename that differs only in letter case goes through a sibling
                            // directory named "Temp". For example, "Test" is moved to "Temp" and
                            // then to "test". If the first move throws an IOException, for
                            // instance because "Temp" already exists, the name is rolled back.
                            if (currentPath.ToLower() == newPath.ToLower())
                            {
                                //Handle case change renames: From: Test to test
                                //NOTE: openintg a Directory.Move from one location to another in Case insensitive file systems will cause: 'Cannot create a file when that file alread exists' IO Exception.
                                string tempPath = Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(currentPath), "Temp");
                                dirInfo.MoveTo(tempPath);
                                Alphaleonis.Win32.Filesystem.DirectoryInfo tempDirInfo = new Alphaleonis.Win32.Filesystem.DirectoryInfo(tempPath);
                                tempDirInfo.MoveTo(newPath);
                            }
                            else
                            {
                                dirInfo.MoveTo(newPath);
                            }
                        }
                    }
                    catch (IOException ex)
                    {
                        // Only IOException is caught. It reverts the stored name and returns
                        // false; any other exception propagates with the new name left in the
                        // database.
                        Trace.TraceWarning(
                            "Failed to rename Container Root:{0}! Folder move failed for:{1}! Error:{2}. Trying to rollback database changes.",
                             currentPath, newPath, ex.Message);

                        //Revert database changes for Container name.
                        c.ContainerName = containerOldName;

                        if (database.ContainerRepository.UpdateContainerName(c) <= 0)
                        {
                            Trace.TraceError("Failed to rollback database changes for 'Container Rename'!", currentPath);
                        }

                        return false;
                    }


                }
                // The old and new paths are recorded on the job only after a successful database
                // update, whether or not a directory was moved.
                this.Job.SourcePath = currentPath;
                this.Job.DestinationPath = newPath;
                result = true;
                EventManager.NotifyChangeInContainerName(this, c.ContainerId, c.ContainerName);
            }

            return result;
        }


        /// <summary>
        /// Removes the user from container.
        /// </summary>
        /// <returns>Returns true if successful otherwise false.</returns>
        public bool RemoveUserFromContainer()
        {
            // Decides whether the container is gone for the current user. Account disabled or
            // deleted, or removal of this user, count as gone directly. Removal of some other user
            // returns true with no changes. Any other change type asks the server.
            bool containerRemovedFromUsersPerspective = false;   //either my account disabled or removed from container.
            bool cleanLocalContainerUponRemoval = false;

            var container = database.ContainerRepository.GetById(Job.ContainerId);

            if (container != null)
                Job.SourcePath = container.ContainerName;

            if (!containerRemovedFromUsersPerspective)
            {
                //my account?
                if (Job.ChangeType == (long)ChangeType.MyAccountDisabled ||
                 Job.ChangeType == (long)ChangeType.MyAccountDeleted)
                {
                    containerRemovedFromUsersPerspective = true;
                }
                else if (Job.ChangeType == (long)ChangeType.UserRemoved)
                {
                    // Only when the removed user is the provider's current user is the local
                    // directory also cleared.
                    if(Provider.User.UserId == Job.UserId)
                    {
                        containerRemovedFromUsersPerspective = true;
                        cleanLocalContainerUponRemoval = true;
                    }
                    else
                    {
                        //User removed but is not this user
                        return true;
                    }
                }
            }

            if (!containerRemovedFromUsersPerspective)
            {
                //on-line doesn't exist (offline cannot be used because GetContainerDetails for removed users will return some details but with -1 ids
                IContainer onlineContainer = Provider.GetContainerDetails((int)Job.ContainerId, (int)Job.ContainerType);
                // A null reply or a non-positive container id both count as removed; otherwise the
                // container still exists online.
                containerRemovedFromUsersPerspective = (onlineContainer == null || onlineContainer.ContainerId <= 0);
            }

            if (!containerRemovedFromUsersPerspective)
            {
                // A container that still exists online stops the job with DoesNotExistException,
                // and nothing local is deleted.
                throw new DoesNotExistException("delete", (int)Job.ContainerId);
            }

            // The local directory is cleared only when the current user was removed; disabled or
            // deleted accounts keep their files.
            if (cleanLocalContainerUponRemoval && container != null)
            {
                var userSettings = new UserSettingHelper();
                var syncRoot = userSettings.GetCurrentSyncRoot();
                var containerPath = Alphaleonis.Win32.Filesystem.Path.Combine(syncRoot, container.ContainerName);
                userSettings.ClearDirectory(containerPath);
            }

            bool result = true;
            //container deleted at server side. Proceeding to clean-up local data:
            try
            {
                // Stored notifications, folders, documents and then the container are deleted;
                // unlike RemoveSyncContainer, jobs for the container are not deleted here.
                database.NotificationRepository.DeleteForContainer(Job.ContainerId);

                database.FolderRepository.DeleteFromContainer(Job.ContainerId);

                database.DocumentRepository.DeleteFromContainer(Job.ContainerId);
                database.ContainerRepository.DeleteContainer(Job.ContainerId);
                // ContainerChanged is raised with an empty name only after all deletions succeed;
                // a failure is logged and makes the method return false.
                EventManager.ContainerChanged(this, Job.ContainerId, String.Empty, -2);
            }
            catch (Exception ex)
            {
                result = false;
                Log.WriteLog(ex, Severity.Error);
                Log.WriteLog("Not able to clean the container and it's dependency", Severity.Information);
            }

            return result;

        }

        /// <summary>
        /// Determines whether [is any container syncing].
        /// </summary>
        /// <returns></returns>
        public bool IsAnyContainerSyncing()
        {
            // Delegates the question to the repository's IsAnyContainerBusy.
            return database.ContainerRepository.IsAnyContainerBusy();
        }

        public void SetContainerStatusToActive(int containerId)
        {
            // "Active" corresponds to the Synced status.
            database.ContainerRepository.ChangeContainerStatus(containerId, (int)ContainerSyncStatus.Synced);
        }

        public void SetContainerStatusToInProgress(int containerId)
        {
            // "In progress" corresponds to the ReadyToSync status, the same status
            // ProcessSelectiveChanges sets before removals.
            database.ContainerRepository.ChangeContainerStatus(containerId, (int)ContainerSyncStatus.ReadyToSync);
        }

        public bool IsContainerInitializationInProgress(int containerId)
        {
            // A container counts as initializing while a folder-creation job exists for it.
            return database.JobRepository.IsFolderCreationJobExist(containerId);
        }

        public bool IsContainerInitializationInProgress()
        {
            // True while a folder-creation job exists for any container.
            return database.JobRepository.IsFolderCreationJobExist();
        }

        public void BlockContainerFromDetection(int containerId)
        {
            // Must be paired with UnblockContainerFromDetection for the same id, as
            // RemoveFoldersList does around its deletes.
            FileComparerMonitor.Instance.Block(containerId);
        }

        public void UnblockContainerFromDetection(int containerId)
        {
            FileComparerMonitor.Instance.UnBlock(containerId);
        }
    }
}

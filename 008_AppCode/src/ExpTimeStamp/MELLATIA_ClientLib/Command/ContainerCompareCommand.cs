/*
 * Checks and then applies the pending selective-synchronization choices held in the static
 * SelectiveChangeManager. Execute first runs its checks synchronously: it shows warnings and
 * questions, and prunes duplicate names and still-initializing removals from the manager's lists.
 * Then, unless the user declined a question, it starts a task that copies those lists into
 * SyncContainer and folder records, builds folder add and remove lists, and passes them all to
 * ContainerHelper.ProcessSelectiveChanges. The pruning must finish before the copies are made, and
 * the selections are cleared only after processing.
 */
#region NAMESPACE REFERENCE

using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;
using System.Threading.Tasks;
using System;
using Dalnotix.Synchronization.Common;
using System.Windows;


#endregion NAMESPACE REFERENCE

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// An ICommand whose CanExecute always returns true and which never raises CanExecuteChanged;
    /// all of its work runs from Execute.
    /// </summary>
    public class ContainerCompareCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Does nothing unless the parameter is a ContainersViewModel. IsBusy is set here and reset
        /// in one of two places: the cancel branch, or ClearItemSelection at the end of the
        /// background task.
        /// </summary>
        public void Execute(object parameter)
        {
            var containersvm = parameter as ContainersViewModel;

            if (containersvm != null)
            {
                containersvm.IsBusy = true;

                //Project name validation on Start Selective Synchronization.
                string duplicatenames = string.Empty;
                int duplicateCount = 0;
                // Stays true unless the user declines the unsync warning or the
                // initializing-container question. The informational dialogs below are still shown
                // after a decline; only the final branch reads this flag.
                var yesNo = true;
                // Asks only when a removed container or a removed folder still exists locally. &&
                // binds tighter than ||, so each count check guards its own lookup, and the helper
                // calls are skipped when the list is empty.
                if (SelectiveChangeManager.RemovedContainers.Count > 0 && IsSyncdContainerRemoved() || SelectiveChangeManager.RemovedFolders.Count > 0 && IsSynchedFolderRemoved())
                {
                    if (!WindowManager.QuestionDialog(StringTable.UnsyncWarning))
                    {
                        yesNo = false;
                    }
                }

                // Collects the names of added and partial containers whose names contain invalid
                // file-name characters, separated by commas. Names over 10 characters are cut to
                // their first 8 plus '..', so a 15-character name becomes 10 characters; 9- and
                // 10-character names stay whole.
                var invalidContainerNames = string.Empty;

                foreach (var container in SelectiveChangeManager.AddedContainers)
                {

                    if (container.ContainerName.HasInvalidFileNameCharacters())
                    {

                        // Adds the separator only when something is already listed, so the first
                        // name has no leading comma.
                        invalidContainerNames = (string.IsNullOrEmpty(invalidContainerNames)) ? string.Empty : invalidContainerNames + ", ";

                        if (container.ContainerName.Length > 10)
                        {
                            invalidContainerNames = invalidContainerNames + container.ContainerName.Substring(0, 8) + "..";
                        }
                        else
                        {
                            invalidContainerNames += container.ContainerName;
                        }

                    }
                }


                // Same rule for partially selected containers. Both loops run before duplicate
                // pruning, so a name listed here may also be dropped as a duplicate.
                foreach (var container in SelectiveChangeManager.PartialContainers)
                {
                    if (container.ContainerName.HasInvalidFileNameCharacters())
                    {

                        invalidContainerNames = (string.IsNullOrEmpty(invalidContainerNames)) ? string.Empty : invalidContainerNames + ", ";

                        if (container.ContainerName.Length > 10)
                        {
                            invalidContainerNames = invalidContainerNames + container.ContainerName.Substring(0, 8) + "..";
                        }
                        else
                        {
                            invalidContainerNames += container.ContainerName;
                        }
                    }
                }


                if (SelectiveChangeManager.PartialContainers.Any() || SelectiveChangeManager.AddedContainers.Any())
                {
                    // PrepareDuplicateContainersList removes the clashing entries from
                    // AddedContainers and PartialContainers itself, so the later checks and the
                    // background copies see only what remains.
                    PrepareDuplicateContainersList(out duplicatenames, out duplicateCount);
                    if (!string.IsNullOrEmpty(duplicatenames))
                    {
                        // Names up to 255 characters go into the normal message. Longer ones are
                        // cut to 254 characters plus '..', exactly 256, and use the long-name
                        // message.
                        if (duplicatenames.Length < 256)
                        { WindowManager.MessageDialog(string.Format(StringTable.DuplicateContainers, duplicateCount, duplicatenames)); }
                        else
                        {
                            duplicatenames = duplicatenames.Substring(0, 254);
                            duplicatenames += "..";
                            WindowManager.MessageDialog(string.Format(StringTable.DuplicateContainersLongName, duplicateCount, duplicatenames));
                        }
                    }
                }

                if (!string.IsNullOrEmpty(invalidContainerNames))
                {
                    WindowManager.MessageDialog(string.Format(StringTable.ProjectNameWithSpChar, invalidContainerNames));
                }


                // Looks up each remaining added container in the local store. Those found with
                // status Initializing are listed one per line, and the user must confirm or the
                // whole operation is cancelled.
                if (SelectiveChangeManager.AddedContainers.Any())
                {
                    string projectnames = string.Empty;
                    foreach (var container in SelectiveChangeManager.AddedContainers)
                    {
                        // A new ContainerHelper is made for each container; an id with no local
                        // record gives null and is skipped.
                        var containerTobeSynced = new ContainerHelper().GetContainerById(container.ContainerId);
                        if (containerTobeSynced != null && containerTobeSynced.SyncStatus == (long)SyncStatusEnum.Initializing)
                        {
                            projectnames += container.ContainerName + "\n";
                        }
                    }

                    if (projectnames != string.Empty && !WindowManager.QuestionDialog(string.Format(StringTable.LatestToAllFoldersWarning, projectnames)))
                    {
                        yesNo = false;
                    }
                }

                // PrepareInitializationInProcessContainersList removes still-initializing
                // containers from RemovedContainers and returns their names. This message is only
                // informative, because those removals are never applied.
                if (SelectiveChangeManager.RemovedContainers.Any())
                {
                    string projectnames = string.Empty;
                    PrepareInitializationInProcessContainersList(out projectnames);
                    if (!string.IsNullOrEmpty(projectnames))
                    {
                        WindowManager.MessageDialog(StringTable.ChangesWontTakeEffect + Environment.NewLine + projectnames);
                    }
                }

                // The work runs on a task so Execute returns at once; IsBusy stays true until
                // ClearItemSelection runs at the end.
                if (yesNo)
                {
                    Task.Factory.StartNew(() =>
                    {
                        IList<SyncContainer> addedcontainers = new List<SyncContainer>();
                        IList<SyncContainer> removedcontainers = new List<SyncContainer>();
                        IList<SyncContainer> partialcontainers = new List<SyncContainer>();
                        IList<FolderInfo> removedfolders = new List<FolderInfo>();
                        IList<FolderTree> selectedfolders = new List<FolderTree>();

                        // Containers with invalid names are left out here, matching the earlier
                        // warning; each copy passes SyncStatusEnum.Normal as its last argument.
                        SelectiveChangeManager.AddedContainers.ToList().ForEach(t =>
                        {
                            if (!t.ContainerName.HasInvalidFileNameCharacters())
                            {
                                addedcontainers.Add(new SyncContainer(
                                                t.ContainerId,
                                                t.ContainerType,
                                                t.IsLatestDocumentHidden,
                                                t.ContainerName,
                                                t.ContainerNumber,
                                                t.FoldersCount,
                                                t.DocumentsCount,
                                                t.IsGuestProject,
                                                t.ShareAccessType,
                                                t.OwnerUserId,
                                                t.UserRoleID,
                                                t.IsPasswordProtected,
                                                t.AccessibilityType,
                                                (long)SyncStatusEnum.Normal)); //Should not Copy Invalid Project On Selective Sync.
                            }
                        });

                        // Removed containers are copied without the invalid-name filter.
                        SelectiveChangeManager.RemovedContainers.ToList().ForEach(r => removedcontainers.Add(new SyncContainer(
                                r.ContainerId,
                                r.ContainerType,
                                r.IsLatestDocumentHidden,
                                r.ContainerName,
                                r.ContainerNumber,
                                r.FoldersCount,
                                r.DocumentsCount,
                                r.IsGuestProject,
                                r.ShareAccessType,
                                r.OwnerUserId,
                                r.UserRoleID,
                                r.IsPasswordProtected,
                                (long)SyncStatusEnum.Paused,
                                (long)SyncStatusEnum.Normal)));

                        SelectiveChangeManager.PartialContainers.ToList().ForEach(t =>
                        {
                            if (!t.ContainerName.HasInvalidFileNameCharacters())
                            {
                                partialcontainers.Add(new SyncContainer(
                                                t.ContainerId,
                                                t.ContainerType,
                                                t.IsLatestDocumentHidden,
                                                t.ContainerName,
                                                t.ContainerNumber,
                                                t.FoldersCount,
                                                t.DocumentsCount,
                                                t.IsGuestProject,
                                                t.ShareAccessType,
                                                t.OwnerUserId,
                                                t.UserRoleID,
                                                t.IsPasswordProtected,
                                                t.AccessibilityType,
                                                (long)SyncStatusEnum.Normal)); //Should not Copy Invalid Project On Selective Sync.
                            }
                        });

                        // Builds the folder additions and removals for partial containers from the
                        // manager's PartialContainers, SelectedFolders and RemovedFolders.
                        PrepareAddRemoveFolders(ref selectedfolders, ref removedfolders);

                        // The EnableSync calls bracket ProcessSelectiveChanges: they are set here
                        // and reset with (false, false) after it finishes.
                        WindowManager.CloseContainers();
                        WindowManager.InvokeSync();
                        // Repeats the test made before the dialogs. RemovedContainers may have
                        // lost entries to the initializing-container pruning since then, so the
                        // result can differ. The second EnableSync argument is true only when
                        // something already synced locally is being removed.
                        if (SelectiveChangeManager.RemovedContainers.Count > 0 && IsSyncdContainerRemoved() || SelectiveChangeManager.RemovedFolders.Count > 0 && IsSynchedFolderRemoved())
                        {
                            WindowManager.EnableSync(true, true);
                        }
                        else
                        {
                            WindowManager.EnableSync(true, false);
                        }

                        long duplicateFilesCount = 0;
                        // Changes are applied only when the sync root path is available. Otherwise
                        // an error is shown and nothing is processed, yet the selections are still
                        // cleared below.
                        if (SyncFrameworkInitializer.IsRootPathAvailable)
                        {
                            duplicateFilesCount = new ContainerHelper().ProcessSelectiveChanges(addedcontainers, removedcontainers, partialcontainers, selectedfolders, removedfolders, SelectiveChangeManager.UserSpecifiedAdd, SelectiveChangeManager.UserSpecifiedRemove);

                            // Any positive count from ProcessSelectiveChanges gives one generic
                            // deletion-failure dialog that does not show the count.
                            if (duplicateFilesCount > 0)
                            {
                                WindowManager.ErrorDialog(StringTable.FileDeletionFailed);
                            }
                        }
                        else
                        {
                            WindowManager.ErrorDialog(StringTable.RootPathNotAvailableError);
                        }
                        WindowManager.EnableSync(false, false);
                        ClearItemSelection(containersvm);
                    });
                }
                else // Cancel
                {
                    // On cancel the window closes and sync is invoked, but unlike the confirm path
                    // the manager's selections are not cleared.
                    containersvm.IsBusy = false;
                    WindowManager.CloseContainers();
                    WindowManager.InvokeSync();
                }
            }
        }

        /// <summary>
        /// Ends the confirm path by clearing the busy flag and both the folder and container
        /// selections in SelectiveChangeManager.
        /// </summary>
        private void ClearItemSelection(ContainersViewModel containersvm)
        {
            containersvm.IsBusy = false;
            SelectiveChangeManager.ClearFolderSelction();
            SelectiveChangeManager.ClearContainerSelection();
        }

        /// <summary>
        /// Groups folders into one FolderTree per root, a root being a folder whose parent is null;
        /// each tree holds the root first, then every descendant depth first. FolderType is used as
        /// a position in the array from Enum.GetValues, which is sorted by value, so it maps by
        /// index, not by numeric value, and an index past the end throws.
        /// </summary>
        private IList<FolderTree> PrepareFolderTreeOrderedList(IList<FolderViewModel> folders)
        {
            IList<FolderTree> foldertreelist = new List<FolderTree>();
            var parentfolders = folders.Where(f => f.parent == null);

            if (parentfolders != null)
            {
                foreach (var pfolder in parentfolders.ToList())
                {
                    var currentitem = new FolderTree();
                    currentitem.SelectedFolder = new List<FolderInfo>();
                    currentitem.ContainerID = pfolder.ContainerId;
                    currentitem.SelectedFolder.Add(new FolderInfo(pfolder.FolderId, pfolder.FolderName, pfolder.ParentFolderId, pfolder.FoldersCount, pfolder.DocumentsCount, pfolder.ContainerId, pfolder.ContainerType, pfolder.isSyncing, pfolder.SelectionState, pfolder.PathName, pfolder.PathFolderID, (FolderTypeEnum)Enum.GetValues(typeof(FolderTypeEnum)).GetValue(pfolder.FolderType)));
                    GetChildfolderList(pfolder, folders, currentitem);
                    foldertreelist.Add(currentitem);
                }
            }

            return foldertreelist;
        }

        /// <summary>
        /// Adds every folder whose ParentFolderId equals this folder's FolderId and recurses into
        /// each before the next sibling. A tree where A holds B and D, and B holds C, appends B, C,
        /// D. All descendants of one root end up flat in the same FolderTree. Relies on the parent
        /// links forming a tree.
        /// </summary>
        private void GetChildfolderList(FolderViewModel child, IList<FolderViewModel> folders, FolderTree folderitem)
        {
            var childlist = folders.Where(f => f.ParentFolderId == child.FolderId);

            if (childlist != null)
            {
                foreach (var childitem in childlist)
                {
                    if (childitem != null)
                    {
                        folderitem.SelectedFolder.Add(new FolderInfo(childitem.FolderId, childitem.FolderName, childitem.ParentFolderId, childitem.FoldersCount, childitem.DocumentsCount, childitem.ContainerId, childitem.ContainerType, childitem.isSyncing, childitem.SelectionState, childitem.PathName, childitem.PathFolderID, (FolderTypeEnum)Enum.GetValues(typeof(FolderTypeEnum)).GetValue(childitem.FolderType)));
                        this.GetChildfolderList(childitem, folders, folderitem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any container in RemovedContainers exists locally according to
        /// ContainerHelper.IsContainerExist; returns false for an empty list.
        /// </summary>
        private bool IsSyncdContainerRemoved()
        {
            bool synched = false;
            foreach (ContainerViewModel container in SelectiveChangeManager.RemovedContainers)
            {
                if (new ContainerHelper().IsContainerExist(container.ContainerId))
                {
                    synched = true;
                    break;
                }
            }

            return synched;
        }

        /// <summary>
        /// Same check for RemovedFolders, matched by folder id and container id through
        /// LocalFolderHelper.
        /// </summary>
        private bool IsSynchedFolderRemoved()
        {
            bool synched = false;
            foreach (FolderViewModel folder in SelectiveChangeManager.RemovedFolders)
            {
                if (new LocalFolderHelper().IsLocalFolderExists(folder.FolderId, folder.ContainerId))
                {
                    synched = true;
                    break;
                }

            }
            return synched;
        }

        /// <summary>
        /// Returns the names of paused containers, added ones first and then partial ones, one per
        /// line. PreparePausedContainerList also drops those containers and their folder selections
        /// from the manager.
        /// </summary>
        private string GetPausedContainerList()
        {
            string containername = string.Empty;
            if (SelectiveChangeManager.AddedContainers.Any())
            {
                PreparePausedContainerList(ref containername, SelectiveChangeManager.AddedContainers);
            }

            if (SelectiveChangeManager.PartialContainers.Any())
            {
                PreparePausedContainerList(ref containername, SelectiveChangeManager.PartialContainers);
            }

            return containername;
        }

        /// <summary>
        /// For each container whose project the worker queue reports as paused, appends its name
        /// and clears its selected folders. A partial container with no selected folders is
        /// skipped. For containers from AddedContainers the second test always matches, so none of
        /// them is skipped.
        /// </summary>
        private void PreparePausedContainerList(ref string containername, IList<ContainerViewModel> containers)
        {
            IList<ContainerViewModel> pausedContainers = new List<ContainerViewModel>();

            foreach (var container in containers)
            {
                if (WorkerQueueManager.Instance.QueueManager.IsProjectPaused(container.ContainerId))
                {
                    if (!SelectiveChangeManager.SelectedFolders.Any(t => t.ContainerId == container.ContainerId) && !SelectiveChangeManager.AddedContainers.Any(c => c.ContainerId == container.ContainerId))
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(containername))
                    {
                        containername = container.ContainerName + Environment.NewLine;
                    }
                    else
                    {
                        containername = containername + container.ContainerName + Environment.NewLine;
                    }

                    pausedContainers.Add(container);
                    SelectiveChangeManager.RemoveSelectedFoldersByContainerID(container.ContainerId);
                }
            }

            // Removal from the selected lists is done in one call after the loop instead of while
            // the passed list is being enumerated.
            if (pausedContainers.Any())
            {
                SelectiveChangeManager.RemoveFromSelectedContainersList(pausedContainers);
            }
        }

        /// <summary>
        /// Loops over a ToList snapshot, so entries can be removed from RemovedContainers inside
        /// the loop. The result starts with a newline, so containers A and B give newline, A,
        /// newline, B, newline.
        /// </summary>
        private void PrepareInitializationInProcessContainersList(out string containername)
        {
            var removedcontainers = SelectiveChangeManager.RemovedContainers.ToList();
            containername = string.Empty;
            foreach (var container in removedcontainers)
            {
                if (new ContainerHelper().IsContainerInitializationInProgress(container.ContainerId))
                {
                    SelectiveChangeManager.RemovedContainers.Remove(container);
                    if (string.IsNullOrEmpty(containername))
                    {
                        containername = Environment.NewLine + container.ContainerName + Environment.NewLine;
                    }
                    else
                    {
                        containername = containername + container.ContainerName + Environment.NewLine;
                    }
                }
            }
        }

        /// <summary>
        /// Finds name clashes, removes every clashing entry from AddedContainers and
        /// PartialContainers, and returns the names joined by ' | ' along with a count. It runs
        /// four passes: names repeated within added, names repeated within partial, a name both
        /// added and partial, and a name matching an already-synced container with a different id.
        /// </summary>
        private void PrepareDuplicateContainersList(out string containerName, out int count)
        {
            ContainerHelper cHelper = new ContainerHelper();
            var alreadySyncedItems = cHelper.GetContainers();
            var addedContainerItems = SelectiveChangeManager.AddedContainers;
            var partialContainerItems = SelectiveChangeManager.PartialContainers;
            var duplicateAddedContainers = getDuplicateContainers(addedContainerItems);
            var duplicatePartialContainers = getDuplicateContainers(partialContainerItems);

            containerName = string.Empty;
            count = 0;
            // Every entry with a repeated name is removed, not just the extra copies, so added [A,
            // B, A] leaves [B] and lists A once.
            if (duplicateAddedContainers.Any())
            {
                foreach (var added in duplicateAddedContainers)
                {
                    var curItem = SelectiveChangeManager.AddedContainers.Where(x => x.ContainerName == added.ContainerName).ToList();
                    curItem.ForEach(x => SelectiveChangeManager.AddedContainers.Remove(x));
                    containerName = containerName + added.ContainerName + " | ";
                }
            }

            if (duplicatePartialContainers.Any())
            {
                foreach (var partial in duplicatePartialContainers.ToList())
                {
                    var curItem = SelectiveChangeManager.PartialContainers.Where(x => x.ContainerName == partial.ContainerName).ToList();
                    curItem.ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));
                    containerName = containerName + partial.ContainerName + " | ";
                }
            }

            // Iterates a copy because the added entry is removed inside the loop. The check
            // ignores case; on a match the added entry is removed, along with the partial entries
            // carrying exactly that name.
            foreach (var itemFull in SelectiveChangeManager.AddedContainers.ToList())
            {
                if (SelectiveChangeManager.PartialContainers.Any(t => (string.Compare(t.ContainerName, itemFull.ContainerName, true) == 0)))
                {
                    var curItem = SelectiveChangeManager.PartialContainers.Where(x => x.ContainerName == itemFull.ContainerName).ToList();
                    curItem.ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));
                    SelectiveChangeManager.AddedContainers.Remove(itemFull);
                    containerName = containerName + itemFull.ContainerName + " | ";
                }
            }

            // Names being removed in this same run are exempt. A name that hits both the partial
            // and the added list is appended twice and so counts twice.
            foreach (var alreadySynced in alreadySyncedItems.ToList())
            {
                if (!SelectiveChangeManager.RemovedContainers.Any(t => (t.ContainerName == alreadySynced.ContainerName)))
                {
                    if (SelectiveChangeManager.PartialContainers.Any(t => (string.Compare(t.ContainerName, alreadySynced.ContainerName, true) == 0 && t.ContainerId != alreadySynced.ContainerId)))
                    {
                        var curItem = SelectiveChangeManager.PartialContainers.Where(t => (string.Compare(t.ContainerName, alreadySynced.ContainerName, true) == 0 && t.ContainerId != alreadySynced.ContainerId)).ToList();
                        curItem.ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));
                        containerName = containerName + alreadySynced.ContainerName + " | ";
                    }

                    if (SelectiveChangeManager.AddedContainers.Any(t => (string.Compare(t.ContainerName, alreadySynced.ContainerName, true) == 0 && t.ContainerId != alreadySynced.ContainerId)))
                    {
                        var curItem = SelectiveChangeManager.AddedContainers.Where(t => (string.Compare(t.ContainerName, alreadySynced.ContainerName, true) == 0 && t.ContainerId != alreadySynced.ContainerId)).ToList();
                        curItem.ForEach(x => SelectiveChangeManager.AddedContainers.Remove(x));
                        containerName = containerName + alreadySynced.ContainerName + " | ";
                    }
                }
            }

            // Drops the last two characters of the trailing ' | ', leaving one trailing space: 'A
            // | B | ' becomes 'A | B ', which splits into 2 parts. With no clashes the string
            // stays empty and count is 1, which Execute ignores because it checks the string
            // first.
            containerName = (containerName.Length > 2) ? containerName.Remove(containerName.Length - 2, 2) : containerName;
            count = containerName.Split('|').Length;
        }

        /// <summary>
        /// Groups by exact, case-sensitive name and returns the first entry of each name seen more
        /// than once, in order of first appearance: [A, B, A, A] gives [A].
        /// </summary>
        private IList<ContainerViewModel> getDuplicateContainers(IList<ContainerViewModel> vms)
        {
            var duplicateContainers = vms.GroupBy(i => i.ContainerName).Where(g => g.Count() > 1).Select(g => g.First());
            var itemlist = new List<ContainerViewModel>();
            foreach (ContainerViewModel blogMetadata in duplicateContainers)
            {
                itemlist.Add(blogMetadata);
            }
            return itemlist;
        }


        /// <summary>
        /// Builds folder changes only when there are partial containers; with none, both lists stay
        /// empty. Each top-level folder of a partial container is added when IsSyncing is true and
        /// removed when it is false. When it is null, the folder is added and its children are
        /// walked by AddRemoveAllChild.
        /// </summary>
        private void PrepareAddRemoveFolders(ref IList<FolderTree> selectedfolders, ref IList<FolderInfo> removedfolders)
        {
            if (!ReferenceEquals(SelectiveChangeManager.PartialContainers, null))
            {
                if (SelectiveChangeManager.PartialContainers.Any())
                {
                    foreach (ContainerViewModel container in SelectiveChangeManager.PartialContainers)
                    {
                        if (!ReferenceEquals(container.Folders, null) && container.Folders.Count > 0)
                        {
                            foreach (var folder in container.Folders)
                            {
                                if (!ReferenceEquals(folder.IsSyncing, null) && folder.IsSyncing == true)
                                {
                                    AddToAddedFoldersList(folder, container.ContainerId, ref selectedfolders);
                                }
                                else if (!ReferenceEquals(folder.IsSyncing, null) && folder.IsSyncing == false)
                                {
                                    AddToRemovedFoldersList(folder, ref removedfolders);
                                }
                                else
                                {
                                    AddToAddedFoldersList(folder, container.ContainerId, ref selectedfolders);
                                    AddRemoveAllChild(folder, ref selectedfolders, ref removedfolders);
                                }
                            }
                        }
                    }

                    // Then adds the explicitly selected folders that are not already a tree's
                    // first folder, shorter PathFolderID first, each as a one-folder tree typed
                    // Normal.
                    var folders = SelectiveChangeManager.SelectedFolders.OrderBy(x => x.PathFolderID.Length);
                    foreach (FolderViewModel eachfolder in folders)
                    {
                        // Every tree built in this method holds exactly one FolderInfo, so
                        // FirstOrDefault returns the folder itself.
                        if (!selectedfolders.Any(f => f.SelectedFolder.FirstOrDefault().FolderID == eachfolder.FolderId))
                        {
                            FolderTree ele = new FolderTree();
                            ele.ContainerID = eachfolder.ContainerId;
                            ele.SelectedFolder = new List<FolderInfo>();
                            ele.SelectedFolder.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState, eachfolder.PathName, eachfolder.PathFolderID, FolderTypeEnum.Normal));
                            selectedfolders.Add(ele);
                        }
                    }
                    // Appends each folder from RemovedFolders unless its id is already in the
                    // list.
                    foreach (FolderViewModel eachfolder in SelectiveChangeManager.RemovedFolders)
                    {
                        if (!removedfolders.Any(f => f.FolderID == eachfolder.FolderId))
                        {
                            removedfolders.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState, eachfolder.PathName, eachfolder.PathFolderID, FolderTypeEnum.Normal));
                        }
                    }
                    // Drops the first tree whose folder id is 0; if there is none, Remove(null)
                    // returns false and nothing changes.
                    var fl = selectedfolders.Where(f => f.SelectedFolder.FirstOrDefault().FolderID == 0).FirstOrDefault();
                    selectedfolders.Remove(fl);
                    // Trees with SelectionState 2 are moved to the removal list.
                    // AddToAddedFoldersList sets state 1 or 0 through GetSelectionState, so only
                    // trees added from SelectedFolders can carry 2.
                    var containerstopartial = selectedfolders.Where(f => f.SelectedFolder.FirstOrDefault().SelectionState == 2);
                    // containerstopartial is a lazy query over selectedfolders, so the trees are
                    // collected first and removed afterwards, leaving the list unchanged while it
                    // is enumerated.
                    IList<FolderTree> removedcollection = new List<FolderTree>();
                    foreach (var item in containerstopartial)
                    {
                        if (!removedfolders.Any(f => f.FolderID == item.SelectedFolder.FirstOrDefault().FolderID))
                            removedfolders.Add(item.SelectedFolder.FirstOrDefault());
                        removedcollection.Add(item);
                    }
                    foreach (var item in removedcollection)
                    {
                        selectedfolders.Remove(item);
                    }
                }
            }


        }

        /// <summary>
        /// Applies the same three-way rule to each child, recursing only into children whose
        /// IsSyncing is null; children are filed under the parent's ContainerId.
        /// </summary>
        private void AddRemoveAllChild(FolderViewModel folder, ref IList<FolderTree> selectedfolders, ref IList<FolderInfo> removedfolders)
        {
            if (folder != null && folder.Folders != null)
            {
                foreach (var childFolder in folder.Folders)
                {
                    if (!ReferenceEquals(childFolder.IsSyncing, null) && childFolder.IsSyncing == true)
                    {
                        AddToAddedFoldersList(childFolder, folder.ContainerId, ref selectedfolders);
                    }
                    else if (!ReferenceEquals(childFolder.IsSyncing, null) && childFolder.IsSyncing == false)
                    {
                        AddToRemovedFoldersList(childFolder, ref removedfolders);
                    }
                    else
                    {
                        AddToAddedFoldersList(childFolder, folder.ContainerId, ref selectedfolders);
                        AddRemoveAllChild(childFolder, ref selectedfolders, ref removedfolders);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one folder in its own FolderTree. Its selection state comes from isSyncing through
        /// GetSelectionState, and FolderType is cast directly to FolderTypeEnum.
        /// </summary>
        private void AddToAddedFoldersList(FolderViewModel eachfolder, int containerId, ref IList<FolderTree> selectedfolders)
        {
            FolderTree ele = new FolderTree();
            ele.ContainerID = containerId;
            ele.SelectedFolder = new List<FolderInfo>();
            ele.SelectedFolder.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, GetSelectionState(eachfolder.isSyncing), eachfolder.PathName, eachfolder.PathFolderID, (FolderTypeEnum)eachfolder.FolderType));
            selectedfolders.Add(ele);
        }

        /// <summary>
        /// Records the folder as removed and keeps its own SelectionState.
        /// </summary>
        private void AddToRemovedFoldersList(FolderViewModel eachfolder, ref IList<FolderInfo> removedfolders)
        {
            removedfolders.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState, eachfolder.PathName, eachfolder.PathFolderID, (FolderTypeEnum)eachfolder.FolderType));
        }

        /// <summary>
        /// Returns 1 only for true; false and null both give 0.
        /// </summary>
        private int GetSelectionState(bool? SyncState)
        {
            if (SyncState.HasValue && SyncState.Value)
                return 1;
            else
                return 0;
        }

    }
}

/*
 * Applies the user's pending container and folder selection changes held in the static
 * SelectiveChangeManager lists. Execute first validates the selection on the calling thread. It
 * asks for confirmation when deselected items still exist locally, reports names with invalid
 * file-name characters, strips duplicate names from the added and partial lists, and drops
 * containers still initializing from the removal list. If the user did not decline, a background
 * task copies what is left into plain SyncContainer and folder lists, closes the containers
 * window, starts sync, passes everything to ContainerHelper.ProcessSelectiveChanges and then
 * clears the selection. The private helpers edit the shared manager lists in place, so the checks
 * must run before the task copies those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Extensions;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// Describes the ContainerCompare
    /// </summary>
    /// 
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed. Suppression is OK here.")]
    public class ContainerCompareCommand : ICommand
    {
        #region Method

        /// <summary>
        /// Defines the CanExecute
        /// </summary>
        /// <param name="parameter">Indicates the parameter</param>
        /// <returns>Indicates the status</returns>
        public bool CanExecute(object parameter)
        {
            // The command is always enabled, and CanExecuteChanged is not raised anywhere in this
            // class.
            return true;
        }

        /// <summary>
        /// Represents the event
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Defines the Execute
        /// </summary>
        /// <param name="parameter">Indicates the parameter</param>
        public void Execute(object parameter)
        {
            // Any parameter that is not a ContainersViewModel, including null, makes Execute do
            // nothing.
            ContainersViewModel containersvm = parameter as ContainersViewModel;
            if (containersvm != null)
            {
                // IsBusy is cleared either in the decline branch below or by ClearItemSelection at
                // the end of the background task.
                containersvm.IsBusy = true;
                string containername = string.Empty;
                string invalidProjectNames = string.Empty;
                int count = 0;
                bool processedContainers = true;
                // Because && binds tighter than ||, the warning appears when deselected containers
                // still exist locally or deselected folders still exist locally. The Count checks
                // skip the per-item database lookups when a list is empty.
                if (SelectiveChangeManager.RemovedContainers.Count > 0 && IsSyncdContainerRemoved() ||
                    SelectiveChangeManager.RemovedFolders.Count > 0 && IsSynchedFolderRemoved())
                {
                    // Declining only turns off the background processing. The validation steps
                    // below still run and still change the manager lists.
                    if (!WindowManager.QuestionDialog(StringTable.UnsyncWarning))
                    {
                        processedContainers = false;
                    }
                }

                // Collects a comma-separated display list of added and partial containers whose
                // names contain invalid file-name characters. These containers stay in the lists
                // and are filtered out later when the SyncContainer copies are built.
                var addedProjectNames = string.Empty;

                foreach (var item in SelectiveChangeManager.AddedContainers)
                {
                    if (!item.ContainerName.HasInvalidFileNameCharacters()) continue;

                    // The first name gets no separator and each later name is preceded by ", ",
                    // giving for example "A, B".
                    addedProjectNames = string.IsNullOrEmpty(addedProjectNames)
                        ? string.Empty
                        : addedProjectNames + ", ";

                    // Names longer than 10 characters are shortened to their first 8 characters
                    // plus "..", so "Quarterly Reports" (17 chars) shows as "Quarterl..". A name
                    // of exactly 10 characters is kept whole.
                    if (item.ContainerName.Length > 10)
                    {
                        addedProjectNames = addedProjectNames + item.ContainerName.Substring(0, 8) + "..";
                    }
                    else
                    {
                        addedProjectNames += item.ContainerName;
                    }

                }

                // Same reporting rule for partially selected containers, appended to the same
                // list.
                foreach (var item in SelectiveChangeManager.PartialContainers)
                {
                    if (!item.ContainerName.HasInvalidFileNameCharacters()) continue;

                    addedProjectNames = string.IsNullOrEmpty(addedProjectNames)
                        ? string.Empty
                        : addedProjectNames + ", ";

                    if (item.ContainerName.Length > 10)
                    {
                        addedProjectNames = addedProjectNames + item.ContainerName.Substring(0, 8) + "..";
                    }
                    else
                    {
                        addedProjectNames += item.ContainerName;
                    }

                }

                #region Duplicate Project Name check
                // The duplicate check runs only when something is being added or partially
                // selected.
                if (SelectiveChangeManager.PartialContainers.Any() || SelectiveChangeManager.AddedContainers.Any())
                {
                    // This call removes the duplicate entries from the manager lists, so they are
                    // gone before the background task copies those lists.
                    this.PrepareDuplicateContainersList(out containername, out count);

                    if (!string.IsNullOrEmpty(containername))
                    {
                        // Lists shorter than 256 characters are shown whole. Longer ones are cut
                        // to 254 characters plus "..", which makes 256, and use the long-name
                        // message format.
                        if (containername.Length < 256)
                        {
                            WindowManager.MessageDialog(string.Format(StringTable.DuplicateContainers, count, containername));
                        }
                        else
                        {
                            containername = containername.Substring(0, 254);
                            containername += "..";
                            WindowManager.MessageDialog(string.Format(StringTable.DuplicateContainersLongName, count, containername));
                        }
                    }
                } //end of If check

                // Reported after the duplicate message. These containers are not removed here;
                // they are only skipped when the task builds its lists.
                if (!string.IsNullOrEmpty(addedProjectNames))
                {
                    WindowManager.MessageDialog(string.Format(StringTable.ProjectNameWithSpChar, addedProjectNames));
                } 

                #endregion

                #region To check and remove the containers for which initialization is in progress

                if (SelectiveChangeManager.RemovedContainers.Any())
                {
                    invalidProjectNames = string.Empty;
                    // Containers still initializing are taken out of RemovedContainers here, so
                    // they will not be unsynced. Their names come back newline-terminated for the
                    // message.
                    this.PrepareInitializationInProcessContainersList(out invalidProjectNames);
                    if (!string.IsNullOrEmpty(invalidProjectNames))
                    {
                        WindowManager.MessageDialog(StringTable.ChangesWontTakeEffect + Environment.NewLine + invalidProjectNames);
                    }
                } 
                #endregion

                // The processing runs on a thread-pool task, so Execute returns to the UI right
                // away while IsBusy stays true.
                if (processedContainers)
                {
                    Task.Factory.StartNew(() =>
                        {
                            // New SyncContainer and folder objects are built here, so
                            // ProcessSelectiveChanges works on plain models rather than the view
                            // models bound to the UI.
                            IList<SyncContainer> addedcontainers = new List<SyncContainer>();
                            IList<SyncContainer> removedcontainers = new List<SyncContainer>();
                            IList<SyncContainer> partialcontainers = new List<SyncContainer>();
                            IList<FolderInfo> removedfolderinfolist = new List<FolderInfo>();
                            IList<FolderTree> folders = new List<FolderTree>();
                            // ToList takes a snapshot of the manager list before iterating. Names
                            // with invalid file-name characters are skipped here, which matches
                            // what the earlier message reported.
                            SelectiveChangeManager.AddedContainers.ToList().ForEach(t =>
                            {
                                if (!t.ContainerName.HasInvalidFileNameCharacters())
                                {
                                    addedcontainers.Add(new SyncContainer(t.ContainerId, t.ContainerType, t.OwnerUserId, t.ContainerName, t.ContainerNumber, t.FoldersCount, t.DocumentsCount));
                                }
                            });
                            // Removed containers are copied with no name filter.
                            SelectiveChangeManager.RemovedContainers.ToList().ForEach(r => removedcontainers.Add(new SyncContainer(r.ContainerId, r.ContainerType, r.OwnerUserId, r.ContainerName, r.ContainerNumber, r.FoldersCount, r.DocumentsCount)));
                            SelectiveChangeManager.PartialContainers.ToList().ForEach(t =>
                            {
                                if (!t.ContainerName.HasInvalidFileNameCharacters())
                                {
                                    partialcontainers.Add(new SyncContainer(t.ContainerId, t.ContainerType, t.OwnerUserId, t.ContainerName, t.ContainerNumber, t.FoldersCount, t.DocumentsCount));
                                }
                            });
                            // Fills the folders-to-add trees and the folders-to-remove list from
                            // the partial containers and the manager's folder selections.
                            this.PrepareAddRemoveFolders(ref folders, ref removedfolderinfolist);

                            // The window is closed and sync invoked before the selective changes
                            // are processed.
                            WindowManager.CloseContainers();
                            WindowManager.InvokeSync();
                            // This is the same test used for the confirmation prompt. The second
                            // EnableSync argument is true only when a deselected container or
                            // folder still exists locally.
                            if ((SelectiveChangeManager.RemovedContainers.Count > 0 && IsSyncdContainerRemoved()) ||
                                (SelectiveChangeManager.RemovedFolders.Count > 0 && IsSynchedFolderRemoved()))
                            {
                                WindowManager.EnableSync(true, true);
                            }
                            else
                            {
                                WindowManager.EnableSync(true, false);
                            }

                            // Without an available root path nothing is processed and only an
                            // error is shown.
                            if (SyncFrameworkInitializer.IsRootPathAvailable)
                            {
                                ContainerHelper helper = new ContainerHelper();
                                // A result greater than zero is reported as a file deletion
                                // failure. Zero or a negative result produces no message.
                                int result = helper.ProcessSelectiveChanges(addedcontainers, removedcontainers, partialcontainers, folders, removedfolderinfolist, SelectiveChangeManager.UserSpecifiedAdd, SelectiveChangeManager.UserSpecifiedRemove);
                                if (result > 0)
                                {
                                    WindowManager.ErrorDialog(StringTable.FileDeletionFailed);
                                }
                            }
                            else
                            {
                                WindowManager.ErrorDialog(StringTable.RootPathNotAvailableError);
                            }

                            // Runs whether or not an error dialog was shown.
                            WindowManager.EnableSync(false, false);
                            // Clears the busy flag and both selection sets, so the next use starts
                            // with an empty selection.
                            this.ClearItemSelection(containersvm);
                        });
                }
                else
                {
                    // In the decline branch the selection lists are not cleared, although the
                    // checks above may already have removed entries from them.
                    containersvm.IsBusy = false;
                    WindowManager.CloseContainers();
                    WindowManager.InvokeSync();
                }
            }
        }

        /// <summary>
        /// Clears the item selection
        /// </summary>
        /// <param name="containersvm">Indicates the containers viewmodel</param>
        private void ClearItemSelection(ContainersViewModel containersvm)
        {
            // Resets the busy flag and empties the manager's folder and container selections,
            // which the background task calls as its last step.
            containersvm.IsBusy = false;
            SelectiveChangeManager.ClearFolderSelction();
            SelectiveChangeManager.ClearContainerSelection();
        }

        /// <summary>
        /// To build the folder tree list from the given folders
        /// </summary>
        /// <param name="folders">list of folders for which to build the folder structure</param>
        /// <returns>the list of FolderTree</returns>
        private IList<FolderTree> PrepareFolderTreeOrderedList(IList<FolderViewModel> folders)
        {
            // Each folder with no parent becomes one FolderTree. Its SelectedFolder list starts
            // with that root, followed by all descendants in depth-first order. Example: root A
            // with children B (which has child C) and D gives [A, B, C, D].
            IList<FolderTree> folderTreeList = new List<FolderTree>();
            var rootfolders = folders.Where<FolderViewModel>(f => f.parent == null);
            // Where returns an empty sequence rather than null, so an input with no roots gives an
            // empty result.
            if (rootfolders != null)
            {
                FolderTree folderitem;
                foreach (var child in rootfolders.ToList())
                {
                    folderitem = new FolderTree();
                    folderitem.SelectedFolder = new List<FolderInfo>();
                    folderitem.ContainerID = child.ContainerId;
                    folderitem.SelectedFolder.Add(new FolderInfo(child.FolderId, child.FolderName, child.ParentFolderId, child.FoldersCount, child.DocumentsCount, child.ContainerId, child.ContainerType, child.isSyncing, child.SelectionState));
                    this.GetChildfolderList(child, folders, folderitem);
                    folderTreeList.Add(folderitem);
                }
            }

            return folderTreeList;
        }

        /// <summary>
        /// To create the foldertree structure recursively
        /// </summary>
        /// <param name="child">Folder child</param>
        /// <param name="folders">View model list of FolderViewModel</param>
        /// <param name="folderitem">FolderTree instance</param>
        private void GetChildfolderList(FolderViewModel child, IList<FolderViewModel> folders, FolderTree folderitem)
        {
            // Children are matched by ParentFolderId equal to this folder's FolderId. Each
            // recursive call scans the whole list, so the cost grows with the folder count times
            // the number of folders visited.
            var childfolders = folders.Where<FolderViewModel>(f => f.ParentFolderId == child.FolderId);
            if (childfolders != null)
            {
                foreach (var childfolder in childfolders)
                {
                    if (childfolder != null)
                    {
                        folderitem.SelectedFolder.Add(new FolderInfo(childfolder.FolderId, childfolder.FolderName, childfolder.ParentFolderId, childfolder.FoldersCount, childfolder.DocumentsCount, childfolder.ContainerId, childfolder.ContainerType, childfolder.isSyncing, childfolder.SelectionState));
                        this.GetChildfolderList(childfolder, folders, folderitem);
                    }
                }
            }
        }

        /// <summary>
        /// To check whether the containers which are unselected still exists
        /// </summary>
        /// <returns>True, if exists</returns>
        private bool IsSyncdContainerRemoved()
        {
            // Returns true as soon as one deselected container is still found by
            // ContainerHelper.IsContainerExist, and false for an empty list. A new helper is
            // created for each item.
            bool status = false;
            foreach (var item in SelectiveChangeManager.RemovedContainers)
            {
                ContainerHelper sqlite = new ContainerHelper();
                if (sqlite.IsContainerExist(item.ContainerId))
                {
                    status = true;
                    break;
                }
            }

            return status;
        }

        /// <summary>
        /// Checks whether selected folder still exists
        /// </summary>
        /// <returns>true, if exists</returns>
        private bool IsSynchedFolderRemoved()
        {
            // Same early-exit test for deselected folders, matched by both folder id and container
            // id.
            bool status = false;
            foreach (var item in SelectiveChangeManager.RemovedFolders)
            {
                LocalFolderHelper sqlite = new LocalFolderHelper();
                if (sqlite.IsLocalFolderExists(item.FolderId, item.ContainerId))
                {
                    status = true;
                    break;
                }
            }

            return status;
        }

        /// <summary>
        /// To prepare the list of paused containers to show
        /// in the message
        /// </summary>
        /// <returns>The newline separated list of containers</returns>
        private string GetPausedContainerList()
        {
            // Runs the paused-container pass over the added list and then the partial list,
            // appending to one newline-terminated string. It returns an empty string when nothing
            // is paused. As a side effect, the containers found are taken out of the selection.
            string containerName = string.Empty;
            if (SelectiveChangeManager.AddedContainers.Any())
            {
                this.PreparePausedContainerList(ref containerName, SelectiveChangeManager.AddedContainers);
            }

            if (SelectiveChangeManager.PartialContainers.Any())
            {
                this.PreparePausedContainerList(ref containerName, SelectiveChangeManager.PartialContainers);
            }

            return containerName;
        }

        /// <summary>
        /// Gets the list of paused containers in a container list
        /// </summary>
        /// <param name="containername">containername reference</param>
        /// <param name="containers">list of containers to chk agains</param>
        private void PreparePausedContainerList(ref string containername, IList<ContainerViewModel> containers)
        {
            // A container paused in the worker queue is taken when it has selected folders or
            // appears in AddedContainers, so a paused container in the added list is always taken.
            // Taken containers have their name appended, their selected folders removed, and are
            // queued for removal from the selection.
            IList<ContainerViewModel> pausedcontaineritems = new List<ContainerViewModel>();
            foreach (var container in containers)
            {
                if (WorkerQueueManager.Instance.QueueManager.IsProjectPaused(container.ContainerId))
                {
                    if (!SelectiveChangeManager.SelectedFolders.Any(t => t.ContainerId == container.ContainerId) &&
                        !SelectiveChangeManager.AddedContainers.Any(c => c.ContainerId == container.ContainerId))
                    {
                        continue;
                    }

                    // Both branches give the name followed by a newline, so two paused containers
                    // A and B produce "A\nB\n".
                    if (string.IsNullOrEmpty(containername))
                    {
                        containername = container.ContainerName + Environment.NewLine;
                    }
                    else
                    {
                        containername += container.ContainerName + Environment.NewLine;
                    }

                    pausedcontaineritems.Add(container);//adding to the removal list in one go to avoid 
                    //modifying the collection whihle enumeration
                    SelectiveChangeManager.RemoveSelectedFoldersByContainerID(container.ContainerId);
                }
            }//End of for each

            if (pausedcontaineritems.Any())
            {
                SelectiveChangeManager.RemoveFromSelectedContainersList(pausedcontaineritems);
            }
        }

        /// <summary>
        /// removes the container marked for removal if it has its intialization in progress
        /// </summary>
        /// <param name="containername">String of the container</param>
        private void PrepareInitializationInProcessContainersList(out string containername)
        {
            // Iterates over a copy because matching entries are removed from RemovedContainers
            // inside the loop.
            List<ContainerViewModel> containers = SelectiveChangeManager.RemovedContainers.ToList();
            containername = string.Empty;
            foreach (var c in containers)
            {
                ContainerHelper helper = new ContainerHelper();
                // Only containers whose initialization is in progress are dropped and named. The
                // out string stays empty when there are none.
                if (helper.IsContainerInitializationInProgress(c.ContainerId))
                {
                    SelectiveChangeManager.RemovedContainers.Remove(c);
                    if (string.IsNullOrEmpty(containername))
                    {
                        containername = c.ContainerName + Environment.NewLine;
                    }
                    else
                    {
                        containername += c.ContainerName + Environment.NewLine;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the duplicate containers list from the selection
        /// </summary>
        /// <param name="containerName">it contains the containers which are duplicate</param>
        private void PrepareDuplicateContainersList(out string containerName, out int count)
        {
            // Runs four passes over the manager lists. First, a name repeated within
            // AddedContainers is dropped in all its entries. Second, the same is done for
            // PartialContainers. Third, an added container whose name matches a partial one
            // ignoring case removes both. Fourth, added or partial entries that reuse the name of
            // an already-synced container with a different id are removed. Every dropped name is
            // appended with " | " as a separator.
            ContainerHelper helper = new ContainerHelper();
            List<Container> svcitems = helper.GetContainers();
            IList<ContainerViewModel> adds = SelectiveChangeManager.AddedContainers;
            IList<ContainerViewModel> partials = SelectiveChangeManager.PartialContainers;
            // Returns one representative per duplicated name, which is used only to know which
            // names to drop.
            IList<ContainerViewModel> duplicateadds = this.getDuplicateContainers(adds);
            IList<ContainerViewModel> duplicatepartials = this.getDuplicateContainers(partials);
            containerName = string.Empty;
            count = 0;

            // Handling the duplicate additions first
            if (duplicateadds.Any())
            {
                foreach (var add in duplicateadds)
                {
                    // Every entry with that exact name is removed, not only the extra copies, so
                    // none of them go on to processing.
                    SelectiveChangeManager.AddedContainers.Where(x => x.ContainerName == add.ContainerName)
                        .ToList()
                        .ForEach(x => SelectiveChangeManager.AddedContainers.Remove(x));
                    containerName = containerName + add.ContainerName + " | ";
                }
            }

            if (duplicatepartials.Any())
            {
                // The partial duplicates are enumerated from a copy.
                List<ContainerViewModel> dd = duplicatepartials.ToList();
                foreach (var partial in dd)
                {
                    SelectiveChangeManager.PartialContainers.Where(x => x.ContainerName == partial.ContainerName)
                        .ToList()
                        .ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));
                    containerName = containerName + partial.ContainerName + " | ";
                }
            }

            //Handling the Partial duplicate containers
            foreach (var item in adds.ToList())
            {
                // The match ignores case, but the partial entries are removed by exact-case name.
                // The added entry itself is removed by reference.
                var itemFull = item;
                if (partials.Where(x => String.Compare(x.ContainerName, itemFull.ContainerName, true) == 0).Any())
                {
                    SelectiveChangeManager.PartialContainers.Where(x => x.ContainerName == itemFull.ContainerName)
                        .ToList()
                        .ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));
                    SelectiveChangeManager.AddedContainers.Remove(itemFull);
                    containerName = containerName + itemFull.ContainerName + " | ";
                }
            }

            // Handling the duplicate additions first for the already synced projects
            foreach (var alreadySynced in svcitems.ToList())
            {
                // Already-synced containers that are being deselected are skipped, so a new
                // selection may reuse the name of a container being removed.
                if (!SelectiveChangeManager.RemovedContainers.Where(x => x.ContainerName == alreadySynced.ContainerName).Any())
                {
                    //check if any of container names in already synced project(.ContainerName) is duplicate w.r.to container names 
                    //in partial list(.ContainerName)
                    if (partials.Where(x => String.Compare(x.ContainerName, alreadySynced.ContainerName, true) == 0 && 
                        !(x.ContainerId == alreadySynced.ContainerId)).Any())
                    {
                        // Entries with the same id as the synced container are the container
                        // itself and stay. Only different containers with the same name, ignoring
                        // case, are removed.
                        SelectiveChangeManager.PartialContainers.Where(x => String.Compare(x.ContainerName, alreadySynced.ContainerName, true) == 0 &&
                            !(x.ContainerId == alreadySynced.ContainerId))
                            .ToList()
                            .ForEach(x => SelectiveChangeManager.PartialContainers.Remove(x));

                        containerName = containerName + alreadySynced.ContainerName + " | ";
                    }

                    //check if any of container names in already synced project(.ContainerName) is duplicate w.r.to container names 
                    //in added list(.ContainerName)
                    if (adds.Where(x => string.Compare(x.ContainerName, alreadySynced.ContainerName, true) == 0 && 
                        !(x.ContainerId == alreadySynced.ContainerId)).Any())
                    {
                        SelectiveChangeManager.AddedContainers.Where(x => string.Compare(x.ContainerName, alreadySynced.ContainerName, true) == 0 &&
                            !(x.ContainerId == alreadySynced.ContainerId))
                            .ToList()
                            .ForEach(x => SelectiveChangeManager.AddedContainers.Remove(x));

                        containerName = containerName + alreadySynced.ContainerName + " | ";
                    }
                }
            }

            // Drops the final "| " from the trailing " | " separator. Split('|') then gives the
            // count: "Alpha | Beta | " becomes "Alpha | Beta " and splits into 2 parts. A name
            // dropped by more than one pass is counted each time.
            containerName = containerName.Length > 2 ? containerName.Remove(containerName.Length - 2, 2) : containerName;
            count = containerName.Split('|').Length;
        }
        /// <summary>
        /// method returns the list of containers which are duplicate based on container names
        /// </summary>
        /// <param name="vms">list of containers to check</param>
        /// <returns>the first container of each duplicate name</returns>
        private IList<ContainerViewModel> getDuplicateContainers(IList<ContainerViewModel> vms)
        {
            // Groups by exact, case-sensitive name and keeps the first item of each group larger
            // than one. Example: [A, B, A, C, C, C] gives [A, C].
            IEnumerable<ContainerViewModel> containervms = vms.GroupBy(i => i.ContainerName)
                                                        .Where(g => g.Count() > 1)
                                                        .Select(g => g.First());
            IList<ContainerViewModel> duplicatecontainervms = new List<ContainerViewModel>();

            foreach (var containervm in containervms)
            {
                duplicatecontainervms.Add(containervm);
            }

            return duplicatecontainervms;
        }

        /// <summary>
        /// To prepare a list of folders to be added and removed
        /// </summary>
        /// <param name="selectedfolders">Folder Tree List - selected items</param>
        /// <param name="removedfolders">Folder Info List - Unselected items</param>
        private void PrepareAddRemoveFolders(ref IList<FolderTree> selectedfolders, ref IList<FolderInfo> removedfolders)
        {
            // Each top-level folder of a partial container is sorted by its nullable IsSyncing.
            // True adds it without descending, false removes it without descending, and null adds
            // it and then walks its children by the same rule. The merge and clean-up blocks below
            // sit inside the container loop, so they repeat per container; the Any checks keep
            // repeats out. With no partial containers, nothing is merged at all.
            foreach (var eachcontainer in SelectiveChangeManager.PartialContainers)
            {
                foreach (var folder in eachcontainer.Folders)
                {
                    if (folder.IsSyncing != null && folder.IsSyncing == true)
                    {
                        this.AddToAddedFoldersList(folder, eachcontainer.ContainerId, ref selectedfolders);
                        continue;
                    }
                    else if (folder.IsSyncing != null && folder.IsSyncing == false)
                    {
                        this.AddToRemovedFoldersList(folder, ref removedfolders);
                        continue;
                    }

                    this.AddToAddedFoldersList(folder, eachcontainer.ContainerId, ref selectedfolders);
                    this.AddRemoveAllChild(folder, ref selectedfolders, ref removedfolders);                                 
                }

                // Manager-selected folders are appended in order of increasing PathFolderId
                // length.
                var orderedlist = SelectiveChangeManager.SelectedFolders.OrderBy(x => x.PathFolderId.Length);
                #region SelectedFolders
                //add the container also to the selected list
                //check if it is not already in the list, if not add it
                foreach (var eachfolder in orderedlist)
                {
                    // Every FolderTree built in this method holds exactly one FolderInfo, so
                    // FirstOrDefault is that folder and the check compares folder ids only.
                    if (!selectedfolders.Any(f => f.SelectedFolder.FirstOrDefault().FolderID == eachfolder.FolderId))
                    {
                        FolderTree folderitem = new FolderTree();
                        folderitem.ContainerID = eachfolder.ContainerId;
                        folderitem.SelectedFolder = new List<FolderInfo>();
                        folderitem.SelectedFolder.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState));
                        selectedfolders.Add(folderitem);
                    }
                } 
                #endregion

                #region RemovedFolders
                foreach (var eachfolder in SelectiveChangeManager.RemovedFolders)
                {
                    // Manager-removed folders are added unless a folder with the same FolderID is
                    // already in the list.
                    if (!removedfolders.Any(f => f.FolderID == eachfolder.FolderId))
                    {
                        removedfolders.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState));
                    }
                }

                // The entry with FolderID 0 is taken out of the add list. If there is none, Remove
                // receives null and changes nothing.
                var rootfolderselection = selectedfolders.Where(f => f.SelectedFolder.FirstOrDefault().FolderID == 0).FirstOrDefault();
                selectedfolders.Remove(rootfolderselection);

                // Entries with SelectionState 2 move from the add list to the remove list, without
                // duplicating FolderIDs. They are collected first because the Where query is lazy,
                // and removing from selectedfolders while enumerating it would throw.
                var items = selectedfolders.Where(f => f.SelectedFolder.FirstOrDefault().SelectionState == 2);
                IList<FolderTree> itemsToRemove = new List<FolderTree>();
                foreach (var item in items)
                {
                    if (!removedfolders.Any(f => f.FolderID == item.SelectedFolder.FirstOrDefault().FolderID))
                    {
                        removedfolders.Add(item.SelectedFolder.FirstOrDefault());
                    }
                    itemsToRemove.Add(item);
                }
                foreach (var item in itemsToRemove)
                {
                    selectedfolders.Remove(item);
                }
                #endregion
            }
        }

        /// <summary>
        /// To add or remove all the child folder to ADD/Remove
        /// </summary>
        /// <param name="folder">folder</param>
        /// <param name="selectedfolders">selectedfolders</param>
        /// <param name="removedfolders">removedfolders</param>
        private void AddRemoveAllChild(FolderViewModel folder, ref IList<FolderTree> selectedfolders, ref IList<FolderInfo> removedfolders)
        {
            // Applies the same IsSyncing rule recursively to each child: true adds it, false
            // removes it, and null adds it and descends. A null folder or child list ends the
            // recursion.
            if (folder != null && folder.Folders != null)
            {
                foreach (var childrenfolder in folder.Folders)
                {
                    if (childrenfolder.IsSyncing != null && childrenfolder.IsSyncing == true)
                    {
                        this.AddToAddedFoldersList(childrenfolder, folder.ContainerId, ref selectedfolders);
                        continue;
                    }
                    else if (childrenfolder.IsSyncing != null && childrenfolder.IsSyncing == false)
                    {
                        this.AddToRemovedFoldersList(childrenfolder, ref removedfolders);
                        continue;
                    }

                    this.AddToAddedFoldersList(childrenfolder, folder.ContainerId, ref selectedfolders);
                    this.AddRemoveAllChild(childrenfolder, ref selectedfolders, ref removedfolders);
                }
            }
        }

        /// <summary>
        /// To add folder to selectedfolder list
        /// </summary>
        /// <param name="eachfolder">eachfolder</param>
        /// <param name="containerId">containerId</param>
        /// <param name="selectedfolders">selectedfolders</param>
        private void AddToAddedFoldersList(FolderViewModel eachfolder, int containerId, ref IList<FolderTree> selectedfolders)
        {
            // Wraps one folder in a new single-entry FolderTree under the given container id, with
            // no duplicate check.
            FolderTree folderitem = new FolderTree();
            folderitem.ContainerID = containerId;
            folderitem.SelectedFolder = new List<FolderInfo>();
            folderitem.SelectedFolder.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, eachfolder.SelectionState));
            selectedfolders.Add(folderitem);
        }

        /// <summary>
        /// To add folder to Removed Folderlist
        /// </summary>
        /// <param name="eachfolder">eachfolder</param>
        /// <param name="removedfolders">removedfolders</param>        
        private void AddToRemovedFoldersList(FolderViewModel eachfolder, ref IList<FolderInfo> removedfolders)
        {
            // The stored SelectionState is recalculated from isSyncing through GetSelectionState
            // instead of copying the folder's own SelectionState.
            removedfolders.Add(new FolderInfo(eachfolder.FolderId, eachfolder.FolderName, eachfolder.ParentFolderId, eachfolder.FoldersCount, eachfolder.DocumentsCount, eachfolder.ContainerId, eachfolder.ContainerType, eachfolder.isSyncing, GetSelectionState(eachfolder.isSyncing)));
        }

        private int GetSelectionState(bool? SyncState)
        {
            // True maps to 1; false or null maps to 0.
            if (SyncState != null && SyncState == true)
                return 1;
            else
                return 0;
        }
        #endregion
    }
}

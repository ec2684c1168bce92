/*
 * Handles a checkbox toggle on a folder in a selective-sync tree. It turns the folder's nullable
 * IsSyncing flag into a TriState SelectionState and records the folder in the static
 * SelectiveChangeManager.SelectedFolders or RemovedFolders list. It then copies that state down to
 * every descendant, recomputes each ancestor from its children, and reconciles the parent's
 * children in both lists. Every private method reads and changes those two shared lists. The order
 * matters: descendants are set before ancestors are recomputed, and RemovingSelectedChild runs
 * last so that descendant entries are pruned only after the folder's own entry is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Core;
using Dalnotix.Synchronization.Core.Diagnostics;
using Dalnotix.Synchronization.Views;
using Dalnotix.Synchronization.Helpers;
using System.Windows.Controls;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectFolderChangedCommand : ICommand
    {
        public delegate void SelectionChanged();

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// If the parameter is not a FolderViewModel, nothing happens. If IsSyncing is null,
        /// neither branch below runs and SelectionState keeps its previous value, which then
        /// decides how the children are set.
        /// </summary>
        public void Execute(object parameter)
        {
            var folder = parameter as FolderViewModel;
            if (folder != null)
            {
                if (folder.IsSyncing != null && folder.IsSyncing == true)
                {
                    folder.SelectionState = (int)TriState.Included;
                    SelectiveChangeManager.AddToSelectedFoldersList(folder);
                }
                else if (folder.IsSyncing != null && folder.IsSyncing == false)
                {
                    folder.SelectionState = (int)TriState.Canceled;
                    SelectiveChangeManager.AddToRemoveFolderList(folder);
                }
                // Any state other than Included, whether Canceled or NonSelected, unchecks every
                // descendant and gives each the same state as this folder.
                if (folder.SelectionState == (int)TriState.Included)
                {
                    SelectDeSelectAllChild(folder, true, (int)TriState.Included);
                }
                else
                {
                    SelectDeSelectAllChild(folder, false, folder.SelectionState);

                }
                // VerifyCheckState recurses up to the root on its own, while
                // SelectionStateforAllParentChild only reconciles the direct parent's children.
                if (folder.parent != null)
                {
                    VerifyCheckState(folder.parent);
                    SelectionStateforAllParentChild(folder.parent);
                }
                if (folder.selectionChanged != null)
                {
                    folder.selectionChanged();
                }
                // Runs after the parent pass, so descendant entries that the recursion above may
                // have touched are stripped from SelectedFolders as the last step.
                RemovingSelectedChild(folder);
            }
        }

        /// <summary>
        /// Depth-first recursion sets IsSyncing and SelectionState on every descendant, not just
        /// the direct children; it does not change either SelectiveChangeManager list.
        /// </summary>
        private void SelectDeSelectAllChild(FolderViewModel folder, bool? ischecked, int selectionState)
        {
            if (folder != null && folder.Folders != null)
            {
                foreach (FolderViewModel childitem in folder.Folders)
                {
                    childitem.IsSyncing = ischecked;
                    childitem.SelectionState = selectionState;
                    SelectDeSelectAllChild(childitem, ischecked, selectionState);
                }
            }
        }
        /// <summary>
        /// Derives a parent's state from its children. A single child that is false gives null;
        /// otherwise the parent takes that child's value. With several children, any mismatch gives
        /// null. For example, [true, true, false] becomes true, then turns null at the third child.
        /// </summary>
        private void VerifyCheckState(FolderViewModel folder)
        {
            bool? state = null;
            if (folder.Folders != null && folder.Folders.Count == 1)
            {
                if (folder.Folders[0].IsSyncing == false)
                {
                    state = null;
                }
                else
                {
                    state = folder.Folders[0].IsSyncing;
                }
            }
            else
            {
                var count = 0;
                for (var i = 0; i < folder.Folders.Count; i++)
                {
                    var nextState = folder.Folders[i].IsSyncing;
                    if (i == 0)
                    {
                        state = nextState;
                    }
                    else
                    {
                        if (state != nextState)
                        {
                            state = null;
                            break;
                        }
                    }
                    // The loop breaks on the first mismatch, so count reaches Folders.Count only
                    // when all children share one IsSyncing value.
                    if (state == nextState)
                    {
                        count++;
                    }
                }
                // Even when all children agree, a first child whose SelectionState is Canceled or
                // NonSelected forces the parent to null. For example, three children all false and
                // Canceled make the parent NonSelected, not Canceled.
                if (count == folder.Folders.Count)
                {
                    if (folder.Folders[0].SelectionState == (int)TriState.Canceled || folder.Folders[0].SelectionState == (int)TriState.NonSelected)
                    {
                        state = null;
                    }
                }
            }
            folder.IsSyncing = state;
            // Maps null to NonSelected, true to Included and false to Canceled.
            folder.SelectionState = state == null ? (int)TriState.NonSelected : (state == true ? (int)TriState.Included : (int)TriState.Canceled);
            if (state != null)
            {
                if (state == true)
                {

                    // Once the parent itself is Included, its direct children's Included entries
                    // are dropped, so the list holds the parent alone. Only children whose
                    // ParentFolderId matches are affected.
                    var ChildItems = SelectiveChangeManager.SelectedFolders.Where(f => f.ParentFolderId == folder.FolderId && f.SelectionState == (int)TriState.Included).ToList();
                    if (ChildItems.Any())
                    {
                        foreach (FolderViewModel item in ChildItems)
                        {
                            SelectiveChangeManager.SelectedFolders.Remove(item);
                        }
                    }
                    SelectiveChangeManager.AddToSelectedFoldersList(folder);
                }
                else
                {
                    SelectiveChangeManager.AddToRemoveFolderList(folder);
                }
            }
            else
            {
                // A parent in the mixed (null) state is still added to the selected list, carrying
                // NonSelected.
                SelectiveChangeManager.AddToSelectedFoldersList(folder);
            }

            // Recurses so every ancestor up to the root is recomputed after this one changes.
            if (folder.parent != null)
            {
                VerifyCheckState(folder.parent);
            }
        }

        /// <summary>
        /// Removes from SelectedFolders every entry other than Folder whose PathFolderId text
        /// contains Folder's FolderId as a substring.
        /// </summary>
        private void RemovingSelectedChild(FolderViewModel Folder)
        {
            var SelectedFolderlIST = SelectiveChangeManager.SelectedFolders;
            var ChildFolders = new List<FolderViewModel>();
            if (SelectedFolderlIST != null && SelectedFolderlIST.Count() > 0)
            {
                foreach (FolderViewModel item in SelectedFolderlIST)
                {
                    if (item.FolderId != Folder.FolderId)
                    {
                        if (item.PathFolderId.Contains(Folder.FolderId.ToString()))
                        {
                            ChildFolders.Add(item);
                        }

                    }
                }
            }

           
            // Matches are gathered first and removed here, so the list is not changed while it is
            // being enumerated above.
            if (ChildFolders != null && ChildFolders.Count() > 0)
            {
                foreach (var folder in ChildFolders)
                {
                    SelectedFolderlIST.Remove(folder);                  
                    // When the toggled folder was canceled, each pruned descendant also goes to
                    // RemovedFolders, added at most once per FolderId.
                    if (Folder.SelectionState == (int)TriState.Canceled)
                    {
                        if (!SelectiveChangeManager.RemovedFolders.Any(f => f.FolderId == folder.FolderId))
                            SelectiveChangeManager.RemovedFolders.Add(folder);
                    }
                }
            }
        }


        /// <summary>
        /// Walks the parent chain of selectedFolder and returns true if Folder is any ancestor,
        /// matched by FolderId.
        /// </summary>
        private bool isParentSelectionChanged(FolderViewModel Folder, FolderViewModel selectedFolder)
        {
            if (selectedFolder.parent != null)
            {
                if (selectedFolder.parent.FolderId == Folder.FolderId)
                {
                    return true;
                }
                return isParentSelectionChanged(Folder, selectedFolder.parent);
            }

            return false;
        }

        /// <summary>
        /// Reconciles each child of Folder in both lists by FolderId. A child that is not Canceled
        /// ends up in SelectedFolders as this current instance. A Canceled child ends up in
        /// RemovedFolders once and is taken out of SelectedFolders.
        /// </summary>
        private void SelectionStateforAllParentChild(FolderViewModel Folder)
        {
            foreach (FolderViewModel Childfolder in Folder.Folders)
            {
                // Children with FolderId 0 are skipped and left in whatever list they are in.
                if (Childfolder.FolderId != 0)
                {
                    var selectedFolder = SelectiveChangeManager.SelectedFolders.Where(f => f.FolderId == Childfolder.FolderId).FirstOrDefault();
                    var removedFolder = SelectiveChangeManager.RemovedFolders.Where(f => f.FolderId == Childfolder.FolderId).FirstOrDefault();
                    if (Childfolder.SelectionState != (int)TriState.Canceled)
                    {
                        if (selectedFolder != null)
                        {
                            // The old entry with the same FolderId is swapped for this instance,
                            // so the list holds the current object.
                            SelectiveChangeManager.SelectedFolders.Remove(selectedFolder);
                            SelectiveChangeManager.SelectedFolders.Add(Childfolder);
                        }
                        else
                        {
                            // A non-canceled child is pulled from RemovedFolders before it is
                            // added to SelectedFolders, so it does not sit in both lists.
                            if (removedFolder != null)
                            {
                                SelectiveChangeManager.RemovedFolders.Remove(removedFolder);
                            }
                            SelectiveChangeManager.SelectedFolders.Add(Childfolder);
                        }

                    }
                    else
                    {
                        if (selectedFolder != null)
                        {
                            SelectiveChangeManager.SelectedFolders.Remove(selectedFolder);
                        }
                        if (!SelectiveChangeManager.RemovedFolders.Any(f => f.FolderId == Childfolder.FolderId))
                            SelectiveChangeManager.RemovedFolders.Add(Childfolder);
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Keeps a folder tree's checkbox states and SelectiveChangeManager's SelectedFolders and
 * RemovedFolders lists consistent after one folder is toggled. SelectionState uses 1 for checked,
 * 2 for unchecked and 0 for partial, matching IsSyncing true, false and null. Execute first
 * records the clicked folder, then pushes its state down to every descendant. Next it recomputes
 * the ancestors up to the root and reconciles the parent's children in the lists. Last it fires
 * the folder's selectionChanged callback and prunes selected descendants now covered by the
 * clicked folder. The order matters, because each step reads the SelectionState values written by
 * the steps before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Commands
{
    public class SelectFolderChangedCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter)
        {
            var folder = parameter as FolderViewModel;

            if (folder != null)
            {

                // A null IsSyncing matches neither branch, so SelectionState keeps its old value
                // and no list is updated for this folder.
                if (folder.IsSyncing == true)
                {
                    folder.SelectionState = 1;
                    SelectiveChangeManager.AddToSelectedFoldersList(folder);
                }
                else if (folder.IsSyncing == false)
                {
                    folder.SelectionState = 2;

                    SelectiveChangeManager.AddToRemoveFolderList(folder);
                    
                }

                // Only a checked folder checks its children. States 0 and 2 both set every
                // descendant's IsSyncing to false while passing the folder's own state down.
                if (folder.SelectionState == 1)
                {
                    SelectDeSelectAllChild(folder, true, 1);
                }
                else
                {
                    
                    SelectDeSelectAllChild(folder, false, folder.SelectionState);
                }
                if (folder.parent != null)
                { 
                    // VerifyCheckState recurses on its own up to the root, so one call updates
                    // every ancestor.
                    VerifyCheckState(folder.parent);
                    SelectionStateforAllParentChild(folder.parent);
                }
                if (folder.selectionChanged != null)
                {
                    folder.selectionChanged();
                }

                // This runs last so it sees the final SelectionState of the clicked folder.
                RemovingSelectedChild(folder);
            }
        }

        /// <summary>
        /// This walks all descendants depth-first. When unchecking, each descendant is also added
        /// to the remove list, so a whole subtree becomes explicit removals.
        /// </summary>
        private void SelectDeSelectAllChild(FolderViewModel folder, bool? ischecked,int selectionState)
        {
          
            if (folder != null && folder.Folders != null)
            {
                foreach (FolderViewModel child in folder.Folders)
                {
                    
                    child.IsSyncing = ischecked;
                    child.SelectionState = selectionState;
                    SelectDeSelectAllChild(child, ischecked,selectionState);

                    if (ischecked == false)
                    {
                      SelectiveChangeManager.AddToRemoveFolderList(child);
                    }
                }
            }
        }

        /// <summary>
        /// Derives a parent's tri-state from its children and then recurses upward. With one child,
        /// an unchecked child makes the parent partial (null) rather than unchecked. With several
        /// children, a mismatch yields null; if all match but the first child's SelectionState is 2
        /// or 0, the result is also null. For example, three children all true with state 1 give
        /// state true. The parent's SelectionState becomes 1, and its state-1 children are removed
        /// from SelectedFolders so that the parent alone represents them.
        /// </summary>
        private void VerifyCheckState(FolderViewModel folder)
        {
            bool? state = null;
           
            if (folder.Folders != null && folder.Folders.Count == 1)
            {
                if ((folder.Folders[0].IsSyncing == false))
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
                int SelectionChangedCount = 0;
                for (int i = 0; i < folder.Folders.Count; i++)
                {
                    var isSyncingChild = folder.Folders[i].IsSyncing;
                    if (i == 0)
                    {
                        state = isSyncingChild;
                    }
                    else
                    {
                        if (state != isSyncingChild)
                        {
                            state = null;
                            break;
                        }
                    }
                    // The count reaches Folders.Count only when the loop never hit a mismatch and
                    // break.
                    if(state==isSyncingChild)
                        SelectionChangedCount=SelectionChangedCount+1;

                }

                if (SelectionChangedCount == folder.Folders.Count)
                {
                    if (folder.Folders[0].SelectionState == 2 || folder.Folders[0].SelectionState == 0)
                    {
                        state = null;
                    
                    }
                }

             
            }

            folder.IsSyncing = state;

            // This maps null to 0, true to 1 and false to 2.
            folder.SelectionState = (state == null ? 0 : (state == true ? 1 : 2));

            if (state == null)
            {
                SelectiveChangeManager.AddToSelectedFoldersList(folder);
            }
            else if (state == true)
            {
                // ToList copies the matches first, so SelectedFolders is not modified while this
                // query enumerates it.
                var folders = SelectiveChangeManager.SelectedFolders.Where(f => f.ParentFolderId == folder.FolderId && f.SelectionState == 1).ToList();
              
                if (folders.Any())
                {
                    foreach (var subFolder in folders)
                    {
                        SelectiveChangeManager.SelectedFolders.Remove(subFolder);
                    }
                }
                SelectiveChangeManager.AddToSelectedFoldersList(folder);
            }
            else
            {
                SelectiveChangeManager.AddToRemoveFolderList(folder);
            }

            if ((folder.parent != null))
            {
                VerifyCheckState(folder.parent);
            }
        }

        /// <summary>
        /// For every child of the given folder with a nonzero FolderId, moves it into the list that
        /// matches its SelectionState. States 0 and 1 go to SelectedFolders, where any older entry
        /// with the same FolderId is replaced by this instance; the child is also taken out of
        /// RemovedFolders if it was only there. State 2 removes the child from SelectedFolders and
        /// adds it to RemovedFolders unless an entry with that FolderId is already present.
        /// </summary>
        private void SelectionStateforAllParentChild(FolderViewModel Folder)
        {
            foreach (FolderViewModel Childfolder in Folder.Folders)
            {
                if (Childfolder.FolderId != 0)
                {
                    var selectedfolders = SelectiveChangeManager.SelectedFolders.Where(f => f.FolderId == Childfolder.FolderId).FirstOrDefault();
                    var removedfolders = SelectiveChangeManager.RemovedFolders.Where(f => f.FolderId == Childfolder.FolderId).FirstOrDefault();


                    ///if Selection state is removed then Folder is Added to RemovedFolders
                    if (Childfolder.SelectionState != 2)
                    {
                        if (selectedfolders != null)
                        {
                            SelectiveChangeManager.SelectedFolders.Remove(selectedfolders);
                            SelectiveChangeManager.SelectedFolders.Add(Childfolder);
                          
                        }
                        else
                        {
                            if (removedfolders!=null)
                            {
                                SelectiveChangeManager.RemovedFolders.Remove(removedfolders);
                            }

                            
                            SelectiveChangeManager.SelectedFolders.Add(Childfolder);
                        }
                        
                    }
                    else
                    {
                        if (selectedfolders != null)
                        {
                            SelectiveChangeManager.SelectedFolders.Remove(selectedfolders);
                        }

                        if (!SelectiveChangeManager.RemovedFolders.Any(f => f.FolderId == Childfolder.FolderId))
                        {
                            SelectiveChangeManager.RemovedFolders.Add(Childfolder);

                        }

                    }

                }
            }
            
            
            
            
        }


        /// <summary>
        /// Finds entries in SelectedFolders, other than the folder itself, whose PathFolderId text
        /// contains the folder's id, and removes them. When the folder is unchecked (state 2), each
        /// one is also added to RemovedFolders, skipping duplicates by FolderId. Matches are
        /// gathered into a separate list first, so SelectedFolders is not changed while the loop is
        /// enumerating it.
        /// </summary>
        private void RemovingSelectedChild(FolderViewModel Folder)
        {
            var SelectedFolders = SelectiveChangeManager.SelectedFolders;
            IList<FolderViewModel> SelectedChildFolderList = new List<FolderViewModel>();
            if (SelectedFolders != null && SelectedFolders.Count() > 0)
            {
                foreach (FolderViewModel SelectedFolder in SelectedFolders)
                {
                    if (SelectedFolder.FolderId != Folder.FolderId)
                    {
                        if (SelectedFolder.PathFolderId.Contains(Folder.FolderId.ToString()))
                        {
                            SelectedChildFolderList.Add(SelectedFolder);
                        }
                    }
                   
                }
            }


            if (SelectedChildFolderList != null && SelectedChildFolderList.Count() > 0)
            {
                foreach (FolderViewModel folder in SelectedChildFolderList)
                {
                    SelectedFolders.Remove(folder);
                    if (Folder.SelectionState == 2)
                    {
                        if (!SelectiveChangeManager.RemovedFolders.Any(f => f.FolderId == folder.FolderId))
                        {
                            SelectiveChangeManager.RemovedFolders.Add(folder);
                        }
                    }
                }
            }
            
            
        }

        public delegate void SelectionChanged();
        #endregion
    }
}

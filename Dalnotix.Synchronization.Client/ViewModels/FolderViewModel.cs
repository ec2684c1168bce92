/*
 * Builds one node of a lazily loaded, paged folder tree and decides whether that folder is marked
 * for synchronization. The constructor takes the folder's data and works out a tri-state IsSyncing
 * and a matching SelectionState. It checks, in order, the user's explicit add and remove lists in
 * SelectiveChangeManager, then the parent's selection state, then removed ancestors, and finally
 * the stored IsSynced value. A folder with children starts with one placeholder child, so it can
 * be expanded. Expanding the folder runs LoadChildren on a background task, which fetches one page
 * from FolderHelper. If a further page exists, it appends a placeholder whose PageRequest calls
 * LoadChildren again. FolderViewModelComparer removes duplicate children by FolderId when pages
 * are merged.
 */
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.ViewModels.Virtualization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;

namespace Dalnotix.Synchronization.ViewModels
{
    public class FolderViewModel : BaseSupportPlaceholder
    {
        /// <summary>
        /// Null for root folders and for placeholder items; the constructor's branches depend on
        /// whether it is set, and IsParentRemoved climbs this chain.
        /// </summary>
        public FolderViewModel parent;

        public SelectionChanged selectionChanged;
        #region Private

        private int containerId;
        private int containerType;
        private int folderId;
        private ObservableCollection<FolderViewModel> folders;
        public bool isExpanded;
        /// <summary>
        /// Tri-state: true is selected, false is unselected, and null maps to ModifiedSelectAll at
        /// the end of the constructor.
        /// </summary>
        public bool? isSyncing = false;
        private string folderName;
        private int parentFolderId;
        private int documentsCount;
        private int foldersCount;
        private int selectionstate;
        private ICommand expandFolderCommand;
        private ICommand selectFolderCommand;
        private ICommand synchronizeToFnACommand;
        private string pathfolderid;
        /// <summary>
        /// Page number passed to GetFolders. Zero means there is nothing to load, so LoadChildren
        /// does nothing. InitializeDummyChild resets it to 1 when the folder has children.
        /// </summary>
        private int nextpage = 1;

        #endregion
        #region Constructor
        public FolderViewModel(IContainerFolder folder, int containertype, FolderViewModel parent, SelectionChanged selection, PlaceHolderRefresh pageDelegate = null)
        {
            this.parent = parent;
            this.selectionChanged = selection;

            if (folder != null)
            {
                FolderId = folder.ContainerFolderID;
                FolderName = folder.FolderName;
                ParentFolderId = folder.ParentFolderID;
                FoldersCount = folder.ChildFolderCount;
                DocumentsCount = folder.DocumentCount;
                PathFolderId = folder.PathFolderID;
                // A child whose container is in either explicit list copies the parent's IsSyncing
                // value. Its SelectionState is set to SelectAll whatever that value is, so the two
                // can disagree.
                if (this.parent != null && (SelectiveChangeManager.UserSpecifiedAdd.Contains(folder.ContainerId) || SelectiveChangeManager.UserSpecifiedRemove.Contains(folder.ContainerId)))
                {
                    this.IsSyncing = parent.IsSyncing;
                    SelectionState = Utility.SelectAll;
                }
                else if (this.parent == null && SelectiveChangeManager.UserSpecifiedAdd.Contains(folder.ContainerId))
                {
                    //user specifically selectd the container no need to check anything
                    IsSyncing = true;
                    SelectionState = Utility.SelectAll;
                }
                else if (this.parent == null && SelectiveChangeManager.UserSpecifiedRemove.Contains(folder.ContainerId))
                {
                    //user specifically unselected the container no need to check anything
                    IsSyncing = false;
                    SelectionState = Utility.UnSelectAll;
                }
                else
                {
                    //user is selecting the child items ; do selection based on parent
                    int selectionState;
                    bool bSelection;
                    // IsParentSelected succeeds for any parent state other than UnSelectAll and
                    // hands back the raw state. Only SelectAll and ModifiedSelectAll are acted on
                    // below.
                    if (this.parent != null && (IsParentSelected(this.parent, out selectionState, out bSelection)))
                    {
                        if (selectionState == Utility.SelectAll)
                        {
                            //Parent is selected; child should also be selected
                            IsSyncing = true;
                        }
                        else if (selectionState == Utility.ModifiedSelectAll)
                        {
                            //Get if parent is removed; and the rest all go in selected list then remove from rest selection and marked as removed
                            if (SelectiveChangeManager.RemovedFolders.Contains(this, new Compare()))
                            {
                                IsSyncing = false;
                            }
                            else if (SelectiveChangeManager.SelectedFolders.Contains(this, new Compare()))
                            {
                                // Copies the tri-state value from the SelectedFolders entry with
                                // the same folderId, so a partially selected child stays partial
                                // (null).
                                IsSyncing = SelectiveChangeManager.SelectedFolders.Where(x => x.folderId == this.folderId).FirstOrDefault().IsSyncing;
                            }
                            else
                            {
                                //if we found a removed parent, then we need to removed this container and its children
                                bool bResult;
                                // Removal anywhere up the ancestor chain unselects this folder,
                                // even when the direct parent is only partially selected.
                                if ((this.parent != null) && (IsParentRemoved(this.parent, out bResult)))
                                {
                                    IsSyncing = false;
                                }
                                else//DB status
                                    IsSyncing = folder.IsSynced;
                            }
                        }
                    }
                    else
                    {
                        bool bresult;
                        // A root folder with no explicit choice skips this test and uses the
                        // stored IsSynced value. A child is unselected if an ancestor was removed
                        // or its parent is fully unselected.
                        if (this.parent != null && (IsParentRemoved(this.parent, out bresult) || parent.SelectionState == Utility.UnSelectAll))
                        {
                            IsSyncing = false;
                        }
                        else
                            IsSyncing = folder.IsSynced;
                    }

                    // Converts the tri-state value to a selection state. For example, IsSyncing
                    // true gives SelectAll, false gives UnSelectAll, and null gives
                    // ModifiedSelectAll.
                    if (IsSyncing == null)
                    {
                        SelectionState = Utility.ModifiedSelectAll;
                    }
                    else if (IsSyncing != null && (bool)IsSyncing)
                    {
                        SelectionState = Utility.SelectAll;
                    }
                    else if (IsSyncing != null && !((bool)IsSyncing))
                    {
                        SelectionState = Utility.UnSelectAll;
                    }
                }
                ContainerType = containertype;
                ContainerId = folder.ContainerId;
                SelectFolderCommand = new SelectFolderChangedCommand();
                SynchronizeToFnACommand = new SynchronizeToFnACommand();
                // Depends on FoldersCount, which is assigned above. Zero children leaves Folders
                // null and nextpage 0.
                InitializeDummyChild();
            }
            else
            {
                // A null folder creates a placeholder item with FolderId 0. When a delegate is
                // given, raising PageRequest on it runs the owning folder's LoadChildren to fetch
                // the next page.
                IsPlaceholderItem = true;

                if (pageDelegate != null)
                    this.PageRequest += pageDelegate;
            }
        }

        /// <summary>
        /// Returns the same value it writes to bSelection: false only for UnSelectAll, true for
        /// every other state.
        /// </summary>
        private bool IsParentSelected(FolderViewModel folder, out int state, out bool bSelection)
        {
            bSelection = (folder.SelectionState == Utility.UnSelectAll) ? false : true;
            state = folder.SelectionState;

            return bSelection;
        }

        /// <summary>
        /// Returns true if this folder or any ancestor is in RemovedFolders. The recursive call's
        /// return value is ignored; the result travels back through the out parameter, and the
        /// recursion depth equals the tree depth.
        /// </summary>
        private bool IsParentRemoved(FolderViewModel folder, out bool bSelection)
        {
            bSelection = false;
            if ((SelectiveChangeManager.RemovedFolders.Contains(folder, new Compare())))
            {
                bSelection = true;
            }
            else
            {
                if (folder.parent != null)
                    IsParentRemoved(folder.parent, out bSelection);
            }

            return bSelection;
        }
        #endregion
        #region Properties
        public int ContainerId
        {
            get
            {
                return containerId;
            }
            set
            {
                containerId = value;
                OnPropertyChanged("ContainerId");
            }
        }
        public int ContainerType
        {
            get
            {
                return containerType;
            }
            set
            {
                containerType = value;
                OnPropertyChanged("ContainerType");
            }
        }
        public int FolderId
        {
            get
            {
                return folderId;
            }
            set
            {
                folderId = value;
                OnPropertyChanged("FolderId");
            }
        }
        public ObservableCollection<FolderViewModel> Folders
        {
            get
            {
                return folders;
            }
            set
            {
                folders = value;
                OnPropertyChanged("Folders");
            }
        }
        /// <summary>
        /// Runs only when the value actually changes. Expanding swaps in an empty collection and
        /// starts a fresh load from nextpage. Collapsing restores the single placeholder and resets
        /// nextpage to 1, so the next expansion reloads from the first page.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    if (isExpanded)
                    {
                        Folders = new ObservableCollection<FolderViewModel>();
                        LoadChildren();
                    }
                    else
                    {
                        InitializeDummyChild();
                    }
                    OnPropertyChanged("IsExpanded");
                }
            }
        }
        /// <summary>
        /// Raises a change notification on every assignment, even when the value does not change.
        /// </summary>
        public bool? IsSyncing
        {
            get { return isSyncing; }
            set
            {
                isSyncing = value;
                OnPropertyChanged("IsSyncing");
            }
        }
        public string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                folderName = value;
                OnPropertyChanged("FolderName");
            }
        }
        public int ParentFolderId
        {
            get
            {
                return parentFolderId;
            }
            set
            {
                parentFolderId = value;
                OnPropertyChanged("ParentFolderId");
            }
        }
        public int DocumentsCount
        {
            get
            {
                return documentsCount;
            }
            set
            {
                documentsCount = value;
                OnPropertyChanged("DocumentsCount");
            }
        }
        public int FoldersCount
        {
            get
            {
                return foldersCount;
            }
            set
            {
                foldersCount = value;
                OnPropertyChanged("FoldersCount");
            }
        }
        public int SelectionState
        {
            get
            {
                return selectionstate;
            }
            set
            {
                selectionstate = value;
                OnPropertyChanged("SelectionState");
            }
        }
        public ICommand ExpandFolderCommand
        {
            get
            {
                return expandFolderCommand;
            }
            set
            {
                expandFolderCommand = value;
                OnPropertyChanged("ExpandFolderCommand");
            }
        }
        public ICommand SelectFolderCommand
        {
            get
            {
                return selectFolderCommand;
            }
            set
            {
                selectFolderCommand = value;
                OnPropertyChanged("SelectFolderCommand");
            }
        }
        public ICommand SynchronizeToFnACommand
        {
            get
            {
                return synchronizeToFnACommand;
            }
            set
            {
                synchronizeToFnACommand = value;
                OnPropertyChanged("SynchronizeToFnACommand");
            }
        }
        public string PathFolderId
        {
            get
            {
                return pathfolderid;
            }
            set
            {
                pathfolderid = value;
                OnPropertyChanged("PathFolderId");
            }
        }
        /// <summary>
        /// Recomputed through a new FolderHelper on every read. No change notification is raised
        /// for it, so bindings only see the value when they read it again.
        /// </summary>
        public Boolean IsContextMenuVisible
        {
            get
            {
                return new FolderHelper().IsContextMenuVisible(ContainerId, FolderId);
            }
        }
        #endregion
        #region helper methods
        /// <summary>
        /// Called by the constructor and on collapse. Any previously loaded children are discarded.
        /// </summary>
        void InitializeDummyChild()
        {
            if (FoldersCount > 0)
            {
                Folders = new ObservableCollection<FolderViewModel>();
                Folders.Add(new FolderViewModel(null, 0, null, null));
                // isExpanded is already false at both call sites, so the setter's change check
                // stops this from running again.
                IsExpanded = false;
                nextpage = 1; // reset placeholder to first page, used when clicking on the expander.
            }
            else
            {
                // No children means no placeholder and no expander. LoadChildren then does nothing
                // because nextpage is 0.
                nextpage = 0;
                Folders = null;
            }
        }
        /// <summary>
        /// Runs on a task-pool thread, and the placeholder's PageRequest can call it again for
        /// later pages. Folders is replaced with a new collection rather than changed in place. Any
        /// exception is swallowed.
        /// </summary>
        private void LoadChildren()
        {
            Task.Factory.StartNew(() =>
            {
                // Also stops extra placeholder requests once the last page has been loaded.
                if (nextpage > 0)
                {

                    IsBusy = true;
                    try
                    {
                    List<FolderViewModel> folders = new List<FolderViewModel>();
                    FolderHelper folderhelper = new FolderHelper();

                    IContainerFolderList ContainerFolderList = folderhelper.GetFolders(ContainerId, ContainerType, FolderId, nextpage, null);

                    if (ContainerFolderList != null && ContainerFolderList.Folders != null && ContainerFolderList.Folders.Any())
                    {
                        ContainerFolderList.Folders.ToList().ForEach(f =>
                        {
                            folders.Add(new FolderViewModel(f, ContainerType, this, this.selectionChanged));
                        });
                        // The page number is updated only when the page returned folders. An empty
                        // result leaves nextpage unchanged.
                        nextpage = ContainerFolderList.NextPage;
                    }

                    // remove placeholder
                    if (!folders.Any() && Folders != null)
                    {
                        Folders = new ObservableCollection<FolderViewModel>(Folders.Where(f => !f.IsPlaceholderItem));
                    }
                    else
                    {
                        if (nextpage > 0)
                            folders.Add(new FolderViewModel(null, 0, null, null, this.LoadChildren)); // next page is available, ready to load.
                    }
                    // Keeps existing items whose HasRecycled is false and appends the new ones.
                    // Distinct keeps the first item for each FolderId, so an existing entry wins
                    // over a new one with the same id. Because every placeholder has FolderId 0,
                    // at most one placeholder survives. For example, [5, 0] merged with [6, 0]
                    // gives [5, 0, 6].
                    Folders = new ObservableCollection<FolderViewModel>(Folders.Where(p => p.HasRecycled == false).Concat(folders).Distinct(new FolderViewModelComparer()));

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Cleared even when loading throws, so the busy indicator always ends.
                        IsBusy = false;
                    }
                }
            });
        }
        #endregion
    }
    /// <summary>
    /// Equality and hash code both use only FolderId, so they stay consistent with each other for
    /// Distinct.
    /// </summary>
    public class FolderViewModelComparer : IEqualityComparer<FolderViewModel>
    {
        public bool Equals(FolderViewModel x, FolderViewModel y)
        {
            return (x.FolderId == y.FolderId);
        }

        public int GetHashCode(FolderViewModel a)
        {
            return a.FolderId;
        }
    }

}

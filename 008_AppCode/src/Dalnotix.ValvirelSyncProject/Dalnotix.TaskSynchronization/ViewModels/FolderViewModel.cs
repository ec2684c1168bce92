/*
 * Represents one folder in a lazily loaded, paged folder tree used to choose which folders sync. A
 * real node is built from an IContainerFolder: it works out its sync state from the user's
 * container-level choices, its ancestors and the SelectiveChangeManager lists, and gets one
 * placeholder child so the expander shows. Expanding replaces that placeholder with the first page
 * of children, loaded on a background task. A trailing placeholder wired to LoadChildren fetches
 * each further page. Collapsing discards the loaded children and restores the placeholder. A node
 * built from null is a placeholder only. FolderViewModelComparer treats nodes with the same
 * FolderId as equal in every Contains and Distinct here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization.ViewModels
{
    public class FolderViewModel : BaseSupportPlaceholder
    {
        #region Member Constructors
        int containerId;
        int containerType;
        int folderId;
        int parentFolderId;
        int documentsCount;
        int foldersCount;
        int selectionstate;
        int folderType;
        /// <summary>
        /// Page to request next from FolderHelper.GetFolders. A value of 0 means there are no more
        /// pages, and LoadChildren then does nothing.
        /// </summary>
        private int nextpage = 1;
        #endregion Member Constructors

        #region Constructor/Destructor
        /// <summary>
        /// Sync state is settled in a fixed order. First, a container the user added or removed: a
        /// child takes its parent's IsSyncing with state 1, a root added gets true with state 1,
        /// and a root removed gets false with state 2. Otherwise the state comes from the parent's
        /// state, the removed and selected folder lists, removed ancestors, and finally the
        /// folder's own IsSynced.
        /// </summary>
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
                FolderType = (int)folder.FolderType;
                FolderToolTip = folder.IsSharedFolder ? folder.PathName : folder.FolderName;
                PathName = folder.PathName;
                PathFolderID = folder.PathFolderID;

                if (parent != null && (SelectiveChangeManager.UserSpecifiedAdd.Contains(folder.ContainerId) || SelectiveChangeManager.UserSpecifiedRemove.Contains(folder.ContainerId)))
                {
                    IsSyncing = parent.IsSyncing;
                    SelectionState = 1;
                }
                else if (parent == null && SelectiveChangeManager.UserSpecifiedAdd.Contains(folder.ContainerId))
                {
                    IsSyncing = true;
                    SelectionState = 1;
                }
                else if (parent == null && SelectiveChangeManager.UserSpecifiedRemove.Contains(folder.ContainerId))
                {
                    IsSyncing = false;
                    SelectionState = 2;
                }
                else
                {
                    SelectionState selectionState;
                    bool bSelection;
                    // IsParentSelected is true for any parent state other than 2, and it reports
                    // that state as a SelectionState value.
                    if (parent != null && IsParentSelected(parent, out  selectionState, out bSelection))
                    {
                        if (selectionState == Dalnotix.Synchronization.Framework.Common.SelectionState.Selected)
                        {
                            IsSyncing = true;
                        }
                        else if (selectionState == Dalnotix.Synchronization.Framework.Common.SelectionState.UnstableSelect)
                        {
                            if (SelectiveChangeManager.RemovedFolders.Contains(this, new FolderViewModelComparer()))
                            {
                                IsSyncing = false;
                            }
                            else if (SelectiveChangeManager.SelectedFolders.Contains(this, new FolderViewModelComparer()))
                            {
                                // Contains has just matched through the same FolderId comparison,
                                // so FirstOrDefault finds a node here and does not return null.
                                IsSyncing = SelectiveChangeManager.SelectedFolders.Where(x => x.folderId == folderId).FirstOrDefault().IsSyncing;
                            }
                            else if (parent != null && IsParentRemoved(parent, out bSelection))
                            {
                                IsSyncing = false;
                            }
                            else
                            {
                                IsSyncing = folder.IsSynced;
                            }
                        }
                    }
                    else if (parent != null && IsParentRemoved(parent, out bSelection))
                    {
                        IsSyncing = false;
                    }
                    else
                    {
                        IsSyncing = folder.IsSynced;
                    }
                    // The resolved IsSyncing maps to a state: null gives UnstableSelect, true
                    // gives Selected, false gives Uncheck.
                    if (!IsSyncing.HasValue)
                    {
                        SelectionState = (int)Dalnotix.Synchronization.Framework.Common.SelectionState.UnstableSelect;
                    }
                    else
                    {
                        if (IsSyncing.HasValue && IsSyncing.Value == true && IsSyncing != null)
                        {
                            SelectionState = (int)Dalnotix.Synchronization.Framework.Common.SelectionState.Selected;
                        }
                        else if (IsSyncing.HasValue && IsSyncing.Value == false)
                        {
                            SelectionState = (int)Dalnotix.Synchronization.Framework.Common.SelectionState.Uncheck;
                        }
                    }
                }
                ContainerType = containertype;
                ContainerId = folder.ContainerId;
                SelectFolderCommand = new SelectFolderChangedCommand();
                // As virtulization we have to load the child item in folder.
                // Just create a fake child to let expading button to show
                // Prepare node for expanding
                InitializeDummyChild();
            }
            else// Failure / supposed to be a dummy.
            {
                // A placeholder carries none of the folder data. Its optional pageDelegate is
                // attached to PageRequest, so asking it for a page calls the owner's LoadChildren.
                IsPlaceholderItem = true;
                // Subscribe next page handler if any.
                if (pageDelegate != null)
                    PageRequest += pageDelegate;
            }
        }

        /// <summary>
        /// bSelection and the return value are always the same. The int state is cast to the enum
        /// unchecked.
        /// </summary>
        private bool IsParentSelected(FolderViewModel folder, out SelectionState state, out bool bSelection)
        {
            bSelection = folder.SelectionState == 2 ? false : true;
            state = (SelectionState)folder.SelectionState;
            return bSelection;
        }

        /// <summary>
        /// Walks up through the parent links and returns true as soon as any ancestor, starting
        /// with the given folder, is in RemovedFolders by FolderId. Each recursive call writes its
        /// answer into the same bSelection.
        /// </summary>
        private bool IsParentRemoved(FolderViewModel folder, out bool bSelection)
        {
            bSelection = false;
            if (SelectiveChangeManager.RemovedFolders.Contains(folder, new FolderViewModelComparer()))
            {
                bSelection = true;
            }
            else if (folder.parent != null)
            {
                IsParentRemoved(folder.parent, out bSelection);
            }
            return bSelection;
        }
        #endregion Consturctor/Destructor

        #region Tree nodes
        public FolderViewModel parent;

        /// <summary>
        /// A node with child folders gets a single placeholder so the tree shows an expander, and
        /// paging starts again at 1. A node with no child folders gets null and nextpage 0, so
        /// later expansion loads nothing.
        /// </summary>
        private void InitializeDummyChild()
        {
            if (this.FoldersCount > 0)
            {
                Folders = new ObservableCollection<FolderViewModel>();
                Folders.Add(new FolderViewModel(null, 0, null, null));
                IsExpanded = false;
                nextpage = 1;
            }
            else
            {
                nextpage = 0;
                Folders = null;
            }

        }

        /// <summary>
        /// Passed unchanged to every child created in LoadChildren. Placeholders receive null.
        /// </summary>
        public SelectionChanged selectionChanged;

        #endregion Tree nodes

        #region Properties.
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

        #region Folders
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

        public bool isExpanded;

        /// <summary>
        /// Acts only when the value actually changes. Expanding clears the children and loads from
        /// nextpage. Collapsing throws the loaded children away and calls InitializeDummyChild, so
        /// the next expansion reloads from page 1.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    if (isExpanded)
                    {
                        // remove the placeholder Dummy endless item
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
        /// A nullable value is used because null is the undecided state, which maps to
        /// UnstableSelect in the constructor.
        /// </summary>
        public Nullable<bool> isSyncing = false;
        public Nullable<bool> IsSyncing
        {
            get
            {
                return isSyncing;
            }
            set
            {
                isSyncing = value;
                OnPropertyChanged("IsSyncing");
            }
        }
        #endregion Folders

        private string folderName;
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

        private string pathName;
        public string PathName
        {
            get
            {
                return pathName;
            }
            set
            {
                pathName = value;
                OnPropertyChanged("PathName");
            }
        }

        private string pathFolderID;
        public string PathFolderID
        {
            get
            {
                return pathFolderID;
            }
            set
            {
                pathFolderID = value;
                OnPropertyChanged("PathFolderID");
            }
        }


        private string folderToolTip;
        public string FolderToolTip
        {
            get
            {
                return folderToolTip;
            }
            set
            {
                folderToolTip = value;
                OnPropertyChanged("FolderToolTip");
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

        public int FolderType
        {
            get { return folderType; }
            set
            {
                folderType = value;
                OnPropertyChanged("FolderType");
            }
        }
        #endregion Properties.

        #region Commands.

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
        #endregion Commands.

        #region Data Fileds
        ObservableCollection<FolderViewModel> folders;
        ICommand expandFolderCommand;
        ICommand selectFolderCommand;

        #endregion Data Field

        /// <summary>
        /// Runs on a background task. It does nothing when nextpage is 0, and it holds IsBusy true
        /// for the duration. Each child gets this node as its parent, and nextpage advances to the
        /// list's NextPage. Any exception is swallowed, so a failed page leaves Folders as it was.
        /// </summary>
        private void LoadChildren()
        {
            Task.Factory.StartNew(() =>
            {
                if (nextpage > 0)
                {
                    IsBusy = true;
                    try
                    {
                    List<FolderViewModel> folders = new List<FolderViewModel>();
                    IContainerFolderList list = (new FolderHelper()).GetFolders(ContainerId, ContainerType, null, FolderId, nextpage, null);
                    IEnumerable<IContainerFolder> folderList = list != null ? list.Folders : null;
                    if (list != null && folderList != null && folderList.Any())
                    {
                        folderList.ToList().ForEach(f =>
                        {
                            folders.Add(new FolderViewModel(f, ContainerType, this, this.selectionChanged));
                        }
                        );
                        nextpage = list.NextPage;
                    }
                    // An empty page removes any placeholder, which ends paging in the view. A
                    // non-empty page with more to come gets a new placeholder that calls back into
                    // LoadChildren.
                    if (!folders.Any())
                    {
                        Folders = new ObservableCollection<FolderViewModel>(Folders.Where(f => !f.IsPlaceholderItem));
                    }
                    else if (nextpage > 0)
                    {
                        folders.Add(new FolderViewModel(null, 0, null, null, new PlaceHolderRefresh(LoadChildren)));
                    }
                    // Existing items not marked HasRecycled are kept, the new page is appended,
                    // and duplicates are dropped by FolderId. Placeholders all have FolderId 0, so
                    // at most one survives, and an older placeholder that is not HasRecycled is
                    // kept ahead of the new one.
                    Folders = new ObservableCollection<FolderViewModel>((Folders.Where(p => !p.HasRecycled).Concat(folders)).Distinct(new FolderViewModelComparer()));

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            });
        }
    }

    #region FolderViewModelComparer
    /// <summary>
    /// Two nodes are equal when their FolderId values match, whatever their other state. The hash
    /// is FolderId, which agrees with Equals.
    /// </summary>
    public class FolderViewModelComparer : IEqualityComparer<FolderViewModel>
    {
        public bool Equals(FolderViewModel x, FolderViewModel y)
        {
            return x.FolderId == y.FolderId;
        }

        public int GetHashCode(FolderViewModel a)
        {
            return a.FolderId;
        }
    }
    #endregion
}

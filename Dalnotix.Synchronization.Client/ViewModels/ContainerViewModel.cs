/*
 * Presents one synchronized container to the UI as a bindable row: its identity, owner, counts,
 * sync status and selection, with each setter raising change notifications for the properties
 * derived from it. A row is built either as a placeholder that forwards page requests to a
 * delegate, or from an IContainer whose values pass through Initialize, which also creates the
 * commands and sets IsBusy. Job create and delete events re-query whether the container is still
 * initializing. Expanding the row loads its folders page by page into Folders. Each child folder
 * calls back into CheckSelection, so the container's selection state and its
 * SelectiveChangeManager list follow its children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.ViewModels.Virtualization;
namespace Dalnotix.Synchronization.ViewModels
{
    public class ContainerViewModel : BaseSupportPlaceholder
    {
        /// <summary>
        /// Sync status codes held in SyncStatus: -1 error, 0 paused, 1 starting, 2 synchronizing, 3
        /// synchronized. IsSyncing, PercentComplete and the busy state treat 1 and 2 as in
        /// progress.
        /// </summary>
        private const int SyncStatusException = -1;
        private const int SyncStatusPaused = 0;
        private const int SyncStatusStartingSync = 1;
        private const int SyncStatusSynchronizing = 2;
        private const int SyncStatusSynchronized = 3;

        private ObservableCollection<FolderViewModel> folders;

        /// <summary>
        /// Backing field for IsContainerView; writing it directly skips both the change
        /// notification and the lazy folder load.
        /// </summary>
        public bool isContainerView = false;
        private int containerId;
        private int containerType;

        /// <summary>
        /// Last reported progress; PercentComplete exposes it only while the status is 1 or 2.
        /// </summary>
        private int? percentComplete;
        /// <summary>
        /// A null value means mixed or unknown. CheckSelection sets it true when every folder is
        /// selected and false when none is.
        /// </summary>
        private bool? isLocal = null;
        private bool isFolderTreeEnabled;

        /// <summary>
        /// Raw visibility flags. The resume and pause getters also require
        /// enablePEPauseResumeButton, while the busy flag is set by that property's setter.
        /// </summary>
        private bool canShowPEResumeButton;
        private bool canShowPEPauseButton = false;
        private bool canShowPEBusyButton = false;

        private int conflictCount;
        private int failureCount;

        private int syncStatus;
        private string syncStatusString;
        private string containerName;
        private string ownerName;
        private long ownerUserId;
        private string containerNumber;
        private int documentsCount;
        private int foldersCount;
        /// <summary>
        /// Holds one of Utility.SelectAll, UnSelectAll or ModifiedSelectAll, as chosen by
        /// CheckSelection.
        /// </summary>
        private int selectionstate;
        /// <summary>
        /// True while ContainerHelper reports that initialization for this container is in
        /// progress; drives the message visibility, tooltip and progress texts.
        /// </summary>
        private bool isFolderInit;

        private ICommand syncStatusCommand;
        private ICommand selectFolderCommand;
        private ICommand pauseSyncCommand;
        private ICommand stopSyncCommand;
        private ICommand openwebCommand;
        private ICommand openFailureCommand;
        private ICommand openConflictCommand;
        private ICommand showFoldersCommand;
        private ICommand containerselectedCommand;

        /// <summary>
        /// Shows or hides the pause / resume button
        /// </summary>
        private bool enablePEPauseResumeButton = true;

        /// <summary>
        /// Builds a placeholder row with no container data; the delegate is attached to the base
        /// class's PageRequest event.
        /// </summary>
        public ContainerViewModel(PlaceHolderRefresh pageDelegate)
        {
            this.IsPlaceholderItem = true;
            this.PageRequest += pageDelegate;
        }

        /// <summary>
        /// The two job-event handlers are attached before the null check; Initialize and the counts
        /// run only when a container is given.
        /// </summary>
        public ContainerViewModel(IContainer container)
        {
            // A deleted container-type job may mean initialization has finished, so the flag is
            // re-queried rather than simply cleared.
            EventManager.JobDeleted += new System.EventHandler((object o, EventArgs e) =>
            {
                var queueItemArgs = e as QueueItemEventArgs;
                if (queueItemArgs.ChangeType == ChangeType.Delete && queueItemArgs.Job.ItemType == (int)ItemType.Container)
                {
                    this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(container.ContainerId);
                }
            });

            // A newly created container-type job may start initialization, so the flag is
            // re-queried the same way.
            EventManager.JobUpdated += new System.EventHandler((object o, EventArgs e) =>
            {
                var queueItemArgs = e as QueueItemEventArgs;
                if (queueItemArgs.ChangeType == ChangeType.Create && queueItemArgs.Job.ItemType == (int)ItemType.Container)
                {
                    this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(container.ContainerId);
                }
            });

            if (container != null)
            {
                this.Initialize(container.ContainerId, container.ContainerName, container.ContainerNumber,
                    container.SyncStatus, container.ContainerType, container.IsLocal, container.OwnerInfo);

                // Missing counts show as 0, which FoldersText and FilesText render in the
                // singular.
                this.FoldersCount = container.FolderCount.HasValue ? (int)container.FolderCount : 0;
                this.DocumentsCount = container.DocumentCount.HasValue ? (int)container.DocumentCount : 0;
            }
        }

        /// <summary>
        /// Copies the container values into the bindable properties, creates one command instance
        /// per action and derives the busy state. OwnerName and OwnerUserId default to an empty
        /// string and 0 when no owner info is given.
        /// </summary>
        private void Initialize(int id, string name, string number, int status, int type, bool? isLocal, IContainerOwner ownerInfo)
        {
            this.ContainerId = id;
            this.ContainerName = name;
            this.ContainerNumber = number;
            this.OwnerName = string.Empty;
            this.OwnerUserId = 0;

            if (ownerInfo != null)
            {
                this.OwnerName = ownerInfo.OwnerName;
                this.OwnerUserId = ownerInfo.OwnerUserID;
            }

            this.SyncStatus = status;
            this.ContainerType = type;
            this.IsLocal = isLocal;

            if (this.IsLocal == true & true == this.IsLocal)
            {
                this.IsFolderTreeEnabled = true;
            }
            else if (this.IsLocal == false && false == this.IsLocal)
            {
                this.IsFolderTreeEnabled = true;
            }
            else
            {
                this.IsFolderTreeEnabled = true;
            }

            // Rows start collapsed. Because the field is already false, this raises nothing, and
            // the lazy load fires only on a later change to true.
            this.IsContainerView = false;

            // SyncStatusCommand and PauseSyncCommand each get their own instance of the same
            // command type.
            this.SyncStatusCommand = new ChangeSyncStatusCommand();
            this.PauseSyncCommand = new ChangeSyncStatusCommand();
            this.StopSyncCommand = new StopSyncCommand();
            this.OpenWebCommand = new OpenWebCommand();
            this.OpenFailureCommand = new ShowFailuresCommand();
            this.OpenConflictCommand = new ShowConflictsCommand();
            this.ShowFoldersCommand = new ShowFoldersCommand();
            this.ContainerSelectedCommand = new ContainerSelectedCommand();

            // Busy while the status is 1 (starting) or 2 (synchronizing), or while initialization
            // runs. For example, status 3 with no initialization leaves IsBusy false.
            this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(id);
            this.IsBusy = (status == SyncStatusSynchronizing || status == SyncStatusStartingSync || this.IsFolderInit);
        }

        #region Folders

        /// <summary>
        /// Gets or sets the folder list.
        /// </summary>
        public ObservableCollection<FolderViewModel> Folders
        {
            get
            {
                return this.folders;
            }
            set
            {
                this.folders = value;
                this.OnPropertyChanged("Folders");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether container is in expanded mode and will display the folders.
        /// </summary>
        public bool IsContainerView
        {
            get
            {
                return this.isContainerView;
            }

            set
            {
                // Only a real change notifies. The first expansion, while Folders is still null,
                // starts the background load; later expansions reuse the loaded list.
                if (this.isContainerView != value)
                {
                    this.isContainerView = value;
                    this.OnPropertyChanged("IsContainerView");
                    if (this.isContainerView == true && this.Folders == null)
                    {
                        this.LoadChildren();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets ContainerId.
        /// </summary>
        public int ContainerId
        {
            get
            {
                return this.containerId;
            }

            set
            {
                this.containerId = value;
                this.OnPropertyChanged("ContainerId");
            }
        }

        /// <summary>
        /// Gets or sets ContainerType.
        /// </summary>
        public int ContainerType
        {
            get
            {
                return this.containerType;
            }

            set
            {
                this.containerType = value;
                this.OnPropertyChanged("ContainerType");
            }
        }

        /// <summary>
        /// Gets PercentComplete.
        /// </summary>
        public int? PercentComplete
        {
            get
            {
                // Progress counts only while starting or synchronizing. With status 3 the getter
                // returns null even if a value was stored.
                if (this.SyncStatus != SyncStatusStartingSync && this.SyncStatus != SyncStatusSynchronizing)
                {
                    return null;
                }

                return this.percentComplete;
            }

            set
            {
                this.percentComplete = value;
                OnPropertyChanged("PercentComplete");
                //To update encapsulated percentage property.
                OnPropertyChanged("IsSyncing");
                OnPropertyChanged("IsSynced");
                OnPropertyChanged("IsError");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsLocal.
        /// </summary>
        public bool? IsLocal
        {
            get
            {
                return this.isLocal;
            }

            set
            {
                this.isLocal = value;
                this.OnPropertyChanged("IsLocal");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFolderTreeEnabled
        /// </summary>
        public bool IsFolderTreeEnabled
        {
            get
            {
                return this.isFolderTreeEnabled;
            }

            set
            {
                this.isFolderTreeEnabled = value;
                this.OnPropertyChanged("IsFolderTreeEnabled");
            }
        }

        /// <summary>
        /// Status of the Pause Resume button
        /// </summary>
        public bool EnablePEPauseResumeButton
        {
            get
            {
                return this.enablePEPauseResumeButton;
            }

            set
            {
                // An unchanged value returns early, so no notifications are raised.
                if (this.enablePEPauseResumeButton == value)
                {
                    return;
                }

                this.enablePEPauseResumeButton = value;

                // Disabling the pause/resume control shows the busy button instead. The resume and
                // pause getters then read false because they also test this flag; for example,
                // false here gives CanShowPEBusyButton true and both others false.
                if (value == false)
                {
                    this.canShowPEBusyButton = true;
                }
                else
                {
                    this.canShowPEBusyButton = false;
                }

                // The three visibility properties are notified along with this one because their
                // getters read this flag.
                this.OnPropertyChanged("EnablePEPauseResumeButton");
                this.OnPropertyChanged("CanShowPEResumeButton");
                this.OnPropertyChanged("CanShowPEPauseButton");
                this.OnPropertyChanged("CanShowPEBusyButton");
            }
        }

        /// <summary>
        /// Show the Resume button only while the pause / resume button is enabled.
        /// </summary>
        public bool CanShowPEResumeButton
        {
            get
            {
                return this.enablePEPauseResumeButton && this.canShowPEResumeButton;
            }

            set
            {
                this.canShowPEResumeButton = value;
                this.OnPropertyChanged("CanShowPEResumeButton");
            }
        }

        /// <summary>
        /// Show the pause button only while the pause / resume button is enabled.
        /// </summary>
        public bool CanShowPEPauseButton
        {
            get
            {
                return this.enablePEPauseResumeButton && this.canShowPEPauseButton;
            }

            set
            {
                this.canShowPEPauseButton = value;
                this.OnPropertyChanged("CanShowPEPauseButton");
            }
        }

        public bool CanShowPEBusyButton
        {
            get
            {
                // Unlike resume and pause, this flag is not gated by enablePEPauseResumeButton.
                return this.canShowPEBusyButton;
            }

            set
            {
                this.canShowPEBusyButton = value;
                this.OnPropertyChanged("CanShowPEBusyButton");
            }
        }

        /// <summary>
        /// True only for a positive count.
        /// </summary>
        public bool CanShowConflict { get { return this.ConflictCount > 0; } }

        /// <summary>
        /// Gets or sets number of conflicts against the container.
        /// </summary>
        public int ConflictCount
        {
            get { return conflictCount; }
            set
            {
                conflictCount = value;
                OnPropertyChanged("ConflictCount");
                OnPropertyChanged("ConflictCountString");
                OnPropertyChanged("CanShowConflict");

            }
        }

        public string ConflictCountString
        {
            get {
                // Any count up to 1 gets the singular: 0 gives "0 Conflict", 1 gives "1 Conflict"
                // and 2 gives "2 Conflicts".
                if (this.conflictCount > 1)
                    return string.Format("{0} Conflicts", this.conflictCount);
                else
                    return string.Format("{0} Conflict", this.conflictCount);
            }
        }

        public bool CanShowFailure { get { return this.FailureCount > 0; } }

        /// <summary>
        /// Gets or sets number of failures against the container.
        /// </summary>
        public int FailureCount
        {
            get { return failureCount; }
            set
            {
                failureCount = value;
                OnPropertyChanged("FailureCount");
                OnPropertyChanged("FailureCountString");
                OnPropertyChanged("CanShowFailure");
            }
        }

        public string FailureCountString
        {
            get
            {
                // Same pluralizing rule as conflicts: 1 gives "1 Issue" and 3 gives "3 Issues".
                if (this.failureCount > 1)
                    return string.Format("{0} Issues", this.failureCount);
                else
                    return string.Format("{0} Issue", this.failureCount);
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsSyncing.
        /// </summary>
        public bool IsSyncing
        {
            get
            {
                // True for status 1 or 2 only; -1, 0 and 3 all fall outside the open range.
                return this.SyncStatus > SyncStatusPaused && this.SyncStatus < SyncStatusSynchronized;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsPaused.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                return this.SyncStatus == SyncStatusPaused;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsSynced.
        /// </summary>
        public bool IsSynced
        {
            get
            {
                return this.SyncStatus == SyncStatusSynchronized;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsError.
        /// </summary>
        public bool IsError
        {
            get
            {
                return this.SyncStatus == SyncStatusException;
            }
        }

        /// <summary>
        /// Gets or sets SyncStatus.
        /// </summary>
        public int SyncStatus
        {
            get
            {
                return this.syncStatus;
            }

            set
            {
                // Re-raises the derived flags and texts so that bindings on them re-read the new
                // code.
                this.syncStatus = value;
                this.OnPropertyChanged("SyncStatus");
                OnPropertyChanged("IsSyncing");
                OnPropertyChanged("IsSynced");
                OnPropertyChanged("IsError");
                OnPropertyChanged("isJobExecutionPaused");
                OnPropertyChanged("CanJobBePaused");

                OnPropertyChanged("IsMessageVisible");
                OnPropertyChanged("SyncStatusString");
            }
        }

        /// <summary>
        /// Gets or sets SyncStatusString.
        /// </summary>
        public string SyncStatusString
        {
            get
            {
                // Codes 1 and 2 both read "Synchronizing"; -1 and any code outside 0 to 3 fall
                // through to "Conflict".
                switch (this.syncStatus)
                {
                    case 0: // Paused
                        return "Paused";
                    case 1: // In Progress
                        return "Synchronizing";
                    case 2: // In Progress
                        return "Synchronizing";
                    case 3: // Synched
                        return "Synchronized";
                }

                return "Conflict";
            }

            set
            {
                this.syncStatusString = value;
            }
        }
        public string ContainerName
        {
            get
            {
                return this.containerName;
            }

            set
            {
                this.containerName = value;
                this.OnPropertyChanged("ContainerName");
            }
        }

        public string OwnerName
        {
            get
            {
                return this.ownerName;
            }

            set
            {
                this.ownerName = value;
                this.OnPropertyChanged("OwnerName");
            }
        }

        public long OwnerUserId
        {
            get
            {
                return this.ownerUserId;
            }

            set
            {
                this.ownerUserId = value;
                this.OnPropertyChanged("OwnerUserId");
            }
        }

        /// <summary>
        /// Gets or sets ContainerNumber.
        /// </summary>
        public string ContainerNumber
        {
            get
            {
                return this.containerNumber;
            }

            set
            {
                this.containerNumber = value;
                this.OnPropertyChanged("ContainerNumber");
            }
        }

        public int DocumentsCount
        {
            get
            {
                return this.documentsCount;
            }

            set
            {
                this.documentsCount = value;
                this.OnPropertyChanged("DocumentsCount");
                this.OnPropertyChanged("FilesText");
            }
        }

        public int FoldersCount
        {
            get
            {
                return this.foldersCount;
            }

            set
            {
                this.foldersCount = value;
                this.OnPropertyChanged("FoldersCount");
                this.OnPropertyChanged("FoldersText");
            }
        }

        public string FoldersText
        {
            get
            {
                // A count of 0 or 1 gives the singular "folder"; 2 or more gives "folders".
                if (foldersCount <= 1)
                    return "folder";
                else
                    return "folders";

            }
        }

        public string FilesText
        {
            get
            {
                // A count of 0 or 1 gives "file"; 2 or more gives "files".
                if (documentsCount <= 1)
                    return "file";
                else
                    return "files";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating Selection State.
        /// </summary>
        public int SelectionState
        {
            get
            {
                return this.selectionstate;
            }

            set
            {
                this.selectionstate = value;
                this.OnPropertyChanged("SelectionState");
            }
        }

        public bool IsMessageVisible
        {
            get
            {
                // Shown while syncing (1 or 2), while paused (0) or while initializing.
                // Synchronized or error without initialization hides it.
                return this.IsSyncing || this.IsFolderInit || this.IsPaused;
            }
        }

        public string BusyToolTipMsg
        {
            get
            {
                // The initialization tooltip takes precedence over the generic sync message.
                return this.IsFolderInit ? StringTable.InitializationInProgressTooltip : "Sync in progress. Please wait.";
            }
        }

        /// <summary>
        /// Gets a value indicating sync progress msg.
        /// </summary>
        public string SyncProgressDesc
        {
            get
            {
                // The initialization text wins in every branch where IsFolderInit is true.
                // Otherwise syncing gives the in-progress text, paused gives the paused text, and
                // any other status gives an empty string.
                if (this.IsSyncing)
                {
                    return this.IsFolderInit ? StringTable.InitializationInProgress : StringTable.SyncInProgress;
                }
                else if (this.IsPaused)
                {
                    return this.IsFolderInit ? StringTable.InitializationInProgress : StringTable.SyncIsPaused;
                }
                else if (this.IsFolderInit)
                {
                    return StringTable.InitializationInProgress;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool IsFolderInit
        {
            get
            {
                return isFolderInit;
            }

            set
            {
                // Notifies every property that reads this flag, so message visibility and texts
                // follow it.
                isFolderInit = value;
                OnPropertyChanged("IsFolderInit");
                OnPropertyChanged("IsMessageVisible");
                OnPropertyChanged("SyncProgressDesc");
                OnPropertyChanged("BusyToolTipMsg");
            }
        }


        public ICommand SyncStatusCommand
        {
            get
            {
                return this.syncStatusCommand;
            }

            set
            {
                this.syncStatusCommand = value;
                this.OnPropertyChanged("SyncStatusCommand");
            }
        }

        public ICommand SelectFolderCommand
        {
            get
            {
                return this.selectFolderCommand;
            }

            set
            {
                this.selectFolderCommand = value;
                this.OnPropertyChanged("SelectFolderCommand");
            }
        }

        public ICommand PauseSyncCommand
        {
            get
            {
                return this.pauseSyncCommand;
            }

            set
            {
                this.pauseSyncCommand = value;
                this.OnPropertyChanged("PauseSyncCommand");
            }
        }

        public ICommand StopSyncCommand
        {
            get
            {
                return this.stopSyncCommand;
            }

            set
            {
                this.stopSyncCommand = value;
                this.OnPropertyChanged("StopSyncCommand");
            }
        }

        public ICommand OpenWebCommand
        {
            get
            {
                return this.openwebCommand;
            }

            set
            {
                this.openwebCommand = value;
                this.OnPropertyChanged("OpenWebCommand");
            }
        }

        public ICommand OpenFailureCommand
        {
            get
            {
                return openFailureCommand;
            }

            set
            {
                this.openFailureCommand = value;
                this.OnPropertyChanged("OpenFailureCommand");
            }
        }

        public ICommand OpenConflictCommand
        {
            get
            {
                return openConflictCommand;
            }

            set
            {
                this.openConflictCommand = value;
                this.OnPropertyChanged("OpenConflictCommand");
            }
        }

        public ICommand ShowFoldersCommand
        {
            get
            {
                return showFoldersCommand;
            }

            set
            {
                this.showFoldersCommand = value;
                this.OnPropertyChanged("ShowFoldersCommand");
            }
        }

        public ICommand ContainerSelectedCommand
        {
            get
            {
                return this.containerselectedCommand;
            }

            set
            {
                this.containerselectedCommand = value;
                this.OnPropertyChanged("ContainerSelectedCommand");
            }
        }

        /// <summary>
        /// Page number for the next fetch. It starts at 1 and is replaced by each non-empty
        /// result's NextPage; a value of 0 or less means no further pages, which makes both loaders
        /// do nothing.
        /// </summary>
        private int nextpage = 1;
        private void LoadChildren()
        {
            // Runs the page load on a worker task. The continuation runs only on fault and reads
            // the exception, so an error ends the load without updating Folders.
            Task loadchild = Task.Factory.StartNew(() =>
             {
                 if (nextpage > 0)
                 {
                     IsBusy = true;
                     try
                     {
                     List<FolderViewModel> folders = new List<FolderViewModel>();
                     // Folders are requested by container id, container type, 0 and the current
                     // page. A null or empty result leaves nextpage unchanged.
                     var folderlist = new FolderHelper().GetFolders(this.ContainerId, this.ContainerType, 0, nextpage);
                     if (folderlist != null && folderlist.Folders != null && folderlist.Folders.Any())
                     {
                         // Each folder gets CheckSelection as its callback, so a selection change
                         // in a child recomputes the container's state.
                         folderlist.Folders.ToList().ForEach(
                             f => folders.Add(new FolderViewModel(f, this.ContainerType, null, CheckSelection)));
                         nextpage = folderlist.NextPage;
                     }

                     // An empty page strips placeholder entries from the current list. A non-empty
                     // page with more pages behind it gets an extra entry with no folder data,
                     // carrying LoadChildrenSynchronus as its callback.
                     if (!folders.Any())
                     {
                         Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>()).Where(f => !f.IsPlaceholderItem));
                     }
                     else if (nextpage > 0)
                     {
                         folders.Add(new FolderViewModel(null, 0, null, null, LoadChildrenSynchronus));
                     }

                     // The list is rebuilt, not modified: existing entries flagged HasRecycled are
                     // dropped, the new page is appended and duplicates are removed by
                     // FolderViewModelComparer. Assigning the new collection raises the Folders
                     // notification. For example, if page 1 returns 3 folders with NextPage 2,
                     // Folders holds those 3 plus one entry for loading page 2.
                     Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>()).Where(p => !p.HasRecycled).Concat(folders).Distinct(new FolderViewModelComparer()));
                     }
                     finally
                     {
                         // Reset in finally so that a failed fetch does not leave the row busy.
                         IsBusy = false;
                     }
                 }
             }).ContinueWith(t => { var error = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Follows the same paging steps as LoadChildren but on the calling thread. It is the
        /// callback of the entry appended when more pages remain.
        /// </summary>
        private void LoadChildrenSynchronus()
        {
            if (nextpage > 0)
            {
                IsBusy = true;
                List<FolderViewModel> folders = new List<FolderViewModel>();
                var folderlist = new FolderHelper().GetFolders(this.ContainerId, this.ContainerType, 0, nextpage);
                if (folderlist != null && folderlist.Folders != null && folderlist.Folders.Any())
                {
                    folderlist.Folders.ToList().ForEach(
                        f => folders.Add(new FolderViewModel(f, this.ContainerType, null, CheckSelection)));
                    nextpage = folderlist.NextPage;
                }

                if (!folders.Any())
                {
                    Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>()).Where(f => !f.IsPlaceholderItem));
                }
                else if (nextpage > 0)
                {
                    folders.Add(new FolderViewModel(null, 0, null, null, LoadChildrenSynchronus));
                }

                Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>()).Where(p => !p.HasRecycled).Concat(folders).Distinct(new FolderViewModelComparer()));
                IsBusy = false;
            }
        }

        /// <summary>
        /// Recomputes the container's selection from its folders and registers the container with
        /// SelectiveChangeManager in the matching list. All SelectAll gives SelectAll with IsLocal
        /// true, all UnSelectAll gives UnSelectAll with IsLocal false, and anything else gives
        /// ModifiedSelectAll with IsLocal null.
        /// </summary>
        private void CheckSelection()
        {
            this.IsLocal = null;
            bool isselectall = true;
            // When Folders is empty, no entry differs, so the container counts as fully selected.
            foreach (var folder in this.Folders)
            {
                if (folder.SelectionState != Utility.SelectAll)
                {
                    isselectall = false;
                    break;
                }
            }
            // Each branch returns after registering, so one call adds the container to just one of
            // the three lists.
            if (isselectall)
            {
                this.SelectionState = Utility.SelectAll;
                this.IsLocal = true;
                SelectiveChangeManager.AddSelectedContainerList(this);
                return;
            }
            bool isunselectall = true;
            foreach (var folder in this.Folders)
            {
                if (folder.SelectionState != Utility.UnSelectAll)
                {
                    isunselectall = false;
                    break;
                }
            }
            if (isunselectall)
            {
                this.IsLocal = false;
                this.SelectionState = Utility.UnSelectAll;
                SelectiveChangeManager.AddRemoveContainerList(this);
                return;
            }
            // Mixed states land here; for example, one SelectAll folder and one UnSelectAll folder
            // fail both loops.
            this.IsLocal = null;
            this.SelectionState = Utility.ModifiedSelectAll;
            SelectiveChangeManager.AddPartialContainerList(this);
        }
    }
}

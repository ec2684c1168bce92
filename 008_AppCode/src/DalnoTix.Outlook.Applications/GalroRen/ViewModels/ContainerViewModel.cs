/*
 * Presents one synchronizable container as a bindable row, either as a paging placeholder or as a
 * real container built from an IContainer. The real-container constructor copies the container's
 * fields through Initialize, creates one command object per action and subscribes to job events
 * that recheck whether folder initialization is running. Folders load lazily on a background task
 * the first time IsContainerView turns true, one page at a time. A trailing placeholder row
 * carries LoadChildren as its paging callback, and each folder row carries CheckSelection, which
 * rolls the folders' selection states up into the container's own state. Derived display
 * properties have no setters of their own; the setters of their inputs (SyncStatus, the counts,
 * IsFolderInit and the pause/resume gate) raise their change notifications. IsPasswordProtected
 * and IsPasswordValid must be set before SyncStatus, because the SyncStatus setter reads them to
 * decide whether to force the Error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Enum;
using Dalnotix.Synchronization.Framework.Helpers;
using System.Collections.ObjectModel;
using Dalnotix.Synchronization.ViewModels.Virtualization;
using Dalnotix.Synchronization.Resources;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Helpers;

namespace Dalnotix.Synchronization.ViewModels
{
    /// <summary>
    /// IsPlaceholderItem, PageRequest and IsBusy are not declared here, so they come from
    /// BaseSupportPlaceholder and are shared with folder rows that use the same paging pattern.
    /// </summary>
    public class ContainerViewModel : BaseSupportPlaceholder
    {

        private ObservableCollection<FolderViewModel> folders;
        private string _ownerName;
        private long _ownerUserId;
        private int _containerId;
        private int _containerType;
        private bool _isLatestDocumentHidden;
        private int? _percentComplete;
        private bool? _isLocal;
        /// <summary>
        /// Backing field of IsContainerView; assigning it directly skips both the change
        /// notification and the lazy folder load that the property setter starts.
        /// </summary>
        public bool isContainerView = false;
        private bool _isFolderTreeEnabled;
        /// <summary>
        /// Page number passed to GetFolders; it starts at 1 and is replaced by the result's
        /// NextPage, and LoadChildren does nothing once it is 0 or below.
        /// </summary>
        private int nextpage = 1;
        private bool _canShowPEResumeButton;
        private bool _canShowPEPauseButton;
        private bool _canShowPEBusyButton;
        /// <summary>
        /// Gate for the pause and resume buttons: while false, their getters return false whatever
        /// their own flags say, and the busy flag is set to the inverse.
        /// </summary>
        private bool _enablePEPauseResumeButton = true;
        private int _conflictCount = 0;
        private int _failureCount = 0;
        private int _syncStatus;
        private string _syncStatusString;
        private string _containerName;
        private string _containerNumber;
        private int _documentsCount;
        private int _foldersCount;
        /// <summary>
        /// Singular defaults match the count of 0 the row has before the count setters run.
        /// </summary>
        private string _documentsTextNoun = "file";
        private string _folderTextNoun = "folder";
        private int _selectionstate;
        private int _accessibilityType;
        private bool _isSyncingAllFolders = false;
        private bool _isSyncingLatestFolder = false;
        private bool _showIncorrectPasswordMsg;
        private FolderViewModel _latestDocumentFolder;
        private ICommand _syncAllFoldersCommand;
        private ICommand _syncLatestFolderCommand;
        private bool _isFolderInit;
        private ICommand _syncStatusCommand;
        private ICommand _selectFolderCommand;
        private ICommand _pauseSyncCommand;
        private ICommand _stopSyncCommand;
        private ICommand _openwebCommand;
        private ICommand _openFailureCommand;
        private ICommand _openConflictCommand;
        private ICommand _showFoldersCommand;
        private ICommand _containerselectedCommand;
        private ICommand _cancelProjectPasswordCommand;
        private ICommand _executeProjectPasswordCommand;
        private string _projectPassword;
        private bool _enablePassword;
        private bool _passwordVerified;
        /// <summary>
        /// Starts at 1, so no Error coercion happens before Initialize copies the real value;
        /// coercion needs this to be 0 and IsPasswordProtected to be 1.
        /// </summary>
        private int _isPasswordValid = 1;
        private int _userRoleID;
        private int _isGuestProject;
        private int _shareAccessType;
        private int _isPasswordProtected;
        private bool _isOwner;

        #region Constructor

        /// <summary>
        /// Builds a row that has no container data and only stands in for the next page; the
        /// delegate is chained onto PageRequest, so raising that request on the row starts the next
        /// load.
        /// </summary>
        public ContainerViewModel(PlaceHolderRefresh pageDelegate)
        {
            this.IsPlaceholderItem = true;
            this.PageRequest += pageDelegate;
        }

        /// <summary>
        /// The job-event handlers are attached before the null check and capture the container
        /// argument; after that, a non-null container fills every field through Initialize and then
        /// sets the counts.
        /// </summary>
        public ContainerViewModel(IContainer container)
        {
            // Only a Delete change on an item of the container object type triggers a recheck, and
            // the recheck is for this row's container whichever container the job belonged to.
            EventManager.JobDeleted += (o, e) =>
            {
                var eventArgs = e as QueueItemEventArgs;

                if (eventArgs.ChangeType == ChangeType.Delete && eventArgs.Job.ItemType == (long)ObjectType.Container)
                {
                    this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(container.ContainerId);
                }
            };

            // Same recheck as for deletions, but for Update changes on container-type jobs, so the
            // busy message stays current while initialization jobs progress.
            EventManager.JobUpdated += (o, e) =>
            {
                var eventArgs = e as QueueItemEventArgs;

                if (eventArgs.ChangeType == ChangeType.Update && eventArgs.Job.ItemType == (long)ObjectType.Container)
                {
                    this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(container.ContainerId);
                }
            };

            if (container != null)
            {
                Initialize(container);

                // A missing count becomes 0; going through the setters also picks the singular or
                // plural noun.
                this.FoldersCount = container.FolderCount.HasValue ? container.FolderCount.Value : 0;
                this.DocumentsCount = container.DocumentCount.HasValue ? container.DocumentCount.Value : 0;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Copies the container's state and wires the commands; the password fields are assigned
        /// before SyncStatus so the status coercion sees real values rather than the defaults.
        /// </summary>
        private void Initialize(IContainer container)
        {
            int syncstatus = container.SyncStatus;
            this.ContainerId = container.ContainerId;
            this.ContainerName = container.ContainerName;
            this.ContainerNumber = container.ContainerNumber;
            this.ContainerType = container.ContainerType;
            this.AccessibilityType = container.AccessibilityType;
            this.IsLocal = container.IsLocal;
            // Owner id and name are reset first, so a container without OwnerInfo shows 0 and an
            // empty name instead of stale values.
            this.OwnerUserId = 0;
            this.IsLatestDocumentHidden = container.IsLatestDocumentHidden;
            this.OwnerName = string.Empty;
            if (container.OwnerInfo != null)
            {
                this.OwnerName = container.OwnerInfo.OwnerName;
                this.OwnerUserId = container.OwnerInfo.OwnerUserID;
            }

            // Three cases of IsLocal: true marks every folder as syncing and the password as
            // verified, false only enables the tree, and null marks the latest folder as syncing
            // and the password as verified; the tree is enabled in all three.
            if (this.IsLocal != null && this.IsLocal == true)
            {
                this.IsFolderTreeEnabled = true;
                _isSyncingAllFolders = true;
                this.PasswordVerified = true;
            }
            else if (this.IsLocal != null && this.IsLocal == false)
            {
                this.IsFolderTreeEnabled = true;
            }
            else
            {
                this.IsFolderTreeEnabled = true;
                this.IsSyncingLatestFolder = true;
                this.PasswordVerified = true;
            }

            this.IsPasswordValid = container.IsPasswordValid;
            this.UserRoleID = container.UserRoleID;
            this.IsGuestProject = container.IsGuestProject;
            this.ShareAccessType = container.ShareAccessType;
            this.IsPasswordProtected = container.IsPasswordProtected;

            // A password-protected container with an invalid password shows Error instead of its
            // stored status; the SyncStatus setter applies the same rule, so the result is Error
            // either way.
            if (this.IsPasswordProtected == 1 && this.IsPasswordValid == 0)
            {
                this.SyncStatus = (Int32)ContainerSyncStatus.Error;
            }
            else
            {
                this.SyncStatus = syncstatus;
            }
            
            // IsOwner is only computed when owner info exists; otherwise it keeps its default of
            // false.
            if (container.OwnerInfo != null)
            {
                this.IsOwner = new ContainerHelper().ContainerOwner(container.OwnerInfo.OwnerUserID);
            }
                       
            this.IsContainerView = false;
            // SyncStatusCommand and PauseSyncCommand are two separate instances of the same
            // command type.
            this.SyncStatusCommand = new ChangeSyncStatusCommand();
            this.PauseSyncCommand = new ChangeSyncStatusCommand();
            this.StopSyncCommand = new StopSyncCommand();
            this.OpenWebCommand = new OpenWebCommand();
            this.OpenFailureCommand = new ShowFailuresCommand();
            this.OpenConflictCommand = new ShowConflictsCommand();
            this.ShowFoldersCommand = new ShowFoldersCommand();
            this.ContainerSelectedCommand = new ContainerSelectedCommand();
            this.ExecuteProjectPasswordCommand = new ExecutePasswordCommand();
            this.CancelProjectPasswordCommand = new CancelPasswordCommand();
            // Busy while the raw status is Syncing or InitialSyncInProgress, or while IsFolderInit
            // already holds true at this point.
            this.IsBusy = syncstatus == (Int32)ContainerSyncStatus.Syncing ||
                          syncstatus == (Int32)ContainerSyncStatus.InitialSyncInProgress || this.IsFolderInit;

            // The latest-document folder row is built with container type 0, from the container's
            // latest-document folder id and this container's id.
            InitailizeLatestDocumentFolder(container.LatestDocumentFolderID, this.ContainerId);

            // Initialization state is read once here; after that the job-event handlers keep it
            // current.
            this.IsFolderInit = new ContainerHelper().IsContainerInitializationInProgress(this.ContainerId);
        }

        public ObservableCollection<FolderViewModel> Folders
        {
            get { return folders; }
            set
            {
                folders = value;
                OnPropertyChanged("Folders");
            }
        }

        /// <summary>
        /// The setter acts only on a real change, and the first switch to true while Folders is
        /// still null starts the background page load.
        /// </summary>
        public bool IsContainerView
        {
            get
            { return this.isContainerView; }
            set
            {
                if (this.isContainerView != value)
                {
                    this.isContainerView = value;
                    this.OnPropertyChanged("IsContainerView");
                    if (isContainerView == true && this.Folders == null)
                        this.LoadChildren();
                }
            }
        }

        public string OwnerName
        {
            get { return _ownerName; }
            set
            {
                _ownerName = value;
                OnPropertyChanged("OwnerName");
            }
        }

        public Int64 OwnerUserId
        {
            get { return _ownerUserId; }
            set
            {
                _ownerUserId = value;
                OnPropertyChanged("OwnerUserId");
            }
        }

        public Int32 ContainerId
        {
            get { return _containerId; }
            set
            {
                _containerId = value;
                OnPropertyChanged("ContainerId");
            }
        }

        public Int32 ContainerType
        {
            get { return _containerType; }
            set
            {
                _containerType = value;
                OnPropertyChanged("ContainerType");
            }
        }

        public bool IsLatestDocumentHidden
        {
            get { return _isLatestDocumentHidden; }
            set
            {
                _isLatestDocumentHidden = value;
                this.OnPropertyChanged("IsLatestDocumentHidden");
            }
        }

        /// <summary>
        /// The stored percentage is returned only while the status is Syncing or
        /// InitialSyncInProgress and reads as null otherwise, though it stays stored and reappears
        /// if syncing resumes.
        /// </summary>
        public int? PercentComplete
        {
            get
            {
                if (SyncStatus == (int)ContainerSyncStatus.Syncing || SyncStatus == (int)ContainerSyncStatus.InitialSyncInProgress)
                    return _percentComplete;
                return null;
            }
            // The setter also raises IsSyncing, IsSynced and IsError so the progress display and
            // status flags refresh together.
            set
            {
                _percentComplete = value;
                OnPropertyChanged("PercentComplete");
                OnPropertyChanged("IsSyncing");
                OnPropertyChanged("IsSynced");
                OnPropertyChanged("IsError");
            }
        }

        public bool? IsLocal
        {
            get { return _isLocal; }
            set
            {
                _isLocal = value;
                OnPropertyChanged("IsLocal");
            }
        }

        public bool IsFolderTreeEnabled
        {
            get { return _isFolderTreeEnabled; }
            set
            {
                _isFolderTreeEnabled = value;
                OnPropertyChanged("IsFolderTreeEnabled");
            }
        }

        /// <summary>
        /// Setting this to false, for example, makes the resume and pause getters return false and
        /// sets the busy flag to true. All four notifications are raised because the other three
        /// getters depend on this flag.
        /// </summary>
        public bool EnablePEPauseResumeButton
        {
            get { return _enablePEPauseResumeButton; }
            set
            {
                if (_enablePEPauseResumeButton != value)
                {
                    _enablePEPauseResumeButton = value;
                    _canShowPEBusyButton = !value;
                    OnPropertyChanged("EnablePEPauseResumeButton");
                    OnPropertyChanged("CanShowPEResumeButton");
                    OnPropertyChanged("CanShowPEPauseButton");
                    OnPropertyChanged("CanShowPEBusyButton");
                }
            }
        }

        /// <summary>
        /// The AND with the gate means setting this to true while the gate is false still reads as
        /// false until the gate is reopened.
        /// </summary>
        public bool CanShowPEResumeButton
        {
            get { return _enablePEPauseResumeButton && _canShowPEResumeButton; }
            set
            {
                _canShowPEResumeButton = value;
                OnPropertyChanged("CanShowPEResumeButton");
            }
        }

        public bool CanShowPEPauseButton
        {
            get { return _enablePEPauseResumeButton && _canShowPEPauseButton; }
            set
            {
                _canShowPEPauseButton = value;
                OnPropertyChanged("CanShowPEPauseButton");
            }
        }

        /// <summary>
        /// The value stored here is overwritten whenever the gate changes, since the gate setter
        /// writes the inverse of itself into the same field.
        /// </summary>
        public bool CanShowPEBusyButton
        {
            get { return _canShowPEBusyButton; }
            set
            {
                _canShowPEBusyButton = value;
                OnPropertyChanged("CanShowPEBusyButton");
            }
        }

        /// <summary>
        /// Derived from the count; its notification is raised only by the ConflictCount setter.
        /// </summary>
        public bool CanShowConflict
        {
            get { return _conflictCount > 0; }
        }

        public int ConflictCount
        {
            get { return _conflictCount; }
            set
            {
                _conflictCount = value;
                OnPropertyChanged("ConflictCount");
                OnPropertyChanged("ConflictCountString");
                OnPropertyChanged("CanShowConflict");
            }
        }

        public string ConflictCountString
        {
            // The plural is used only above 1: 0 gives "0 Conflict", 1 gives "1 Conflict", 2 gives
            // "2 Conflicts".
            get { return string.Format("{0} " + (_conflictCount > 1 ? "Conflicts" : "Conflict"), _conflictCount); }
        }

        public bool CanShowFailure
        {
            get { return _failureCount > 0; }
        }

        public int FailureCount
        {
            get { return _failureCount; }
            set
            {
                _failureCount = value;
                OnPropertyChanged("FailureCount");
                OnPropertyChanged("FailureCountString");
                OnPropertyChanged("CanShowFailure");
            }
        }

        public string FailureCountString
        {
            // Same rule as the conflict text: 1 gives "1 Issue", 3 gives "3 Issues", and 0 gives
            // "0 Issue".
            get { return string.Format("{0} " + (_failureCount > 1 ? "Issues" : "Issue"), _failureCount); }
        }

        /// <summary>
        /// True only for the raw values 1 and 2, which SyncStatusString shows as "Synchronizing".
        /// </summary>
        public bool IsSyncing
        {
            get
            {
                return this.SyncStatus > 0 && this.SyncStatus < 3;
            }
        }


        /// <summary>
        /// Value 3 is the one SyncStatusString shows as "Synchronized".
        /// </summary>
        public bool IsSynced
        {
            get
            {
                return this.SyncStatus == 3;
            }
        }

        /// <summary>
        /// Value 5 is the one SyncStatusString shows with the prompt to resume and update the
        /// password, which is also the text shown for a status coerced to Error.
        /// </summary>
        public bool IsError
        {
            get
            {
                return this.SyncStatus == 5;
            }
        }


        /// <summary>
        /// Any assigned value is replaced by Error while the container is password-protected and
        /// the password is invalid. Changing the two password fields later does not recompute the
        /// stored status, so SyncStatus must be assigned again to apply them.
        /// </summary>
        public int SyncStatus
        {
            get { return _syncStatus; }
            set
            {
                if (this.IsPasswordProtected == 1 && this.IsPasswordValid == 0)
                {
                    _syncStatus = (Int32)ContainerSyncStatus.Error;
                }
                else
                {
                    _syncStatus = value;
                }

                // Every property that derives from the status is notified here, because none of
                // them has a setter that would notify on its own.
                OnPropertyChanged("SyncStatus");
                OnPropertyChanged("IsSyncing");
                OnPropertyChanged("IsSynced");
                OnPropertyChanged("IsError");
                OnPropertyChanged("isJobExecutionPaused");
                OnPropertyChanged("CanJobBePaused");
                OnPropertyChanged("IsMessageVisible");
                OnPropertyChanged("SyncStatusString");
            }
        }

        public string SyncStatusString
        {
            // Maps the stored status to text: 0 "Paused", 1 and 2 "Synchronizing", 3
            // "Synchronized", 5 the password prompt, and any other value, such as 4, falls through
            // to "Conflict".
            get
            {
                if (_syncStatus == 0)
                {
                    return "Paused";
                }
                else if (_syncStatus == 1)
                {
                    return "Synchronizing";
                }
                else if (_syncStatus == 2)
                {
                    return "Synchronizing";
                }
                else if (_syncStatus == 3)
                {
                    return "Synchronized";
                }
                else if (_syncStatus == 5)
                {
                    return "Stopped, click the resume button to update password";
                }
                else
                {
                    return "Conflict";
                }
            }
            set
            {
                _syncStatusString = value;
            }
        }

        public string ContainerName
        {
            get { return _containerName; }
            set
            {
                _containerName = value;
                OnPropertyChanged("ContainerName");
            }
        }

        public string ContainerNumber
        {
            get { return _containerNumber; }
            set
            {
                _containerNumber = value;
                OnPropertyChanged("ContainerNumber");
            }
        }

        /// <summary>
        /// The noun turns plural only above 1, so 0 and 1 both read "file"; the noun setter raises
        /// its own notification.
        /// </summary>
        public int DocumentsCount
        {
            get { return _documentsCount; }
            set
            {
                _documentsCount = value;
                OnPropertyChanged("DocumentsCount");

                if (_documentsCount > 1)
                {
                    this.DocumentsTextNoun = "files";
                }
                else
                {
                    this.DocumentsTextNoun = "file";
                }
            }
        }

        public string DocumentsTextNoun
        {
            get { return _documentsTextNoun; }
            set
            {
                _documentsTextNoun = value;
                OnPropertyChanged("DocumentsTextNoun");
            }
        }

        /// <summary>
        /// Same plural rule as DocumentsCount: 0 or 1 reads "folder", and 2 or more reads
        /// "folders".
        /// </summary>
        public int FoldersCount
        {
            get { return _foldersCount; }
            set
            {
                _foldersCount = value;
                OnPropertyChanged("FoldersCount");

                if (_foldersCount > 1)
                {
                    this.FolderTextNoun = "folders";
                }
                else
                {
                    this.FolderTextNoun = "folder";
                }
            }
        }

        public string FolderTextNoun
        {
            get { return _folderTextNoun; }
            set
            {
                _folderTextNoun = value;
                OnPropertyChanged("FolderTextNoun");
            }
        }

        /// <summary>
        /// Holds a Enum.SelectionState value as an int; CheckSelection writes it after summarizing
        /// the folders.
        /// </summary>
        public int SelectionState
        {
            get { return _selectionstate; }
            set
            {
                _selectionstate = value;
                OnPropertyChanged("SelectionState");
            }
        }

        public int AccessibilityType
        {
            get { return _accessibilityType; }
            set
            {
                _accessibilityType = value;
                OnPropertyChanged("AccessibilityType");
            }
        }

        public bool IsSyncingAllFolders
        {
            get { return _isSyncingAllFolders; }
            set
            {
                _isSyncingAllFolders = value;
                OnPropertyChanged("IsSyncingAllFolders");
            }
        }

        public bool IsSyncingLatestFolder
        {
            get { return _isSyncingLatestFolder; }
            set
            {
                _isSyncingLatestFolder = value;
                OnPropertyChanged("IsSyncingLatestFolder");
            }
        }

        public bool ShowIncorrectPasswordMsg
        {
            get { return _showIncorrectPasswordMsg; }
            set
            {
                _showIncorrectPasswordMsg = value;
                OnPropertyChanged("ShowIncorrectPasswordMsg");
            }
        }

        public FolderViewModel LatestdocumentFolder
        {
            get { return _latestDocumentFolder; }
            set
            {
                _latestDocumentFolder = value;
                OnPropertyChanged("LatestdocumentFolder");
            }
        }

        public ICommand SyncAllFoldersCommand
        {
            get
            {
                return _syncAllFoldersCommand;
            }
            set
            {
                _syncAllFoldersCommand = value;
                OnPropertyChanged("SyncAllFoldersCommand");

            }
        }

        public ICommand SyncLatestFolderCommand
        {
            get
            {
                return _syncLatestFolderCommand;
            }
            set
            {
                _syncLatestFolderCommand = value;
                OnPropertyChanged("SyncLatestFolderCommand");

            }
        }

        /// <summary>
        /// Visible while syncing or while folder initialization runs; both the SyncStatus and
        /// IsFolderInit setters raise its notification.
        /// </summary>
        public bool IsMessageVisible
        {
            get
            {
                return this.IsSyncing || this.IsFolderInit;
            }
        }

        /// <summary>
        /// Initialization takes precedence: while IsFolderInit is true the initialization tooltip
        /// is shown even if a sync is also running.
        /// </summary>
        public string BusyToolTipMsg
        {
            get
            {
                if (this.IsFolderInit)
                {
                    return StringTable.InitializationInProgressTooltip;
                }
                else
                {
                    return "Sync in progress. Please wait.";
                }
            }
        }

        /// <summary>
        /// Initialization text wins whenever IsFolderInit is true, the sync text appears only while
        /// syncing without initialization, and otherwise the result is empty.
        /// </summary>
        public string SyncProgressDesc
        {
            get
            {
                if (this.IsSyncing)
                {
                    if (this.IsFolderInit)
                    {
                        return StringTable.InitializationInProgress;
                    }
                    else
                    {
                        return StringTable.SyncInProgress;
                    }
                }
                else if (this.IsFolderInit)
                {
                    return StringTable.InitializationInProgress;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Raises the notifications for the three properties that read this flag, so bindings
        /// refresh when job events change it.
        /// </summary>
        public bool IsFolderInit
        {
            get { return _isFolderInit; }
            set
            {
                _isFolderInit = value;
                OnPropertyChanged("IsFolderInit");
                OnPropertyChanged("IsMessageVisible");
                OnPropertyChanged("SyncProgressDesc");
                OnPropertyChanged("BusyToolTipMsg");
            }
        }

        #endregion

        #region Commands
        public ICommand SyncStatusCommand
        {
            get
            {
                return _syncStatusCommand;
            }
            set
            {
                _syncStatusCommand = value;
                OnPropertyChanged("SyncStatusCommand");
            }
        }

        public ICommand SelectFolderCommand
        {
            get
            {
                return _selectFolderCommand;
            }
            set
            {
                _selectFolderCommand = value;
                OnPropertyChanged("SelectFolderCommand");
            }
        }

        public ICommand PauseSyncCommand
        {
            get
            {
                return _pauseSyncCommand;
            }
            set
            {
                _pauseSyncCommand = value;
                OnPropertyChanged("PauseSyncCommand");
            }
        }

        public ICommand StopSyncCommand
        {
            get
            {
                return _stopSyncCommand;
            }
            set
            {
                _stopSyncCommand = value;
                OnPropertyChanged("StopSyncCommand");
            }
        }
        public ICommand OpenWebCommand
        {
            get
            {
                return _openwebCommand;
            }
            set
            {
                _openwebCommand = value;
                OnPropertyChanged("OpenWebCommand");
            }
        }
        public ICommand OpenFailureCommand
        {
            get
            {
                return _openFailureCommand;
            }
            set
            {
                _openFailureCommand = value;
                OnPropertyChanged("OpenFailureCommand");
            }
        }

        public ICommand OpenConflictCommand
        {
            get
            {
                return _openConflictCommand;
            }
            set
            {
                _openConflictCommand = value;
                OnPropertyChanged("OpenConflictCommand");
            }
        }

        public ICommand ShowFoldersCommand
        {
            get
            {
                return _showFoldersCommand;
            }
            set
            {
                _showFoldersCommand = value;
                OnPropertyChanged("ShowFoldersCommand");
            }
        }

        public ICommand ContainerSelectedCommand
        {
            get
            {
                return _containerselectedCommand;
            }
            set
            {
                _containerselectedCommand = value;
                OnPropertyChanged("ContainerSelectedCommand");
            }
        }

        public ICommand CancelProjectPasswordCommand
        {
            get
            {
                return _cancelProjectPasswordCommand;
            }
            set
            {
                _cancelProjectPasswordCommand = value;
                OnPropertyChanged("CancelProjectPasswordCommand");
            }
        }

        public ICommand ExecuteProjectPasswordCommand
        {
            get
            {
                return _executeProjectPasswordCommand;
            }
            set
            {
                _executeProjectPasswordCommand = value;
                OnPropertyChanged("ExecuteProjectPasswordCommand");
            }
        }

        /// <summary>
        /// The password is held as a plain string and is raised on change so that the bound
        /// password field and the password commands see the same value.
        /// </summary>
        public string ProjectPassword
        {
            get
            {
                return _projectPassword;
            }
            set
            {
                _projectPassword = value;
                OnPropertyChanged("ProjectPassword");
            }
        }

        public bool EnablePassword
        {
            get { return _enablePassword; }
            set
            {
                _enablePassword = value;
                OnPropertyChanged("EnablePassword");
            }
        }

        public bool PasswordVerified
        {
            get { return _passwordVerified; }
            set
            {
                _passwordVerified = value;
                OnPropertyChanged("PasswordVerified");
            }
        }

        public int IsPasswordValid
        {
            get
            {
                return _isPasswordValid;
            }
            set
            {
                _isPasswordValid = value;
                this.OnPropertyChanged("IsPasswordValid");
            }
        }

        public int UserRoleID
        {
            get
            {
                return _userRoleID;
            }
            set
            {
                _userRoleID = value;
                OnPropertyChanged("UserRoleID");
            }
        }

        public int IsGuestProject
        {
            get
            {
                return _isGuestProject;
            }
            set
            {
                _isGuestProject = value;
                OnPropertyChanged("IsGuestProject");
            }
        }

        public int ShareAccessType
        {
            get
            {
                return _shareAccessType;
            }
            set
            {
                _shareAccessType = value;
                OnPropertyChanged("ShareAccessType");
            }
        }

        /// <summary>
        /// Together with IsPasswordValid it drives the Error coercion in SyncStatus; it must be
        /// assigned before the status to take effect.
        /// </summary>
        public int IsPasswordProtected
        {
            get
            {
                return _isPasswordProtected;
            }
            set
            {
                _isPasswordProtected = value;
                OnPropertyChanged("isPasswordProtected");
            }
        }

        public bool IsOwner
        {
            get { return _isOwner; }
            set
            {
                _isOwner = value;
                OnPropertyChanged("IsOwner");
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Loads one page on a thread-pool task. Each returned folder is wrapped with
        /// CheckSelection as its callback, and a trailing placeholder is added while more pages
        /// remain. The page is then merged into Folders. For example, if page 1 returns three
        /// folders with NextPage 2, Folders becomes those three plus a placeholder. If page 2 then
        /// returns two folders with NextPage 0, they are merged in and no new placeholder is added.
        /// </summary>
        private void LoadChildren()
        {

            Task.Factory.StartNew(() =>
            {
                // Once a page reports NextPage 0 or below, further calls do nothing, including
                // calls from a placeholder that is still on screen.
                if (nextpage > 0)
                {
                    this.IsBusy = true;
                    try
                    {

                    List<FolderViewModel> folders = new List<FolderViewModel>();

                    // The sort type is always Default; the hidden-latest-document flag and the
                    // container type are passed so the helper can shape the page.
                    var resultset = new FolderHelper().GetFolders(ContainerId, ContainerType, this.IsLatestDocumentHidden, (int)FolderSortType.Default, nextpage);

                    if (resultset != null && resultset.Folders != null && resultset.Folders.Any())
                    {
                        resultset.Folders.ToList().ForEach(f =>
                        {
                            folders.Add(new FolderViewModel(f, this.ContainerType, null, this.CheckSelection));
                        });

                        // nextpage advances only when rows came back, so an empty page leaves it
                        // where it was.
                        nextpage = resultset.NextPage;
                    }

                    // An empty page removes every placeholder row from the list, so no further
                    // paging row remains.
                    if (folders.Any() == false)
                    {
                        Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>()).Where(f => !f.IsPlaceholderItem));
                    }
                    else if (nextpage > 0)
                    {
                        // The placeholder has no folder data and type 0, and it carries
                        // LoadChildren as its paging callback so that requesting it loads the
                        // following page.
                        folders.Add(new FolderViewModel(null, 0, null, null, LoadChildren));
                    }

                    // The existing rows, minus any flagged HasRecycled, come first and the new
                    // page follows; Distinct keeps the first of any equal pair, so an existing row
                    // wins over a matching new one.
                    Folders = new ObservableCollection<FolderViewModel>((Folders ?? new ObservableCollection<FolderViewModel>())
                        .Where(p => p.HasRecycled == false)
                        .Concat(folders)
                        .Distinct(new FolderViewModelComparer()));

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // IsBusy is cleared in finally, so the busy state ends whether or not the
                        // page loaded.
                        this.IsBusy = false;
                    }

                }
            });
        }

        /// <summary>
        /// Called back by folder rows after their selection changes. If every folder is
        /// NotSelected, the container becomes NotSelected with IsLocal true; if every folder is
        /// Selected, it becomes Selected with IsLocal false; any mix gives PartialSelected with
        /// IsLocal null. For example, Selected, NotSelected, Selected is a mix. The matching
        /// SelectiveChangeManager list receives the container in each case.
        /// </summary>
        private void CheckSelection()
        {
            IsLocal = null;
            bool isLocal = true;
            // An empty folder list finds nothing here, so it counts as all NotSelected and takes
            // the first branch.
            foreach (var fvm in Folders)
            {
                if (fvm.SelectionState != (int)Enum.SelectionState.NotSelected)
                {
                    isLocal = false;
                    break;
                }
            }

            if (isLocal)
            {
                SelectionState = (int)Enum.SelectionState.NotSelected;
                IsLocal = true;
                SelectiveChangeManager.AddSelectedContainerList(this);
                return;
            }

            bool isCloud = true;
            // Reached only when at least one folder is selected in some way; any folder that is
            // not fully Selected rules out the all-selected case.
            foreach (var fvm in Folders)
            {
                if (fvm.SelectionState != (int)Enum.SelectionState.Selected)
                {
                    isCloud = false;
                    break;
                }
            }

            if (isCloud)
            {
                IsLocal = false;
                SelectionState = (int)Enum.SelectionState.Selected;
                SelectiveChangeManager.AddRemoveContainerList(this);
                return;
            }

            // Neither uniform case held, so the container is registered as partially selected.
            IsLocal = null;
            SelectionState = (int)Enum.SelectionState.PartialSelected;
            SelectiveChangeManager.AddPartialContainerList(this);

        }

        /// <summary>
        /// Wraps the latest-document folder in a row of container type 0, built from a
        /// LatestDocumentFolderInfo that pairs the folder id with the container id.
        /// </summary>
        private void InitailizeLatestDocumentFolder(int latestDocumentFolderId, int containerId)
        {
            LatestdocumentFolder = new FolderViewModel(new LatestDocumentFolderInfo(latestDocumentFolderId, containerId), 0);
        }

        #endregion
    }

    /// <summary>
    /// Two rows are equal when their ContainerIds match, and the id itself serves as the hash,
    /// which is consistent with that equality; no other field is compared.
    /// </summary>
    public class ContainerViewModelComparer : IEqualityComparer<ContainerViewModel>
    {
        public bool Equals(ContainerViewModel x, ContainerViewModel y)
        {
            return x.ContainerId == y.ContainerId;
        }

        public int GetHashCode(ContainerViewModel obj)
        {
            return obj.ContainerId;
        }
    }

}

/*
 * Keeps a name-sorted, bindable list of sync containers, with their folder and file counts,
 * pause/resume button state, conflict and failure counts and overall progress. Reset clears the
 * list and starts GetContainers, which loads rows on background tasks. A load applies its result
 * only if no later Reset has raised loadVersion in the meantime. After the first load,
 * EventManager events keep the list current: status changes add, refresh or remove rows,
 * notification events refresh or clear counts, and login or sync completion reloads everything.
 * The Containers setter re-sorts every non-empty collection assigned to it, so rows stay ordered
 * by ContainerName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Constants;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.JobExecutors;
using Dalnotix.Synchronization.Framework.Storage;
using Dalnotix.Synchronization.Interfaces;
using Dalnotix.Synchronization.ViewModels.Virtualization;
using Dalnotix.Synchronization.Common.Framework;

namespace Dalnotix.Synchronization.ViewModels
{
    public class SyncContainersViewModel : BaseViewModel
    {

        #region Fields

        /// <summary>
        /// Backing fields for the two heading properties.
        /// </summary>
        public string addContainerHeading;
        public string containerCountHeading;
        private int containerCount;
        private ObservableCollection<ContainerViewModel> containers;
        private string filter;
        /// <summary>
        /// Set to 1 by Reset and to 0 once a load returns at least one container. A placeholder row
        /// is appended only while it is above 0 after a non-empty load.
        /// </summary>
        int nextPage = 1;
        /// <summary>
        /// Bumped by Reset under containersLock. Each GetContainers call captures it at the start
        /// and discards its result if the value has changed by the time it finishes.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Serializes the version bump in Reset with the version check and list swap in
        /// GetContainers.
        /// </summary>
        private readonly object containersLock = new object();
        private string containersName;
        private string containersNamePlural;
        private int percentComplete;
        private bool showProgress;
        private bool isEmpty;
        private ICommand settingsCommand;
        private ICommand addContainerCommand;
        private ICommand localPathCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SyncContainersViewModel()
        {
            // In the designer nothing is set up, so Containers stays null and no event handlers
            // are attached.
            if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                Containers = new ObservableCollection<ContainerViewModel>();
                SettingsCommand = new InvokeSettingsCommand();
                AddContainerCommand = new InvokeAddContainerCommand();
                LocalPathCommand = new OpenLocalPathCommand();
                ContainersName = new ContainerHelper().ContainerName;
                ContainersNamePlural = new ContainerHelper().ContainerNamePlural;
                // Heading is the plural container name in upper case, prefixed with "ADD ".
                AddContainerHeading = "ADD " + ContainersNamePlural.ToUpper();
                EventManager.NotificationAdded += (o, e) => updateConflictFailureInfo(e);                
                EventManager.NotificationDeleted += (o, e) => updateConflictFailureInfo(e);
                // An ignore-all event resets the failure counts of the listed containers.
                EventManager.NotificationsIgnored += (o, e) => updateNotifications(e);
                // Every status event first refreshes the total count and IsEmpty. It then takes
                // one of several paths: a pause change returns early, an invalid password flags
                // the row and continues, and the Status value picks add/refresh, refresh, or
                // remove.
                EventManager.ContainerStatusChanged += (o, e) =>
                    {
                        var containerStatus = e;
                        if (containerStatus == null) return;

                        var count = new SyncContainerHelper().GetContainerCount();
                        var qm = WorkerQueueManager.Instance.QueueManager;

                        ContainerCount = count;
                        IsEmpty = count == 0;
                        // After a pause change, the row shows Paused if the resume button is now
                        // visible. Otherwise it takes the queue manager's status for the project,
                        // and the status branches below are skipped.
                        if (containerStatus.ChangeType == ContainerStatusUpdateType.Paused)
                        {
                            var container = Containers.FirstOrDefault(p => p.ContainerId == containerStatus.ContainerId);

                            if (container != null)
                            {
                                updatePauseResumeState(container, qm, containerStatus.ContainerId);
                                updateConflictFailureInfo(container, qm, containerStatus.ContainerId);
                                if (container.CanShowPEResumeButton)
                                    container.SyncStatus = SyncContainerStatus.Paused;
                                else
                                    container.SyncStatus = qm.GetProjectSyncStatus(containerStatus.ContainerId);
                            }

                            return;
                        }
                        else if (containerStatus.ChangeType == ContainerStatusUpdateType.ContainerPasswordStatus && containerStatus.PasswordValid == ContainerPasswordValidationStatus.Invalid)
                        {
                            var container = Containers.FirstOrDefault(p => p.ContainerId == containerStatus.ContainerId);

                            if (container != null)
                            {
                                container.IsPasswordValid = ContainerPasswordValidationStatus.Invalid;
                                if (!qm.IsProjectPaused(containerStatus.ContainerId))
                                    new ChangeSyncStatusCommand().Execute(container);
                            }
                        }

                        // An Active status refreshes the existing row. If no row exists yet, one
                        // is built from the stored container and merged into the list.
                        if (containerStatus.Status == SyncContainerStatus.Active)
                        {

                            var existingContainer = Containers.FirstOrDefault(p => p.ContainerId == containerStatus.ContainerId);
                            if (existingContainer != null)
                            {
                                existingContainer.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(existingContainer.ContainerId);
                                existingContainer.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(existingContainer.ContainerId);
                                existingContainer.SyncStatus = containerStatus.Status;
                                updatePauseResumeState(existingContainer, qm, containerStatus.ContainerId);
                                updateConflictFailureInfo(existingContainer, qm, containerStatus.ContainerId);
                            }
                            else
                            {
                                // If the container is not found in storage, the event adds
                                // nothing.
                                var containerEntity = new SyncContainerHelper().GetContainerById((int)containerStatus.ContainerId);

                                if (containerEntity != null)
                                {
                                    var container = new ContainerViewModel(containerEntity);
                                    //Folder Count--------------------
                                    container.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(containerEntity.ContainerId);
                                    //DOcuments Count-----------------
                                    container.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(containerEntity.ContainerId);
                                    container.SyncStatus = containerStatus.Status;
                                    updatePauseResumeState(container, qm, containerStatus.ContainerId);
                                    updateConflictFailureInfo(container, qm, containerStatus.ContainerId);

                                    // Distinct keeps the first of any rows the comparer treats as
                                    // equal, so an existing row wins over the new one. The setter
                                    // then re-sorts by name.
                                    Containers = new ObservableCollection<ContainerViewModel>(Containers.Concat(new List<ContainerViewModel>() { container }).Distinct(new ContainerViewModelComparer()));
                                }
                            }
                        }
                        else if (containerStatus.Status > SyncContainerStatus.Unknown)
                        {
                            var container = Containers.FirstOrDefault(p => p.ContainerId == containerStatus.ContainerId);

                            if (container != null)
                            {
                                var containerEntity = new SyncContainerHelper().GetContainerById((int)containerStatus.ContainerId);
                                if (containerEntity != null)
                                {
                                    // The stored status is preferred over the event's. The row is
                                    // busy while Downloading or Syncing, or while its folder init
                                    // flag is set.
                                    container.IsBusy = containerEntity.SyncStatus == SyncContainerStatus.Downloading || containerEntity.SyncStatus == SyncContainerStatus.Syncing || container.IsFolderInit ? true : false;
                                    container.SyncStatus = containerEntity.SyncStatus;

                                }
                                else
                                {
                                    container.IsBusy = containerStatus.Status == SyncContainerStatus.Downloading || containerStatus.Status == SyncContainerStatus.Syncing || container.IsFolderInit ? true : false;
                                    container.SyncStatus = containerStatus.Status;
                                }
                                updatePauseResumeState(container, qm, containerStatus.ContainerId);
                                updateConflictFailureInfo(container, qm, containerStatus.ContainerId);
                                container.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(containerStatus.ContainerId);
                                container.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(containerStatus.ContainerId);
                                // An empty name in the event keeps the current name.
                                container.ContainerName = string.IsNullOrEmpty(containerStatus.ContainerName) ? container.ContainerName : containerStatus.ContainerName;
                                // The event's percentage is applied only while Syncing; otherwise
                                // the previous value is kept.
                                container.PercentComplete = containerStatus.Status == SyncContainerStatus.Syncing ? containerStatus.Percentage : container.PercentComplete;

                                // Recomputes the aggregate progress now that this row's busy flag
                                // and percentage may have changed.
                                UpdatePercentage();
                            }
                        }
                        else
                        {
                            // Unknown or lower statuses drop the container's row. A new collection
                            // is assigned so that bindings see the change.
                            Containers = new ObservableCollection<ContainerViewModel>(Containers.Where(p => p.ContainerId != containerStatus.ContainerId));
                        }
                    };
                // The first load runs only when the queue manager exists. Filter is normally still
                // null here, so the setter does nothing and the explicit Reset performs the load.
                if (WorkerQueueManager.Instance != null && WorkerQueueManager.Instance.QueueManager != null)
                {
                    Filter = null;
                    IsEmpty = new SyncContainerHelper().GetContainerCount() == 0;
                    Reset();
                }

                EventManager.UserStatusChanged += onUserStatusChanged;
            }
        }

        #endregion

        #region Properties

        public string AddContainerHeading
        {
            get { return addContainerHeading; }
            set { addContainerHeading = value; OnPropertyChanged("AddContainerHeading"); }
        }

        public string ContainersCountHeading
        {
            get { return containerCountHeading; }
            set { containerCountHeading = value; OnPropertyChanged("ContainersCountHeading"); }
        }

        /// <summary>
        /// The setter also rewrites the count heading. For example, 3 gives "3 &lt;plural&gt;
        /// selected for sync", 0 gives "No &lt;plural&gt; selected for sync", and 1 (or any
        /// negative value) uses the singular name.
        /// </summary>
        public int ContainerCount
        {
            get { return containerCount; }
            set
            {
                containerCount = value;
                OnPropertyChanged("ContainerCount");

                if (containerCount > 1)
                {
                    ContainersCountHeading = string.Format("{0} {1} selected for sync", containerCount, ContainersNamePlural);
                }
                else if (containerCount == 0)
                {
                    ContainersCountHeading = string.Format("No {0} selected for sync", ContainersNamePlural);
                }
                else
                {
                    ContainersCountHeading = string.Format("{0} {1} selected for sync", containerCount, ContainersName);
                }
            }
        }

        /// <summary>
        /// Starts two independent tasks. One refreshes ContainerCount. The other builds one page of
        /// rows for the current filter and merges it into Containers, but only if the captured
        /// version is still current.
        /// </summary>
        private void GetContainers()
        {
            var version = loadVersion;
            Task.Factory.StartNew(() => ContainerCount = new SyncContainerHelper().GetContainerCount());

            Task.Factory.StartNew(() =>
            {
                // IsBusy stays true until the merge step finishes, even when the result is
                // discarded.
                IsBusy = true;
                var containers = new List<ContainerViewModel>();

                // Get containers from database.
                var containerEntities = new SyncContainerHelper().GetContainers(nextPage, Filter);

                var qm = WorkerQueueManager.Instance.QueueManager;

                if (containerEntities != null && containerEntities.Any())
                {
                    // Rows are built in parallel, so the shared list is locked on every Add. The
                    // order in which rows are added is not fixed, but the Containers setter sorts
                    // them afterwards.
                    Parallel.ForEach(containerEntities, (Action<IContainer>)((c) =>
                    {
                        var container = new ContainerViewModel(c);
                        //Folder Count-------------------
                        container.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(c.ContainerId);
                        //Files Count--------------------
                        container.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(c.ContainerId);
                        updatePauseResumeState(container, qm, c.ContainerId);
                        updateConflictFailureInfo(container, qm, c.ContainerId);

                        lock (containers)
                        {
                            containers.Add(container);
                        }
                    }));

                    nextPage = 0;
                }

                lock (containersLock)
                {
                    if (version == loadVersion)
                    {
                        // An empty result removes placeholder rows and keeps the other rows.
                        if (!containers.Any())
                        {
                            Containers = new ObservableCollection<ContainerViewModel>(Containers.Where(p => !p.IsPlaceholderItem));
                        }
                        else if (nextPage > 0)
                        {
                            containers.Add(new ContainerViewModel(new PlaceHolderRefresh(GetContainers)));
                        }

                        // Rows marked HasRecycled are dropped, and the new rows are appended. Rows
                        // that duplicate existing ones are removed, with the earlier row kept.
                        Containers = new ObservableCollection<ContainerViewModel>(Containers.Where(p => !p.HasRecycled).Concat(containers).Distinct(new ContainerViewModelComparer()));
                    }
                }

                IsBusy = false;
            });
        }

        /// <summary>
        /// A non-empty collection is replaced by a new one ordered by ContainerName, so the
        /// caller's instance is not the one stored. Null and empty collections are stored as given.
        /// </summary>
        public ObservableCollection<ContainerViewModel> Containers
        {
            get { return containers; }
            set
            {
                if (value != null && value.Count > 0)
                {
                    var containerCollection = value.OrderBy(x => x.ContainerName);
                    containers = new ObservableCollection<ContainerViewModel>(containerCollection);
                }
                else
                {
                    containers = value;
                }
                OnPropertyChanged("Containers");
            }
        }

        /// <summary>
        /// Only a real change is stored. It raises the change notification and reloads the list
        /// from the first page.
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set
            {
                if (filter != value)
                {
                    filter = value;
                    OnPropertyChanged("Filter");
                    Reset();
                }
            }
        }

        public string ContainersName
        {
            get { return containersName; }
            set { containersName = value; OnPropertyChanged("ContainersName"); }
        }

        public string ContainersNamePlural
        {
            get { return containersNamePlural; }
            set { containersNamePlural = value; OnPropertyChanged("ContainersNamePlural"); }
        }

        public int PercentComplete
        {
            get { return percentComplete; }
            set { percentComplete = value; OnPropertyChanged("PercentComplete"); }
        }

        public bool ShowProgress
        {
            get { return showProgress; }
            set { showProgress = value; OnPropertyChanged("ShowProgress"); }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
            set { isEmpty = value; OnPropertyChanged("IsEmpty"); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Averages PercentComplete over busy rows, counting null as 0 and using integer division.
        /// A sum of exactly 100 is replaced by 0 before dividing. For example, 40 and 80 give 120 /
        /// 2 = 60, while 50 and 50 give 0.
        /// </summary>
        private void UpdatePercentage()
        {
            // The query is deferred, so each Any and Count call re-reads Busy flags from the
            // current Containers.
            var containers = Containers.Where(p => p.IsBusy);

            if (containers.Any())
            {
                int percent = 0;
                containers.ToList().ForEach(c => percent += c.PercentComplete.HasValue ? c.PercentComplete.Value : 0);
                PercentComplete = (percent == 100 ? 0 : percent) / containers.Count();
            }
            else
            {
                PercentComplete = 0;
            }

            // The bar is shown whenever at least one row is busy.
            ShowProgress = containers.Any();
        }

        /// <summary>
        /// Clears the list and starts a fresh load. Because the version is raised first, any load
        /// still running will discard its result.
        /// </summary>
        private void Reset()
        {
            nextPage = 1;

            lock (containersLock)
            {
                loadVersion++;
                Containers = new ObservableCollection<ContainerViewModel>();
            }

            GetContainers();
        }

        public ICommand SettingsCommand
        {
            get { return settingsCommand; }
            set { settingsCommand = value; OnPropertyChanged("SettingsCommand"); }
        }

        public ICommand AddContainerCommand
        {
            get { return addContainerCommand; }
            set { addContainerCommand = value; OnPropertyChanged("AddContainerCommand"); }
        }

        public ICommand LocalPathCommand
        {
            get { return localPathCommand; }
            set { localPathCommand = value; OnPropertyChanged("LocalPathCommand"); }
        }

        #endregion

        #region Pause/Resume
        /// <summary>
        /// Exactly one button flag ends up true. Resume is shown when the project can be paused and
        /// is paused, Pause when it can be paused and is not, and Busy when it cannot be paused.
        /// </summary>
        private void updatePauseResumeState(ContainerViewModel vm, IProjectQueueManager qm, long containerId)
        {
            vm.CanShowPEResumeButton = qm.CanProjectExecutionBePaused(containerId) && qm.IsProjectPaused(containerId);
            vm.CanShowPEPauseButton = qm.CanProjectExecutionBePaused(containerId) && !qm.IsProjectPaused(containerId);
            vm.CanShowPEBusyButton = !vm.CanShowPEPauseButton && !vm.CanShowPEResumeButton;
        }
        #endregion
        #region Conflict
        /// <summary>
        /// Reads both counts from the notification store for this container. The queue manager
        /// argument is not used.
        /// </summary>
        private void updateConflictFailureInfo(ContainerViewModel vm, IProjectQueueManager qm, long containerId)
        {
            int conflictCount = new NotificationHelper().GetConflictNotificationCount(containerId);
            int failureCount = new NotificationHelper().GetFailedNotificationCount(containerId);

            vm.ConflictCount = conflictCount;
            vm.FailureCount = failureCount;
        }

        /// <summary>
        /// Handles notification added or deleted events. Arguments of another type, or events for
        /// containers not in the list, are ignored. Otherwise both counts are re-read for the
        /// matching row.
        /// </summary>
        void updateConflictFailureInfo(EventArgs ea)
        {
            var notification = ea as NotificationEventArgs;
            if (notification == null)
                return;

            int counted = Containers.Count(x => x.ContainerId == notification.ContainerId);

            if (counted <= 0)
                return;

            var vm = Containers.First(x => x.ContainerId == notification.ContainerId);
            if (vm != null)
            {
                int conflictCount = new NotificationHelper().GetConflictNotificationCount(notification.ContainerId);
                int failureCount = new NotificationHelper().GetFailedNotificationCount(notification.ContainerId);

                vm.ConflictCount = conflictCount;
                vm.FailureCount = failureCount;
            }
        }

        /// <summary>
        /// Handles ignore-all events by setting FailureCount to 0 on each listed container that has
        /// a row. ConflictCount is left unchanged, and ids without a row are skipped.
        /// </summary>
        void updateNotifications(EventArgs ea)
        {
            var dea = ea as IgnoreAllNotificationEventArgs;
            if (dea == null)
                return;

            int counted = Containers.Count;
            if (counted <= 0)
                return;

            foreach (int containerId in dea.ContainerIdList)
            {
                var vm = Containers.FirstOrDefault(x => x.ContainerId == containerId);
                if (vm != null)
                {
                    vm.FailureCount = 0;
                }
            }
        }
        #endregion
        #region UserChangesManager

        /// <summary>
        /// Logging in or finishing a sync reloads the list with no filter. If a filter was set,
        /// clearing it already triggers a Reset, and the explicit Reset then makes that first load
        /// stale.
        /// </summary>
        void onUserStatusChanged(object sender, EventArgs e)
        {
            var notification = e as UserStatusChangedEventArgs;
            if (notification == null)
                return;

            var refresh = notification.Status == LoginState.LoggedIn || notification.Status == LoginState.SyncComplete;

            if (refresh)
            {
                Filter = null;
                IsEmpty = new SyncContainerHelper().GetContainerCount() == 0;
                Reset();
            }
        }
        #endregion
    }
}

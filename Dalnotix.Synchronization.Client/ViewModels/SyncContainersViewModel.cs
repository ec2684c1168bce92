/*
 * Keeps the list of sync containers shown in the UI. Rows are loaded from SyncContainerHelper on
 * background tasks, and each is enriched with local folder and file counts, pause/resume state,
 * and conflict and failure counts. Reset clears the list, bumps loadVersion under containersLock
 * and starts GetContainers, which discards its results if another Reset ran in the meantime.
 * EventManager handlers registered in the constructor then patch individual entries as statuses,
 * notifications and container names change. The Containers setter re-sorts any non-empty list by
 * name into a new collection, so handlers rebuild the list instead of editing it in place.
 */
namespace Dalnotix.Synchronization.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Alphaleonis.Win32.Filesystem;

    using Dalnotix.Synchronization.Commands;
    using Dalnotix.Synchronization.Command;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using Dalnotix.Synchronization.Framework;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.Framework.JobExecutors;
    using Dalnotix.Synchronization.ViewModels.Virtualization;
    #endregion

    public class SyncContainersViewModel : BaseViewModel
    {
        #region Member Variables

        public string addContainerHeading;

        private int containerCount;

        /// <summary>
        /// Page number passed to GetContainers; Reset sets it back to 1, and a load that returns
        /// rows sets it to 0.
        /// </summary>
        private int nextPage = 1;

        /// <summary>
        /// Incremented by each Reset; a load only publishes its results if this value still equals
        /// the one it captured when it started.
        /// </summary>
        private int loadVersion;

        /// <summary>
        /// Guards loadVersion changes together with replacing Containers, so the version check and
        /// the publish in GetContainers cannot interleave with a Reset.
        /// </summary>
        private readonly object containersLock = new object();

        private ObservableCollection<ContainerViewModel> containers;

        private string filter;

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

        public SyncContainersViewModel()
        {
            // In a designer nothing is created or subscribed, so Containers and the commands stay
            // null.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                return;
            }

            this.Containers = new ObservableCollection<ContainerViewModel>();
            this.SettingsCommand = new InvokeSettingsCommand();
            this.AddContainerCommand = new InvokeAddContainerCommand();
            this.LocalPathCommand = new OpenLocalPathCommand();
            this.ContainersName = new ContainerHelper().ContainerName;
            this.ContainersNamePlural = new ContainerHelper().ContainerNamePlural;
            // The heading uses the plural container name in upper case, e.g. plural "Sites" gives
            // "ADD SITES".
            this.AddContainerHeading = "ADD " + this.ContainersNamePlural.ToUpper();

            // Applies a renamed container term to the heading and both name properties; events
            // with a null ContainerName are ignored.
            EventManager.OnContainerNameSet += (o, e) =>
                {
                    if (e != null && e.ContainerName != null)
                    {
                        this.AddContainerHeading = "ADD " + e.ContainerNamePlural.ToUpper();
                        this.ContainersName = e.ContainerName;
                        this.ContainersNamePlural = e.ContainerNamePlural;
                    }
                };

            // Notification add and delete events only refresh the conflict and failure counts of
            // the affected container.
            EventManager.NotificationAdded += (o, e) =>
            {
                this.updateConflictFailureInfo(e);
            };

            EventManager.NotificationDeleted += (o, e) =>
            {
                this.updateConflictFailureInfo(e);
            };

            EventManager.NotificationsDeleted += (o, e) =>
            {
                this.updateConflictFailureInfo(e);
            };

            // Ignoring notifications zeroes failure counts for the listed containers instead of
            // re-querying them.
            EventManager.NotificationsIgnored += (o, e) =>
            {
                this.updateNotifications(e);
            };

            EventManager.ContainerStatusChanged += (o, e) =>
                {
                    if (e != null)
                    {
                        // Every status event first refreshes the overall count and the empty flag,
                        // whatever the change type.
                        var containerCount = new SyncContainerHelper().GetContainerCount();
                        var queueMgr = WorkerQueueManager.Instance.QueueManager;
                        this.ContainerCount = containerCount;

                        this.IsEmpty = containerCount == 0;

                        // Pause/resume changes touch only the matching entry and return before the
                        // status branches below, so folder counts and percentages are not
                        // refreshed for them.
                        if (e.ChangeType == ContainerStatusUpdateType.PauseResume)
                        {
                            // Just want to update the pause/resume info
                            var cvm = this.Containers.FirstOrDefault(p => p.ContainerId == e.ContainerId);
                            if (cvm != null)
                            {
                                this.updatePauseResumeState(cvm, queueMgr, e.ContainerId);
                                this.updateConflictFailureInfo(cvm, queueMgr, e.ContainerId);
                                // When the resume button is shown the project is paused, so the
                                // displayed status is forced to 0 rather than read from the queue
                                // manager.
                                if(cvm.CanShowPEResumeButton)
                                {
                                    cvm.SyncStatus = 0;
                                }
                                else
                                {
                                    cvm.SyncStatus = queueMgr.GetProjectSyncStatus(e.ContainerId);
                                }
                            }
                            return;
                        }

                        // Status 1: an existing entry gets fresh counts and the new status, while
                        // an unknown container is loaded from storage and added to the list.
                        if (e.Status == 1)
                        {
                            var cont = this.Containers.FirstOrDefault(p => p.ContainerId == e.ContainerId);
                            if (cont != null)
                            {
                                cont.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(cont.ContainerId);
                                cont.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(cont.ContainerId);
                                cont.SyncStatus = e.Status;

                                this.updatePauseResumeState(cont, queueMgr, e.ContainerId);
                                this.updateConflictFailureInfo(cont, queueMgr, e.ContainerId);
                            }
                            else
                            {
                                var containerInfo = new SyncContainerHelper().GetContainerById((int)e.ContainerId);
                                if (containerInfo != null)
                                {
                                    var newContainer = new ContainerViewModel(containerInfo);
                                    newContainer.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(containerInfo.ContainerId);
                                    newContainer.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(containerInfo.ContainerId);
                                    newContainer.SyncStatus = e.Status;

                                    this.updatePauseResumeState(newContainer, queueMgr, e.ContainerId);
                                    this.updateConflictFailureInfo(newContainer, queueMgr, e.ContainerId);

                                    // The new entry is appended and the list rebuilt; Distinct
                                    // with the comparer keeps the first of any equal items, and
                                    // the setter re-sorts by name.
                                    this.Containers =
                                        new ObservableCollection<ContainerViewModel>(
                                            this.Containers.Concat(
                                                new List<ContainerViewModel>()
                                                    {
                                                        newContainer
                                                    })
                                        .Distinct(new ContainerViewModelComparer()));
                                }
                            }
                        }
                        else if (e.Status > -2)
                        {
                            // Statuses above -2 other than 1 (for example -1, 0 or 2) update an
                            // existing entry; events for containers not in the list are ignored.
                            var current = this.Containers.FirstOrDefault(p => p.ContainerId == e.ContainerId);
                            if (current != null)
                            {
                                var ocr = new SyncContainerHelper().GetContainerById((int)e.ContainerId);
                                if (ocr != null)
                                {
                                    // The stored status is preferred over the event's: the entry
                                    // counts as busy when storage says 1 or 2, or while its
                                    // folders are still initialising, and without a stored row the
                                    // event status decides.
                                    current.IsBusy = ocr.SyncStatus == 1 || ocr.SyncStatus == 2 || current.IsFolderInit;
                                    current.SyncStatus = ocr.SyncStatus;
                                }
                                else
                                {
                                    current.IsBusy = e.Status == 1 || e.Status == 2;
                                    current.SyncStatus = e.Status;
                                }

                                this.updatePauseResumeState(current, queueMgr, e.ContainerId);
                                this.updateConflictFailureInfo(current, queueMgr, e.ContainerId);

                                current.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(e.ContainerId);
                                current.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(e.ContainerId);
                                // An empty name in the event leaves the current name unchanged.
                                current.ContainerName = string.IsNullOrEmpty(e.ContainerName)
                                                            ? current.ContainerName
                                                            : e.ContainerName;

                                // Progress is only taken from the event when status is 2; other
                                // statuses keep the last percentage, and UpdatePercentage then
                                // recomputes the overall figure.
                                current.PercentComplete = (e.Status == 2) ? e.Percentage : current.PercentComplete;
                                this.UpdatePercentage();
                            }
                        }
                        else
                        {
                            // Status -2 or lower removes the container from the list.
                            this.Containers =
                                new ObservableCollection<ContainerViewModel>(
                                    this.Containers.Where(p => p.ContainerId != e.ContainerId));
                        }
                    }
                };

            // The initial load only happens once the queue manager exists; Filter is already null
            // here, so the assignment does not reset, and the explicit Reset starts the first
            // load.
            if (WorkerQueueManager.Instance != null && WorkerQueueManager.Instance.QueueManager != null)
            {
                this.Filter = null;
                this.IsEmpty = new SyncContainerHelper().GetContainerCount() == 0;
                this.Reset();
            }

            // A sign-in reloads the list through onUserStatusChanged.
            EventManager.UserStatusChanged += this.onUserStatusChanged;
        }

        #endregion

        #region Properties

        public string AddContainerHeading
        {
            get
            {
                return this.addContainerHeading;
            }

            set
            {
                this.addContainerHeading = value;
                this.OnPropertyChanged("AddContainerHeading");
            }
        }

        public int ContainerCount
        {
            get
            {
                return this.containerCount;
            }

            set
            {
                this.containerCount = value;
                // Only ContainersCountHeading is notified; bindings to ContainerCount itself are
                // not told of the change.
                this.OnPropertyChanged("ContainersCountHeading");
            }
        }

        public string ContainersCountHeading
        {
            get
            {
                // Counts above 1 use the plural name, 0 gives "No ... selected for sync", and 1 or
                // any negative value uses the singular; e.g. 3 gives "3 <plural> selected for
                // sync".
                if (this.containerCount > 1)
                {
                    return string.Format("{0} {1} selected for sync", this.containerCount, this.ContainersNamePlural);
                }

                if (this.containerCount == 0)
                {
                    return string.Format("No {0} selected for sync", this.ContainersNamePlural);
                }

                return string.Format("{0} {1} selected for sync", this.containerCount, this.containersName);
            }
        }

        private void GetContainers()
        {
            // The version is captured before the work starts, so a Reset during the query makes
            // this load drop its results.
            var version = this.loadVersion;
            // The count is fetched on its own task, independent of the page load and of the
            // version check.
            Task.Factory.StartNew(() => this.ContainerCount = new SyncContainerHelper().GetContainerCount());
            Task.Factory.StartNew(() =>
            {
                this.IsBusy = true;

                var Containers = new List<ContainerViewModel>();
                var containers = new SyncContainerHelper().GetContainers(this.nextPage, this.Filter);

                var queueMgr = WorkerQueueManager.Instance.QueueManager;

                if (containers != null && containers.Any())
                {
                    // Entries are built in parallel, each running its own count queries; the
                    // shared list is locked because List<T> is not thread-safe, and order does not
                    // matter since the setter sorts by name.
                    Parallel.ForEach(containers, c =>
                    {
                        var container = new ContainerViewModel(c);
                        container.FoldersCount = new LocalFolderHelper().GetLocalFoldersCount(c.ContainerId);
                        container.DocumentsCount = new LocalFileHelper().GetLocalFilesCount(c.ContainerId);
                        this.updatePauseResumeState(container, queueMgr, c.ContainerId);
                        this.updateConflictFailureInfo(container, queueMgr, c.ContainerId);

                        lock (Containers)
                        {
                            Containers.Add(container);
                        }
                    });

                    // After any rows are returned nextPage becomes 0.
                    this.nextPage = 0;
                }

                lock (this.containersLock)
                {
                    // Results from a load started before the latest Reset are dropped here.
                    if (version == this.loadVersion)
                    {
                        // An empty result removes any placeholder entries from the list.
                        if (!Containers.Any())
                        {
                            this.Containers = new ObservableCollection<ContainerViewModel>(this.Containers.Where(p => !p.IsPlaceholderItem));
                        }
                        else if (this.nextPage > 0)
                        {
                            Containers.Add(new ContainerViewModel(new PlaceHolderRefresh(this.GetContainers)));
                        }

                        // Recycled entries are dropped and the new entries are appended after the
                        // existing ones, so Distinct keeps existing entries over new ones the
                        // comparer treats as equal.
                        this.Containers =
                            new ObservableCollection<ContainerViewModel>(
                                this.Containers.Where(p => !p.HasRecycled)
                                .Concat(Containers)
                                .Distinct(new ContainerViewModelComparer()));
                    }
                }

                // IsBusy is cleared even when the version check discarded the results.
                this.IsBusy = false;
            });
        }

        public ObservableCollection<ContainerViewModel> Containers
        {
            get
            {
                return this.containers;
            }

            set
            {
                // Non-empty values are copied into a new collection ordered by ContainerName, so
                // the getter returns a different instance than the one assigned; null or empty
                // values are stored as given.
                if (value != null && value.Count > 0)
                {
                    var orderedValue = value.OrderBy(x => x.ContainerName);
                    this.containers = new ObservableCollection<ContainerViewModel>(orderedValue);
                }
                else
                {
                    this.containers = value;
                }

                this.OnPropertyChanged("Containers");
            }
        }

        public string Filter
        {
            get
            {
                return this.filter;
            }

            set
            {
                // Setting the same value does nothing; any change restarts loading from the first
                // page with the new filter.
                if (this.filter != value)
                {
                    this.filter = value;
                    this.OnPropertyChanged("Filter");

                    this.Reset();
                }
            }
        }

        public string ContainersName
        {
            get
            {
                return this.containersName;
            }

            set
            {
                this.containersName = value;
                this.OnPropertyChanged("ContainersName");
                // Both the singular and the plural name feed the count heading, so it is
                // re-notified as well.
                this.OnPropertyChanged("ContainersCountHeading");
            }
        }

        public string ContainersNamePlural
        {
            get
            {
                return this.containersNamePlural;
            }

            set
            {
                this.containersNamePlural = value;
                this.OnPropertyChanged("ContainersNamePlural");
                this.OnPropertyChanged("ContainersCountHeading");
            }
        }

        public int PercentComplete
        {
            get
            {
                return this.percentComplete;
            }

            set
            {
                this.percentComplete = value;
                this.OnPropertyChanged("PercentComplete");
            }
        }

        public bool ShowProgress
        {
            get
            {
                return this.showProgress;
            }

            set
            {
                this.showProgress = value;
                this.OnPropertyChanged("ShowProgress");
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.isEmpty;
            }

            set
            {
                this.isEmpty = value;
                this.OnPropertyChanged("IsEmpty");
            }
        }

        private void UpdatePercentage()
        {
            // Only busy containers take part; a null PercentComplete counts as 0.
            var syncing = this.Containers.Where(p => p.IsBusy);

            if (syncing.Any())
            {
                var percent = 0;
                syncing.ToList().ForEach(c => percent += c.PercentComplete.HasValue ? c.PercentComplete.Value : 0);

                // The overall figure is the integer average over busy entries; e.g. two busy
                // entries at 30 and 55 give 85 / 2 = 42.
                this.PercentComplete = (percent == 100 ? default(int) : percent) / syncing.Count();
            }
            else
            {
                this.PercentComplete = 0;
            }

            // ShowProgress is true while any container is busy.
            this.ShowProgress = syncing.Any();
        }

        private void Reset()
        {
            // nextPage is reset outside the lock, while loadVersion is bumped and the list cleared
            // under it, so an in-flight load sees the new version before publishing.
            this.nextPage = 1;
            lock (this.containersLock)
            {
                this.loadVersion++;
                this.Containers = new ObservableCollection<ContainerViewModel>();
            }

            this.GetContainers();
        }

        public ICommand SettingsCommand
        {
            get
            {
                return this.settingsCommand;
            }

            set
            {
                this.settingsCommand = value;
                this.OnPropertyChanged("SettingsCommand");
            }
        }

        public ICommand AddContainerCommand
        {
            get
            {
                return this.addContainerCommand;
            }

            set
            {
                this.addContainerCommand = value;
                this.OnPropertyChanged("AddContainerCommand");
            }
        }

        public ICommand LocalPathCommand
        {
            get
            {
                return this.localPathCommand;
            }

            set
            {
                this.localPathCommand = value;
                this.OnPropertyChanged("LocalPathCommand");
            }
        }

        #endregion

        /// <summary>
        /// The three button flags are mutually exclusive: resume when the project can be paused and
        /// is paused, pause when it can be paused and is not paused, and busy when it cannot be
        /// paused at all.
        /// </summary>
        private void updatePauseResumeState(ContainerViewModel vm, IProjectQueueManager qm, long containerId)
        {
            vm.CanShowPEResumeButton = qm.CanProjectExecutionBePaused(containerId) && qm.IsProjectPaused(containerId);
            vm.CanShowPEPauseButton = qm.CanProjectExecutionBePaused(containerId) && !qm.IsProjectPaused(containerId);
            vm.CanShowPEBusyButton = !vm.CanShowPEPauseButton && !vm.CanShowPEResumeButton;
        }

        /// <summary>
        /// Both counts come from the notification store for the given container id.
        /// </summary>
        private void updateConflictFailureInfo(ContainerViewModel vm, IProjectQueueManager qm, long containerId)
        {
            int conflitCount = new NotificationHelper().GetConflictNotificationCount(containerId);
            int failureCount = new NotificationHelper().GetFailedNotificationCount(containerId);

            vm.ConflictCount = conflitCount;
            vm.FailureCount = failureCount;
        }

        private void updateConflictFailureInfo(EventArgs ea)
        {
            // Only notification events carry a container id; other event args are ignored.
            NotificationEventArgs e = ea as NotificationEventArgs;
            if (e == null)
            {
                return;
            }

            // Containers not in the loaded list are skipped, and only the first matching entry is
            // updated.
            int count = this.Containers.Count(x => x.ContainerId == e.ContainerId);
            if (count <= 0)
            {
                return;
            }

            var vm = this.Containers.First(x => x.ContainerId == e.ContainerId);
            if (vm != null)
            {
                int conflitCount = new NotificationHelper().GetConflictNotificationCount(e.ContainerId);
                int failureCount = new NotificationHelper().GetFailedNotificationCount(e.ContainerId);

                vm.ConflictCount = conflitCount;
                vm.FailureCount = failureCount;
            }
        }

        private void updateNotifications(EventArgs ea)
        {
            IgnoreAllNotificationEventArgs e = ea as IgnoreAllNotificationEventArgs;
            if (e == null)
            {
                return;
            }

            int count = this.Containers.Count;
            if (count <= 0)
            {
                return;
            }

            // Ids are cast to int for the match; conflict counts are left unchanged.
            foreach (var item in e.ContainerIdList)
            {
                int itemId = (int)item;
                var vm = this.Containers.FirstOrDefault(x => x.ContainerId == itemId);
                if (vm != null)
                {
                    vm.FailureCount = 0;
                }
            }
        }

        private void onUserStatusChanged(object sender, EventArgs e)
        {
           UserStatusChangedEventArgs userStatusArgs = e as UserStatusChangedEventArgs;
            if (userStatusArgs == null)
            {
                return;
            }

            // NetworkUnAvailable is treated like full authentication, so the list is also reloaded
            // when signed in without a network; other states leave it as is.
            bool isSignedIn =
                        (userStatusArgs.Status == LoginState.FullyAuthenticated)
                         || (userStatusArgs.Status == LoginState.NetworkUnAvailable);
            if (isSignedIn)
            {
                // If a filter was set, clearing it already triggers a Reset; the following Reset
                // bumps the version again, so the earlier load's results are discarded.
                this.Filter = null;
                this.IsEmpty = new SyncContainerHelper().GetContainerCount() == 0;
                this.Reset();
            }
        }
    }
}

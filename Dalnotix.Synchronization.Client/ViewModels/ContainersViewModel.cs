/*
 * Drives a paged, filterable list of sync containers and keeps it in step with events raised
 * elsewhere. Construction loads page one through Reset, which empties the list and calls
 * GetContainers. GetContainers starts two background tasks: one reads the total and local counts,
 * the other fetches the next page, marks each item's local state from SelectiveChangeManager and
 * appends a placeholder that loads further pages. Changing Filter starts a 400 ms timer whose tick
 * cancels the pending fetch and resets. Status, login, expand and selection events update item
 * fields, drop deleted items, reload the list or recount the selection.
 */
namespace Dalnotix.Synchronization.ViewModels
{
    using System.Collections.Generic;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.ViewModels.Virtualization;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using Dalnotix.Synchronization.Commands;
    using Dalnotix.Synchronization.Common.Extensions;
    using Dalnotix.Synchronization.Helpers;
    using Command;
    using Dalnotix.Synchronization.Common.Models;
    using EventManager = Dalnotix.Synchronization.Common.Eventing.EventManager;

    public class ContainersViewModel : BaseViewModel
    {
        /// <summary>
        /// Page number passed to the next fetch; Reset sets it to 1 and each non-empty page
        /// replaces it with the list's NextPage, where a value above zero causes a placeholder to
        /// be appended.
        /// </summary>
        private int nextPage = 1;

        public ContainersViewModel()
        {
            // In the designer no helpers, commands, events or loads are set up, so every property
            // keeps its default.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Design mode.
            }
            else
            {
                ContainersName = new ContainerHelper().ContainerName;
                ContainersNamePlural = new ContainerHelper().ContainerNamePlural;
                CompareCommand = new ContainerCompareCommand();
                this.Containers = new ObservableCollection<ContainerViewModel>();
                // Reset starts the first fetch on a background task before the timer and event
                // handlers below are wired.
                this.Reset();
                ClearTreeSelection();
                // The timer debounces Filter edits: the Filter setter enables it, and its tick
                // disables it and reloads.
                minWaitTimer.Interval = 400;
                minWaitTimer.Elapsed += (sender, e) => lookUpEvent(sender, e);

                EventManager.ContainerStatusChanged += (o, e) =>
                {
                    var containerstatus = e as ContainerStatusChangedEventArgs;

                    if (containerstatus != null)
                    {
                        // Statuses above DeletedStatus update the matching item, and an unknown id
                        // is ignored; DeletedStatus or below removes the item.
                        if (containerstatus.Status > ContainerStatusChangedEventArgs.DeletedStatus)
                        {
                            var container = this.Containers.FirstOrDefault(p => p.ContainerId == containerstatus.ContainerId);
                            if (container != null)
                            {
                                // An item counts as busy while syncing or while IsFolderInit is
                                // set, and a busy item has its container view collapsed.
                                container.IsBusy = containerstatus.Status == (int)ContainerSyncStatus.Syncing || container.IsFolderInit;
                                container.SyncStatus = containerstatus.Status;
                                container.ContainerName = string.IsNullOrEmpty(containerstatus.ContainerName) ? container.ContainerName : containerstatus.ContainerName;
                                // Syncing takes the event's percentage and Synced clears it to
                                // null; any other status keeps the old value, so a Paused event
                                // leaves 40 at 40.
                                container.PercentComplete = containerstatus.Status == (int)ContainerSyncStatus.Syncing ? containerstatus.Percentage : containerstatus.Status == (int)ContainerSyncStatus.Synced ? (int?)null : container.PercentComplete;
                                if (container.IsBusy)
                                    container.IsContainerView = false;
                            }
                        }
                        else
                        {
                            // The collection is replaced instead of edited, so the removal reaches
                            // bindings through the Containers property change.
                            this.Containers = new ObservableCollection<ContainerViewModel>(this.Containers.Where(p => p.ContainerId != containerstatus.ContainerId));
                        }
                    }
                };

                EventManager.UserStatusChanged += onUserStatusChanged;

                // Expanding one container collapses the view of every other item; the expanded
                // item's own flag is not touched here.
                ShowFoldersCommand.ContainerExpanded += (o, e) =>
                {
                    foreach (var item in this.Containers)
                    {
                        if (item.ContainerId != (e as ContainerExpandedEventArgs).ContainerId)
                        {
                            item.IsContainerView=false;
                        }
                    }
                };

                ContainerSelectedCommand.ContainerSelected += (o, e) =>
                {
                    // Counts only items with IsLocal true, while GetContainers also counts partial
                    // (null) items that are not placeholders.
                    SelectedcontainerCount = this.Containers.Count(c => c.IsLocal == true);
                };
            }
        }

        /// <summary>
        /// Total container count from ContainerHelper; its setter also raises
        /// SelectedcontainerText, which embeds this number and picks singular or plural by it.
        /// </summary>
        public int containerCount = 0;

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int ContainerCount
        {
            get { return containerCount; }
            set
            {
                containerCount = value;
                this.OnPropertyChanged("ContainerCount");
                this.OnPropertyChanged("SelectedcontainerText");
            }
        }

        public int localcontainerCount = 0;
        public int LocalContainerCount
        { 
            get { return localcontainerCount; } 
            set
            {
                localcontainerCount = value;
                this.OnPropertyChanged("LocalContainerCount");
            }
        }

        public int selectedcontainerCount = 0;
        public int SelectedcontainerCount
        {
            get { return selectedcontainerCount; }
            set
            {
                selectedcontainerCount = value;
                this.OnPropertyChanged("SelectedcontainerCount");
                this.OnPropertyChanged("SelectedcontainerText");
            }
        }

        /// <summary>
        /// Source for the latest fetch; each GetContainers call replaces it, and lookUpEvent
        /// cancels it.
        /// </summary>
        private CancellationTokenSource cancelToken;
        
        /// <summary>
        /// Gets the containers.
        /// </summary>
        /// <returns></returns>
        private void GetContainers()
        {
            cancelToken = new CancellationTokenSource();
            CancellationToken token = cancelToken.Token;

            Task.Factory.StartNew(() =>
            {
                // A negative count sets the error flag and text but is still stored in
                // ContainerCount.
                var containerCount = new ContainerHelper().GetContainerCount();
                if (containerCount < 0)
                {
                    this.ErrorResponse = true;
                    this.ErrorText = "No containers found";
                }

                this.ContainerCount = containerCount;
                this.LocalContainerCount = new SyncContainerHelper().GetContainerCount();
                
            });

            // This task runs apart from the count task, with no order between them, and is the
            // only one that checks the token.
            Task.Factory.StartNew(() =>
            {
                this.IsBusy = true;
                this.ReasonForBeingBusy = "Please wait, retrieving containers...";

                var containerItems = new List<ContainerViewModel>();
                var syncContainerList = new ContainerHelper().GetContainers(nextPage, this.Filter);

                // Cancellation is checked here before the page is processed and again below before
                // the list is changed.
                if (token.IsCancellationRequested == false && syncContainerList != null && syncContainerList.Containers != null && syncContainerList.Containers.Any())
                {
                    this.ReasonForBeingBusy = "Setting up {0}# of containers...";

                    foreach (var container in syncContainerList.Containers)
                    {
                        // IsLocal is three-state: true for added, null for partial, false for
                        // removed; a container in none of these lists keeps the value it came
                        // with.
                        if (SelectiveChangeManager.AddedContainers.Any(c => c.ContainerId == container.ContainerId))
                            container.IsLocal = true;
                        else if (SelectiveChangeManager.PartialContainers.Any(c => c.ContainerId == container.ContainerId))
                            container.IsLocal = null;
                        else if (SelectiveChangeManager.RemovedContainers.Any(c => c.ContainerId == container.ContainerId))
                            container.IsLocal = false;
                        containerItems.Add(new ContainerViewModel(container));
                    }

                    // The new NextPage decides below whether a placeholder is added; that
                    // placeholder's callback is GetContainers itself, so a later page load repeats
                    // this same path.
                    nextPage = syncContainerList.NextPage;
                }

                // A cancelled fetch returns without touching Containers, and without resetting
                // IsBusy, which stays as set above until a later fetch finishes.
                if (token.IsCancellationRequested)
                    return;

                // An empty page sets the error and removes placeholders, so no further page load
                // is offered.
                if (containerItems.Any() == false)
                {
                    this.ErrorResponse = true;
                    this.ErrorText = "No containers found";
                    this.Containers = new ObservableCollection<ContainerViewModel>(this.Containers.Where(p => p.IsPlaceholderItem == false));
                }
                else
                {
                    this.ErrorResponse = false;
                    if (nextPage > 0)
                    {
                        containerItems.Add(new ContainerViewModel(new PlaceHolderRefresh(GetContainers)));
                    }
                }

                // Keeps existing items that have not been recycled, in their order, appends the
                // new page, and lets Distinct with ContainerViewModelComparer drop later
                // duplicates while keeping the first occurrence.
                this.Containers = new ObservableCollection<ContainerViewModel>(this.Containers.Where(p => p.HasRecycled == false).ToList().Concat(containerItems).Distinct(new ContainerViewModelComparer()));
                // Partial items count as selected unless they are placeholders: two true, one null
                // and one placeholder give 3.
                SelectedcontainerCount = this.Containers.Count(c => c.IsLocal == true || (c.IsPlaceholderItem == false && c.IsLocal == null));

                this.IsBusy = false;
            });
        }

        private ObservableCollection<ContainerViewModel> containers;

        public ObservableCollection<ContainerViewModel> Containers
        {
            get { return this.containers; }
            set
            {
                this.containers = value;
                this.OnPropertyChanged("Containers");
            }
        }

        private string filter;
        public string Filter
        {
            get { return filter; }
            set
            {
                // Only a real change starts the debounce timer; assigning the same value does not
                // reload.
                if (filter != value)
                {
                    filter = value;
                    this.OnPropertyChanged("Filter");
                    minWaitTimer.Enabled = true;
                }
            }
        }
        private System.Timers.Timer minWaitTimer = new System.Timers.Timer();

        /// <summary>
        /// Runs on a timer thread; disabling the timer first gives one reload per tick, and
        /// cancelling before Reset keeps the old fetch from merging its page after the new list
        /// starts.
        /// </summary>
        private void lookUpEvent(object sender, ElapsedEventArgs e)
        {
            minWaitTimer.Enabled = false;
            if (cancelToken != null)
            {
                cancelToken.Cancel();
            }
            this.Reset();
        }

        private string containersName;
        public string ContainersName
        {
            get { return containersName; }
            set
            {
                containersName = value;
                this.OnPropertyChanged("ContainersName");
                this.OnPropertyChanged("SelectedcontainerText");
            }
        }

        private string containersNamePlural;
        public string ContainersNamePlural
        {
            get { return containersNamePlural; }
            set
            {
                containersNamePlural = value;
                this.OnPropertyChanged("ContainersNamePlural");
                this.OnPropertyChanged("SelectedcontainerText");
            }
        }

        /// <summary>
        /// With 2 selected out of 5 the text is "2 out of 5 " plus the lowercased plural name plus
        /// " selected"; a count of exactly 1 uses the singular name.
        /// </summary>
        public string SelectedcontainerText
        {
            get
            {
                return string.Format("{0} out of {1} {2} selected", SelectedcontainerCount, ContainerCount, ContainerCount == 1 ? ContainersName.ToLower() : ContainersNamePlural.ToLower());
            }
        }

        private bool errorResponse;
        public bool ErrorResponse
        {
            get { return errorResponse; }
            set
            {
                errorResponse = value;
                this.OnPropertyChanged("ErrorResponse");
            }
        }

        private string errorText;
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                this.OnPropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// The list must be emptied before fetching, because GetContainers merges its page into
        /// whatever Containers holds.
        /// </summary>
        private void Reset()
        {
            nextPage = 1;
            this.Containers = new ObservableCollection<ContainerViewModel>();
            this.GetContainers();
        }

        private void ClearTreeSelection()
        {
            // Clears folder and container selections held by SelectiveChangeManager, which
            // GetContainers reads to set each item's IsLocal.
            SelectiveChangeManager.ClearFolderSelction();
            SelectiveChangeManager.ClearContainerSelection();
        }
        private ICommand compareCommand;
        /// <summary>
        /// Gets or sets the compare command.
        /// </summary>
        /// <value>
        /// The compare command.
        /// </value>
        public ICommand CompareCommand
        {
            get { return compareCommand; }
            set
            {
                compareCommand = value;
                this.OnPropertyChanged("CompareCommand");
            }
        }

        /// <summary>
        /// Network-unavailable counts as logged in as well as full authentication; on logout the
        /// list is only emptied and no fetch starts.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var userstatus = e as UserStatusChangedEventArgs;
            if (userstatus == null)
            {
                return;
            }

            bool authenticated = userstatus.Status == LoginState.FullyAuthenticated || userstatus.Status == LoginState.NetworkUnAvailable;
            if (authenticated)
            {
                this.ContainersName = new ContainerHelper().ContainerName;
                this.ContainersNamePlural = new ContainerHelper().ContainerNamePlural;
                // If Filter held text, setting it to null also enables the debounce timer, whose
                // tick later resets the list again after the Reset below.
                this.Filter = null;
                this.Reset();
            }
            else
            {
                this.Containers = new ObservableCollection<ContainerViewModel>();
            }
        }
    }
}

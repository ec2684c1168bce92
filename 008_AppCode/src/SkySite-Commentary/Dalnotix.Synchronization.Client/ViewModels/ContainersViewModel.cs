/*
 * Keeps a paged, filterable list of container view models for the UI and fills it from the server
 * on background tasks. Reset empties the list and calls GetContainers, which starts two tasks: one
 * reads the total and local counts, the other fetches the page in nextPage. While more pages
 * remain, a placeholder item that wraps GetContainers is appended, so the next page can be
 * requested from the list itself. Changing Filter starts a 400 ms timer; when it fires, the
 * running lookup is cancelled and Reset runs again. Shared event handlers update each item's sync
 * status, turn off IsContainerView on other items when one is expanded, recount selected items,
 * and reload or clear the list when the login state changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Common;
using System.Diagnostics;
using Dalnotix.Synchronization.Common.Models;
using System.Windows.Threading;
using Dalnotix.Synchronization.Models;
using Dalnotix.Synchronization.ViewModels.Virtualization;
using System.Timers;

namespace Dalnotix.Synchronization.ViewModels
{
    public class ContainersViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced on every GetContainers call. lookUpEvent cancels the previous source, so a list
        /// task still running for an old filter discards its page instead of merging it.
        /// </summary>
        private CancellationTokenSource cancelToken;
        /// <summary>
        /// Page number for the next request. Reset sets it back to 1, and after each page it takes
        /// the server's NextPage; a value of zero or less is treated as no further pages.
        /// </summary>
        private Int32 nextPage = 1;
        public Int32 containerCount;
        public Int32 localcontainerCount = 0;
        public Int32 selectedcontainerCount;
        private System.Timers.Timer minWaitTimer = new System.Timers.Timer(); //used to look up container list after user has done typing

        #region Constructor

        public ContainersViewModel()
        {
            // In the designer the constructor stops here, so no server call is made and no event
            // subscription is added.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
                return;

            ContainersName = new SyncContainerHelper().ContainerName;
            ContainersNamePlural = new SyncContainerHelper().ContainerNamePlural;
            
            CompareCommand = new ContainerCompareCommand();

            Containers = new ObservableCollection<ContainerViewModel>();
            // The first page is requested as soon as the view model is built.
            Reset();

            ClearTreeSelection();
            this.minWaitTimer.Interval = 400; //setting this prevent to make too many calls on server
            this.minWaitTimer.Elapsed += (sender, e) => { lookUpEvent(sender, e); };

            // Status values whose numeric form is -2 or lower are ignored. Items are matched by
            // ContainerId, and events for containers not in the current list are dropped.
            EventManager.ContainerStatusChanged += (o,e) =>
            {
                var containerstatus = e;
                if(containerstatus!=null && (int)containerstatus.Status>-2)
                {
                    ContainerViewModel vm =
                        Containers.FirstOrDefault(p => p.ContainerId == containerstatus.ContainerId);
                    if (vm != null)
                    {
                        // An item stays busy while its folder is initialising, even if the status
                        // is neither Syncing nor Initializing.
                        vm.IsBusy = (containerstatus.Status == ContainerSyncStatus.Syncing ||
                                          containerstatus.Status == ContainerSyncStatus.Initializing || vm.IsFolderInit);
                        vm.SyncStatus = containerstatus.Status;
                        vm.ContainerName = String.IsNullOrEmpty(containerstatus.ContainerName) ? vm.ContainerName : containerstatus.ContainerName;
                        // Synced clears the percentage to null, Syncing takes the event's value,
                        // and any other status keeps the last value, so Paused after 40% still
                        // shows 40.
                        vm.PercentComplete = (containerstatus.Status == ContainerSyncStatus.Synced
                                ? null
                                : (containerstatus.Status == ContainerSyncStatus.Syncing
                                    ? (int?) containerstatus.Percentage
                                    : vm.PercentComplete));
                        if (vm.IsBusy)
                        {
                            vm.IsContainerView = false;
                        }
                    }

                }
            };
            EventManager.UserStatusChanged += new EventHandler<UserStatusChangedEventArgs>(onUserStatusChanged);

            // Expanding one container sets IsContainerView to false on every other item, so only
            // the expanded one remains in container view.
            ShowFoldersCommand.ContainerExpanded += (o,e) =>
            {
                foreach (var cnt in Containers)
                {
                    if (cnt.ContainerId != (e as ContainerExpandedEventArgs).ContainerId)
                    {
                        cnt.IsContainerView = false;
                    }
                }
            };
            ContainerSelectedCommand.ContainerSelected += (o,e) =>
            {
                // Counts items that are fully local (true) or partly local (null). Unlike the
                // count in GetContainers, placeholder items are not excluded here.
                SelectedcontainerCount = (from c in Containers where c.IsLocal == true || c.IsLocal == null select c).Count();
            };
            CancelPasswordCommand.ContainerSelected += (o,e) =>
            {
                SelectedcontainerCount = (from c in Containers where c.IsLocal == true || c.IsLocal == null select c).Count();
            };
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// represents number of containers user has access to
        /// </summary>
        public int ContainerCount
        {
            get { return containerCount; }
            set
            {
                containerCount = value;
                OnPropertyChanged("ContainerCount");
                // SelectedcontainerText embeds this count, so bindings to it are notified as well.
                OnPropertyChanged("SelectedcontainerText");
            }
        }

        public int LocalContainerCount
        {
            get { return localcontainerCount; }
            set
            {
                localcontainerCount = value;
                OnPropertyChanged("LocalContainerCount");
            }
        }

        public int SelectedcontainerCount
        {
            get { return selectedcontainerCount; }
            set
            {
                selectedcontainerCount = value;
                OnPropertyChanged("SelectedcontainerCount");
                OnPropertyChanged("SelectedcontainerText");
            }
        }

        /// <summary>
        /// get containers from server
        /// </summary>
        private void GetContainers()
        {
            // Each fetch gets its own source, and the list task below captures this token.
            cancelToken = new CancellationTokenSource();
            var token = cancelToken.Token;

            //fetch container count before container lists so that count message can be shown quickly
            Task.Factory.StartNew(() =>
            {
                var count = new ContainerHelper().GetContainerCount(Filter);

                // A negative count is reported as an error, but it is still stored in
                // ContainerCount.
                if (count < 0)
                {
                    ErrorResponse = true;
                    ErrorText = "No containers found";
                }
                else
                {
                    ErrorResponse = false;
                }

                ContainerCount = count;

                LocalContainerCount = new SyncContainerHelper().GetContainerCount();
            });

            //fetch container list
            Task.Factory.StartNew(() =>
            {
                // Busy is raised before the request. It is cleared only when the page is empty or
                // no later page remains.
                IsBusy = true;
                ReasonForBeingBusy = "Please wait, retrieving containers...";

                List<ContainerViewModel> listToBeAdded = new List<ContainerViewModel>();

                var containerList = new ContainerHelper().GetContainers(nextPage, Filter);

                if (token.IsCancellationRequested == false)
                {
                    if (containerList != null &&
                        containerList.Containers != null &&
                        containerList.Containers.Any())
                    {
                        var count=containerList.Containers.Count();
                        ReasonForBeingBusy = String.Format("Found {0}# containers, please wait...", count);

                        // Local state is checked in order: added (true), then partial (null), then
                        // removed (false). A container in none of these sets keeps the IsLocal
                        // value it came with.
                        foreach (var container in containerList.Containers)
                        {
                            
                            //check if container is local container or partially downloaded container, assign value to IsLocal
                            if (SelectiveChangeManager.AddedContainers.Any(c => c.ContainerId == container.ContainerId))
                            {
                                container.IsLocal = true;
                            }
                            else if (SelectiveChangeManager.PartialContainers.Any(c => c.ContainerId == container.ContainerId))
                            {
                                container.IsLocal = null;
                            }
                            else if (SelectiveChangeManager.RemovedContainers.Any(c => c.ContainerId == container.ContainerId))
                            {
                                container.IsLocal =  false;
                            }



                            listToBeAdded.Add(new ContainerViewModel(container));
                        }
                        nextPage = containerList.NextPage;
                    }
                    else
                    {
                        IsBusy = false;
                    }
                }

                // A cancelled lookup returns here, leaving Containers as the newer Reset left it.
                if (token.IsCancellationRequested)
                    return;

                if (!listToBeAdded.Any())
                {
                    // With nothing new to add, any placeholder is removed so the list no longer
                    // offers another page.
                    Containers = new ObservableCollection<ContainerViewModel>(Containers.Where(p => !p.IsPlaceholderItem));
                }
                else if (nextPage > 0)
                {
                    //add pagesize + 1th item as next refresh item
                    listToBeAdded.Add(new ContainerViewModel((new PlaceHolderRefresh(GetContainers))));
                }

                // Rebuilds the collection instead of adding to it: items flagged HasRecycled are
                // dropped, the new page and any placeholder are appended, and duplicates under
                // ContainerViewModelComparer are removed. Assigning the property raises the
                // Containers change notification.
                Containers =new ObservableCollection<ContainerViewModel>(Containers.Where(p => !p.HasRecycled).Concat(listToBeAdded).Distinct(new ContainerViewModelComparer()));

                if (nextPage <= 0)
                {
                    IsBusy = false;
                }

                // Placeholder items are excluded from the partly local count, so the refresh item
                // is never counted as selected.
                SelectedcontainerCount = (from c in Containers where c.IsLocal == true || (!c.IsPlaceholderItem && c.IsLocal == null) select c).Count();
            });			
        }

        /// <summary>
        /// Returns each ContainerName that appears more than once. The query is lazy, so every
        /// Count or Contains call on the result evaluates the grouping again.
        /// </summary>
        private IEnumerable<string> getDuplicates(IEnumerable<ContainerViewModel> vms)
        {
            return (from x in vms
                    group x by x.ContainerName into g
                    where g.Count() > 1
                    select g.Key);
        }

        /// <summary>
        /// Duplicates are found in the vms argument, but renaming and sorting act on the Containers
        /// property. For example, two items named A become "A [ERROR_DUPLICATE]" and are returned
        /// in name order.
        /// </summary>
        private ObservableCollection<ContainerViewModel> checkForDuplicateContainers(ObservableCollection<ContainerViewModel> vms)
        {
            var duplicates = getDuplicates(vms);

            if (duplicates.Count() > 0)
            {
                Trace.TraceError("{0}# of container(s) found with same container name! Duplicate Container names:{1}.", 
                                    duplicates.Count(), 
                                    String.Join(";",duplicates.ToArray()));
                var allDuplicates = Containers.Where(x => duplicates.Contains(x.ContainerName));
                foreach (var container in allDuplicates)
	            {
		            container.ContainerName = String.Format("{0} [ERROR_DUPLICATE]",container.ContainerName);
	            }
            }
            return new ObservableCollection<ContainerViewModel>(Containers.OrderBy(x=>x.ContainerName));
        }


        public ObservableCollection<ContainerViewModel> Containers
        {
            get { return containers; }
            set
            {
                containers = value;
                OnPropertyChanged("Containers");
            }
        }

        public string Filter
        {
            get { return filter; }
            set
            {
                // Only a real change arms the timer. Setting the same text again starts no new
                // lookup.
                if (filter != value)
                {
                    filter = value;
                    OnPropertyChanged("Filter");
                    this.minWaitTimer.Enabled = true;
                }
            }

        }

        private void lookUpEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.minWaitTimer.Enabled = false; // prevent from duplicate event
            // Null until the first GetContainers call.
            if (cancelToken != null)
                cancelToken.Cancel(); //stop if it is already looking up

            this.Reset();  // now do a fresh look up
        }


        public string ContainersNamePlural
        {
            get { return containersNamePlural; }
            set
            {
                containersNamePlural = value;
                OnPropertyChanged("ContainersNamePlural");
                OnPropertyChanged("SelectedcontainerText");
            }
        }

        public string SelectedcontainerText
        {
            // Uses the singular name when ContainerCount is 1 and the plural otherwise, both
            // lowercased, for example "2 out of 1 {singular} selected".
            get { return string.Format("{0} out of {1} {2} selected", SelectedcontainerCount, ContainerCount, (ContainerCount == 1 ? ContainersName.ToLower() : ContainersNamePlural.ToLower())); }
        }

        public string ContainersName
        {
            get { return containersName; }
            set
            {
                containersName = value;
                OnPropertyChanged("ContainersName");
                OnPropertyChanged("SelectedcontainerText");
            }
        }


        public bool ErrorResponse
        {
            get { return errorResponse; }
            set
            {
                errorResponse = value;
                OnPropertyChanged("ErrorResponse");
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Start from 1st page of container list again
        /// </summary>
        private void Reset()
        {
            nextPage = 1;
            // Emptying the list first means GetContainers starts from a blank collection, with no
            // leftover placeholder.
            Containers = new ObservableCollection<ContainerViewModel>();
            GetContainers();
        }

        private void ClearTreeSelection()
        {
            // Clears both folder and container selections held by SelectiveChangeManager. It is
            // called once, from the constructor.
            SelectiveChangeManager.ClearFolderSelction();
            SelectiveChangeManager.ClearContainerSelection();
        }

        public ICommand CompareCommand
        {
            get { return compareCommand; }
            set
            {
                compareCommand = value;
                OnPropertyChanged("CompareCommand");
            }
        } 
        #endregion

        #region Events

        private void onUserStatusChanged(Object sender, EventArgs e)
        {
            var args = e as UserStatusChangedEventArgs;
            if (args == null) return;
            // Only LoginSuccessful and LoggedIn count as logged in. Any other state empties the
            // list.
            bool isloggedIn = (args.Status == Common.Models.LoginState.LoginSuccessful || args.Status == Common.Models.LoginState.LoggedIn);
            if (isloggedIn)
            {
                // After login the names come from ContainerHelper, whereas the constructor reads
                // them from SyncContainerHelper.
                ContainersName = new ContainerHelper().ContainerName;
                ContainersNamePlural = new ContainerHelper().ContainerNamePlural;
                // Setting Filter to null can arm the lookup timer if a filter was set, in addition
                // to the immediate Reset below.
                Filter = null;
                this.Reset();
            }
            else
            {
                Containers = new ObservableCollection<ContainerViewModel>();
            }
        }


        #endregion


        #region Fields

        private string filter,containersNamePlural,selectedcontainerText,containersName;
        private bool errorResponse;
        private string errorText;
        private ICommand compareCommand;
        private ObservableCollection<ContainerViewModel> containers;

        #endregion

    }
}

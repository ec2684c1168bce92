/*
 * Holds the failure list for one container, or for all containers when ContainerId is -1, and
 * keeps it current. InitializeData stores the container id and loads failed notifications on a
 * background task, adding one FailureViewModel per record through the UI dispatcher. A weak
 * subscription to EventManager.NotificationAdded appends new persistent failures as they arrive.
 * Row commands and bulk commands call RemoveFailure, which rebuilds the list, refreshes the count
 * text and closes the window once nothing is left. Row selection changes call CheckSelection,
 * which keeps AllSelected and AnySelected in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.ViewModels
{
    /// <summary>
    /// To store all the failure records.
    /// </summary>
    public sealed class FailuresViewModel : BaseViewModel
    {
        // To Store Local Path Command
        ICommand localPathCommand;
        /// <summary>
        /// -1 means every container; any other value limits loading, incoming events and the count
        /// text to that container.
        /// </summary>
        public long ContainerId
        {
            get { return _containerId; }
            set { _containerId = value;}
        }

        long _containerId = -1;

        /// <summary>
        /// Outside design mode the commands and an empty Failures collection are created and the
        /// weak event subscription is made; in a designer none of this happens, so Failures stays
        /// null.
        /// </summary>
        public FailuresViewModel()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {

                LocalPathCommand = new OpenLocalPathCommand();
                SyncWindowCommand = new WindowShowCommand(true);
                SelectAllChanged = new SelectAllFailuresChangedCommand();
                Failures = new ObservableCollection<FailureViewModel>();
                // The four bulk commands receive RemoveFailure as their callback, the same one
                // each row's commands get.
                IgnoreSelectedCommand = new IgnoreSelectedFailuresCommand(this.RemoveFailure);
                RetrySelectedCommand = new RetrySelectedFailuresCommand(this.RemoveFailure);
                IgnoreAllCommand = new IgnoreAllFailuresCommand(this.RemoveFailure);
                RetryAllCommand = new RetryAllFailuresCommand(this.RemoveFailure);

                subscribeWeakly(this);
            }

            
        }

        // To Store Local Path Command
        public ICommand LocalPathCommand
        {
            get
            {
                return localPathCommand;
            }
            set
            {
                localPathCommand = value;
                OnPropertyChanged("LocalPathCommand");
            }
        }
        ICommand syncWindowCommand;
        public ICommand SyncWindowCommand
        {
            get
            {
                return syncWindowCommand;
            }
            set
            {
                syncWindowCommand = value;
                OnPropertyChanged("SyncWindowCommand");
            }
        }
        /// <summary>
        /// contextData must be a boxed long, since the unboxing cast throws for any other type;
        /// loading then runs on a pooled task so the caller returns at once.
        /// </summary>
        public override void InitializeData(object contextData)
        {
            ContainerId = (long)contextData;
            Task.Factory.StartNew(() => initialize());
        }

        /// <summary>
        /// Static and capturing only a WeakReference, so the static event does not keep the view
        /// model alive; once it has been collected, the next event removes the handler itself.
        /// </summary>
        private static void subscribeWeakly(FailuresViewModel target)
        {
            var weakTarget = new WeakReference(target);
            // Declared before assignment so the lambda can refer to itself when it removes itself
            // from the event.
            EventHandler handler = null;
            handler = (sender, e) =>
            {
                var vm = weakTarget.Target as FailuresViewModel;
                if (vm == null)
                    Common.Eventing.EventManager.NotificationAdded -= handler;
                else
                    vm.onNotificationAdded(sender, e);
            };
            Common.Eventing.EventManager.NotificationAdded += handler;
        }

        void onNotificationAdded(object sender, EventArgs e)
        {
            NotificationEventArgs ea = e as NotificationEventArgs;
            // Events that are not NotificationEventArgs or that report a removal are dropped
            // together with the low retry counts.
            if (ea == null || ea.IsNotificationRemoved || ea.RetryCount < 3) //Synclib details say that retry count < 3 , then its temporary error
            {
                return;
            }
            NotificationProxy notificationProxy = null;
            // In all-containers mode every event is looked up; events from another container leave
            // notificationProxy null and are dropped by the next check.
            if (ContainerId == -1 || ContainerId == ea.ContainerId)
            {
                notificationProxy = new NotificationHelper().GetNotificationById(ea.ContainerId, (long)ea.NotificationType, (long)ea.NotificationId);
            }
            // Only a proxy with Status 1 goes on to become a row.
            if (notificationProxy == null || notificationProxy.Status != 1)
            {
                return;
            }
            // Ids already in the list are skipped, so repeated events for one failure do not add
            // duplicate rows.
            var existing = Failures.Count(x => x.Failureid == ea.NotificationId);
            if (existing <= 0)
            {
               
                var localDispatcher = Application.Current.Dispatcher;
                // The cap applies only when the static limit is positive; at its initial -1 the
                // list grows without bound, and when it applies the last row is removed before the
                // new one is added.
                if (_maxNoOfRecordsToDisplay > 0 && Failures.Count >= _maxNoOfRecordsToDisplay)
                {
                    localDispatcher.Invoke(new Action(() => { Failures.RemoveAt(Failures.Count - 1); }));
                }
                
                var fvm =  new FailureViewModel(notificationProxy, this.RemoveFailure, this.CheckSelection);
                // The new row takes the current AllSelected value so it matches a list that is
                // fully selected.
                fvm.Selected = this.AllSelected;
                // Failures is bound to the UI, so it is changed on the application dispatcher;
                // Invoke waits until the add has run before the count is read.
                localDispatcher.Invoke(new Action(() => { Failures.Add(fvm); }));
                // One row gives "1 Issue" and three give "3 Issues"; in container mode " in " and
                // the container name are appended.
                FailuresCount = Failures.Count > 1 ? string.Format("{0} Issues", Failures.Count) : string.Format("{0} Issue", Failures.Count);
                if (ContainerId != -1)
                {
                    FailuresCount += " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;
 
                }
            }
        }

        /// <summary>
        /// Replaces Failures with a filtered copy instead of removing in place, which raises a
        /// Failures property change; an id not in the list leaves the same items.
        /// </summary>
        private void RemoveFailure(int failureid)
        {
            this.Failures = new ObservableCollection<FailureViewModel>(Failures.Where(c => c.Failureid != failureid));
                        
            // Selection is recomputed after the removal, since dropping a row can change both
            // flags.
            CheckSelection();


            // Closes the failures window once the last row is gone, before the count text is
            // updated.
            if(!this.Failures.Any())
            {
                WindowManager.CloseFailuresView();
            }
            // In all-containers mode the text uses the stored failed-notification total, e.g. "5
            // Issue(s)"; in container mode it is the remaining row count and container name, e.g.
            // "2 in Docs".
            if (ContainerId == -1)
            {
                FailuresCount = new NotificationHelper().GetFailedNotificationCount() + " Issue(s)";
            }
            else
            {
                FailuresCount = Failures.Count + " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;
            }
        }


        ICommand ignoreAllCommand;
        public ICommand IgnoreAllCommand
        {
            get
            {
                return ignoreAllCommand;
            }
            set
            {
                ignoreAllCommand = value;
                OnPropertyChanged("IgnoreAllCommand");
            }
        }

        ICommand retryAllCommand;
        public ICommand RetryAllCommand
        {
            get
            {
                return retryAllCommand;
            }
            set
            {
                retryAllCommand = value;
                OnPropertyChanged("RetryAllCommand");
            }
        }

        ICommand ignoreSelectedCommand;
        public ICommand IgnoreSelectedCommand
        {
            get
            {
                return ignoreSelectedCommand;
            }
            set
            {
                ignoreSelectedCommand = value;
                OnPropertyChanged("IgnoreSelectedCommand");
            }
        }

        ICommand retrySelectedCommand;
        public ICommand RetrySelectedCommand
        {
            get
            {
                return retrySelectedCommand;
            }
            set
            {
                retrySelectedCommand = value;
                OnPropertyChanged("RetrySelectedCommand");
            }
        }      
        public string failuresCount;
        public string FailuresCount
        {
            get
            {
                return failuresCount;
            }
            set
            {
                failuresCount = value;
                OnPropertyChanged("FailuresCount");
            }  
        }

        
        /// <summary>
        /// Runs off the UI thread; null and empty results both count as 0 and give "0 Issue", and a
        /// null result adds no rows.
        /// </summary>
        private void initialize()
        {
            NotificationProxy [] failedNotifications;
            Trace.TraceInformation("Extracting failure records ...");
            if (ContainerId == -1)
                failedNotifications = new NotificationHelper().GetAllFailedNotifications();
            else
                failedNotifications = new NotificationHelper().GetFailedNotificationsByContainerId(ContainerId);
            var failureCount = (failedNotifications != null && failedNotifications.Length > 0 ? failedNotifications.Length : 0);
            FailuresCount = failureCount > 1 ? string.Format("{0} Issues", failureCount) : string.Format("{0} Issue", failureCount);

            if (ContainerId != -1)
            {
                FailuresCount += " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;

            }

            if(failedNotifications == null)
                return;
            // The dispatcher is captured here, before the inner task starts, and every row is
            // added through it one at a time.
            var localDispatcher = Application.Current.Dispatcher;

            // A second task builds the rows, so this method ends as soon as the count text is set.
            Task.Factory.StartNew(() =>
                                      {
                                          Trace.TraceInformation(
                                              "Preparing failure records {0}#s to Populate failure GUI...", failureCount);
                                          Array.ForEach(failedNotifications,
                                                        x =>
                                                            {
                                                                var fvm = new FailureViewModel(x, this.RemoveFailure,
                                                                                               this.CheckSelection);
                                                                localDispatcher.Invoke(new Action(() => { Failures.Add(fvm); }));
                                                            });
                                          Trace.TraceInformation("Failure GUI Populated with {0}# of records.",
                                                                 failureCount);
                                      });
        }

        ObservableCollection<FailureViewModel> failures;
        public ObservableCollection<FailureViewModel> Failures
        {
            get
            {
                return failures;
            }
            set
            {
                failures = value;
                OnPropertyChanged("Failures");
            }
        }

        /// <summary>
        /// Adds to the backing collection directly, without the dispatcher, and raises one Failures
        /// change after all items, so it must run on the thread that owns the collection.
        /// </summary>
        public void AddRange(IEnumerable<FailureViewModel> range)
        {
            foreach (var itemToAdd in range)
            {
                failures.Add(itemToAdd);
            }

            OnPropertyChanged("Failures");
        }

        public bool AllSelected
        {
            get
            {
                return allselected;
            }
            set
            {
                allselected = value;
                OnPropertyChanged("AllSelected");
            }
        }

        public bool AnySelected
        {
            get
            {
                return anyselected;
            }
            set
            {
                anyselected = value;
                OnPropertyChanged("AnySelected");
            }
        }

        bool allselected = false;
        bool anyselected = false;
        /// <summary>
        /// With three rows and one selected, AllSelected is false and AnySelected true; with all
        /// three selected, AllSelected is true and AnySelected false; an empty list gives false for
        /// both, so AnySelected marks only a partial selection.
        /// </summary>
        private void CheckSelection()
        {
            AllSelected = Failures.Any() ? Failures.All(c=>c.Selected) : false;
            
            if (AllSelected)
            {
                AnySelected = false;
            }
            else
            {
                AnySelected = Failures.Any(c => c.Selected);
            }
            
        }
        /// <summary>
        /// Static and starting at -1, so the cap in onNotificationAdded is off unless it is set to
        /// a positive value.
        /// </summary>
        private static int _maxNoOfRecordsToDisplay = -1;

        ICommand selectAllChanged;
        public ICommand SelectAllChanged
        {
            get
            {
                return selectAllChanged;
            }
            set
            {
                selectAllChanged = value;
                OnPropertyChanged("SelectAllChanged");
            }
        }
    }
}

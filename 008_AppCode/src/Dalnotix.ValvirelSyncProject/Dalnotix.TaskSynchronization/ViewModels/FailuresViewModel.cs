/*
 * Shows the list of failed sync notifications, either for every container (ContainerId -1) or for
 * one container, and keeps that list and its "N Issues" caption current. InitializeData sets the
 * container and loads the existing failures on a background task. New failures then arrive through
 * a weakly held handler on the static NotificationAdded event. Changes to the Failures collection
 * are marshalled onto the application dispatcher. The ignore and retry commands, and each item,
 * report handled failures back through RemoveFailure, which drops the item, refreshes the caption
 * and select-all state, and closes the window once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.ViewModels
{
    public sealed class FailuresViewModel : BaseViewModel
    {
        #region Member Variables
        ICommand localPathCommand;
        ICommand syncWindowCommand;
        ICommand ignoreAllCommand;
        ICommand retryAllCommand;
        ICommand ignoreSelectedCommand;
        ICommand retrySelectedCommand;
        public string failuresCount;
        /// <summary>
        /// -1 stands for "all containers": it selects the unfiltered query in initialize, accepts
        /// every container in onNotificationAdded, and leaves off the " in &lt;container&gt;"
        /// suffix of the caption.
        /// </summary>
        long _containerId = -1;
        #endregion

        public long ContainerId
        {
            get
            {
                return _containerId;
            }
            set
            {
                _containerId = value;
            }
        }

        /// <summary>
        /// In the designer nothing is created, so Failures and every command stay null there. At
        /// run time each of the four ignore/retry commands gets RemoveFailure as its callback, so
        /// handled failures leave this list.
        /// </summary>
        public FailuresViewModel()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                LocalPathCommand = new OpenLocalPathCommand();
                SyncWindowCommand = new WindowShowCommand(true);
                SelectAllChanged = new SelectAllFailuresChangedCommand();
                Failures = new ObservableCollection<FailureViewModel>();
                IgnoreSelectedCommand = new IgnoreSelectedFailuresCommand(RemoveFailure);
                RetrySelectedCommand = new RetrySelectedFailuresCommand(RemoveFailure);
                IgnoreAllCommand = new IgnoreAllFailuresCommand(RemoveFailure);
                RetryAllCommand = new RetryAllFailuresCommand(RemoveFailure);
                subscribeWeakly(this);
            }
        }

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
        /// contextData must be a boxed long, or the cast throws InvalidCastException. Loading runs
        /// on a background task, so this call returns before Failures is filled.
        /// </summary>
        public override void InitializeData(object contextData)
        {
            ContainerId = (long)contextData;
            Task.Factory.StartNew(() =>
                {
                    initialize();
                }
                );
        }

        /// <summary>
        /// The handler is static and holds the view model only through a WeakReference, so the
        /// static event does not keep a closed window's view model alive. After the view model is
        /// collected, the next event detaches the handler itself.
        /// </summary>
        private static void subscribeWeakly(FailuresViewModel target)
        {
            var weakTarget = new WeakReference(target);
            EventHandler handler = null;
            handler = (sender, e) =>
            {
                var vm = weakTarget.Target as FailuresViewModel;
                if (vm == null)
                    Dalnotix.Synchronization.Common.Eventing.EventManager.NotificationAdded -= handler;
                else
                    vm.onNotificationAdded(sender, e);
            };
            Dalnotix.Synchronization.Common.Eventing.EventManager.NotificationAdded += handler;
        }

        /// <summary>
        /// Only notifications that are not removed and whose RetryCount has reached 3 are
        /// considered. A proxy is fetched only when the event's container matches ContainerId, or
        /// ContainerId is -1. Otherwise notificationData stays null and the method returns.
        /// </summary>
        private void onNotificationAdded(object sender, EventArgs e)
        {

            NotificationEventArgs ea = e as NotificationEventArgs;

            if (ea == null || ea.IsNotificationRemoved || ea.RetryCount < 3)
                return;

            Dalnotix.Synchronization.Framework.Helpers.NotificationProxy notificationData = null;
            if (ContainerId == -1 || ContainerId == ea.ContainerId)
            {
                notificationData = new NotificationHelper().GetNotificationById(ea.ContainerId, (long)ea.NotificationType, ea.NotificationId);
            }
            if (notificationData == null || notificationData.Status != 1)
                return;
            // A failure already in the list, matched by Failureid, is not added twice.
            int ifound = Failures.Count((x) => { return (x.Failureid == ea.NotificationId); });
            if (ifound <= 0)
            {
                Dispatcher _dispatcher = System.Windows.Application.Current.Dispatcher;
                // While _maxNoOfRecordsToDisplay is at or below zero, no cap applies. With a
                // positive cap, the last item is dropped before the new one is appended.
                if (_maxNoOfRecordsToDisplay > 0)
                {
                    if (Failures.Count >= _maxNoOfRecordsToDisplay)
                    {
                        _dispatcher.Invoke(new Action(() =>
                        {
                            Failures.RemoveAt(Failures.Count - 1);
                        }
                        ));
                    }
                }
                FailureViewModel fm = new FailureViewModel(notificationData, RemoveFailure, CheckSelection);
                // The new item takes on the current select-all state, so a "select all" stays true
                // after a failure arrives.
                fm.Selected = AllSelected;
                _dispatcher.Invoke(new Action(() =>
                {
                    Failures.Add(fm);
                }
                    ));

                // Examples: a count of 1 gives "1 Issue" and a count of 3 gives "3 Issues". A
                // single-container view gets " in " plus that container's name.
                FailuresCount = string.Format("{0} " + (Failures.Count > 1 ? "Issues" : "Issue"), Failures.Count);
                if (ContainerId != -1)
                {
                    FailuresCount = FailuresCount + " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;
                }
            }
        }

        /// <summary>
        /// The collection is rebuilt without the matching id instead of being edited in place.
        /// Assigning it raises a change for Failures. The select-all flags are then recomputed. For
        /// the all-containers view, the caption count comes from the store instead of the list.
        /// </summary>
        private void RemoveFailure(int failureid)
        {
            Failures = new ObservableCollection<FailureViewModel>(Failures.Where(c => !((c.Failureid) == failureid)));
            CheckSelection();
            if (!Failures.Any())
            {
                WindowManager.CloseFailuresView();
            }
            if (ContainerId == -1)
            {
                int failureCount = new NotificationHelper().GetFailedNotificationCount();
                FailuresCount = failureCount.ToString() + (failureCount > 1 ? " Issues" : " Issue");
            }
            else
            {
                FailuresCount = string.Format("{0} " + (Failures.Count > 1 ? "Issues" : "Issue"), Failures.Count) + " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;
            }
        }

        #region Commands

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

        public ICommand RetrySelectedCommand
        {
            get
            {
                return retrySelectedCommand;
            }
            set
            {
                retrySelectedCommand = value;
                base.OnPropertyChanged("RetrySelectedCommand");
            }
        }

        public string FailuresCount
        {
            get
            {
                return failuresCount;
            }
            set
            {
                failuresCount = value;
                base.OnPropertyChanged("FailuresCount");
            }
        }
        #endregion
        /// <summary>
        /// Shared by every instance. It is read only in onNotificationAdded, as the list cap.
        /// </summary>
        private static int _maxNoOfRecordsToDisplay = -1;

        /// <summary>
        /// The caption is set from the fetched count before any item is added. A null result gives
        /// "0 Issue" and leaves the list empty. Items are then added one at a time on a second
        /// background task, each through a blocking Invoke on the UI dispatcher.
        /// </summary>
        private void initialize()
        {
            Trace.TraceInformation(string.Format("Extracting failure records ..."));
            Dalnotix.Synchronization.Framework.Helpers.NotificationProxy[] failedNotifications = null;
            if (ContainerId == -1)
            {
                failedNotifications = new NotificationHelper().GetAllFailedNotifications();
            }
            else
            {
                failedNotifications = new NotificationHelper().GetFailedNotificationsByContainerId(ContainerId);
            }
            int failureCount = failedNotifications != null ? failedNotifications.Length : 0;
            FailuresCount = string.Format("{0} " + (failureCount > 1 ? "Issues" : "Issue"), failureCount);
            if (ContainerId != -1)
            {
                FailuresCount = FailuresCount + " in " + new ContainerHelper().GetContainerById(ContainerId).ContainerName;
            }

            if (failedNotifications != null)
            {
                var _dispatcher = Application.Current.Dispatcher;
                Task.Factory.StartNew(() =>
                {
                    Trace.TraceInformation(string.Format("Preparing failure records {0}#s to Populate failure GUI...", failureCount));
                    Array.ForEach(failedNotifications, x =>
                    {
                        FailureViewModel fm = new FailureViewModel(x, RemoveFailure, CheckSelection);
                        _dispatcher.Invoke(new Action(() => { Failures.Add(fm); }));
                    }
                        );
                    Trace.TraceInformation(string.Format("Failure GUI Populated with {0}# of records.", failureCount));
                }
                    );
            }
        }

        #region Failures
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
        /// Appends through the field, so ObservableCollection raises a collection change for each
        /// item, and one extra Failures property change follows at the end. It assumes Failures has
        /// already been created.
        /// </summary>
        public void AddRange(IEnumerable<FailureViewModel> range)
        {
            foreach (var item in range)
                failures.Add(item);

            OnPropertyChanged("Failures");
        }

        ObservableCollection<FailureViewModel> failures;
        #endregion

        #region Select All Check Box State.
        public bool AllSelected
        {
            get
            {
                return this.allselected;
            }
            set
            {
                this.allselected = value;
                OnPropertyChanged("AllSelected");
            }
        }

        public bool AnySelected
        {
            get
            {
                return this.anyselected;
            }
            set
            {
                this.anyselected = value;
                OnPropertyChanged("AnySelected");
            }
        }

        /// <summary>
        /// AllSelected is true only for a non-empty list where every item is selected. AnySelected
        /// is true only for a partial selection. For example, with 2 of 3 items selected,
        /// AllSelected is false and AnySelected is true. With all 3 selected, AllSelected is true
        /// and AnySelected is false. An empty list gives false for both.
        /// </summary>
        private void CheckSelection()
        {
            AllSelected = Failures.Any() ? Failures.All(c => c.Selected) : false;
            if (AllSelected)
            {
                AnySelected = false;
            }
            else
            {
                AnySelected = Failures.Any(c => c.Selected);
            }
        }

        bool allselected;
        bool anyselected;
        #endregion Select All

        #region Commands.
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

        ICommand selectAllChanged;
        #endregion Commands.
    }
}

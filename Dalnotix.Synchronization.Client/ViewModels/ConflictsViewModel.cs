/*
 * Loads the conflict notifications of one container, or of all containers when ContainerId is -1,
 * into Conflicts and keeps that list current. InitializeData sets the container and reads the
 * repository on a background task, adding each item through the application dispatcher.
 * NotificationAdded events then add new conflicts within the same scope. Each ConflictViewModel
 * and each keep-local or keep-server command gets RemoveConflict as a callback, which rebuilds the
 * list, recomputes the selection flags and count text, and closes the conflicts view once the list
 * is empty.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Commands;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.ViewModels
{
    /// <summary>
    /// The conflicts of one project (ContainerId) or of all projects (-1), and what the user does with them.
    /// </summary>
    public sealed class ConflictsViewModel : BaseViewModel
    {
        /// <summary>
        /// -1 means all containers; InitializeData overwrites it before any data is read.
        /// </summary>
        long _containerId = -1;
        ObservableCollection<ConflictViewModel> conflicts;
        string conflictsCount;
        bool allselected = false;
        bool anyselected = false;

        public ConflictsViewModel()
        {
            // In the designer no commands, collection or event subscription are created, so
            // bindings there see nulls.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                LocalPathCommand = new OpenLocalPathCommand();
                SyncWindowCommand = new WindowShowCommand(true);
                SelectAllChanged = new SelectAllChangedCommand();
                Conflicts = new ObservableCollection<ConflictViewModel>();
                // Every keep command gets RemoveConflict, so resolving conflicts through any of
                // them shrinks this list.
                KeepSelectedLocalCommand = new KeepSelectedLocalVersionCommand(this.RemoveConflict);
                KeepSelectedServerCommand = new KeepSelectedServerVersionCommand(this.RemoveConflict);
                KeepAllLocalCommand = new KeepAllLocalVersionCommand(this.RemoveConflict);
                KeepAllServerCommand = new KeepAllServerVersionCommand(this.RemoveConflict);

                // The static event fires for every container; onNotificationAdded filters the
                // events by ContainerId.
                Common.Eventing.EventManager.NotificationAdded += new EventHandler(onNotificationAdded);
            }
        }

        public long ContainerId
        {
            get { return _containerId; }
            set { _containerId = value; }
        }

        public ICommand LocalPathCommand { get; private set; }

        public ICommand SyncWindowCommand { get; private set; }

        public ICommand SelectAllChanged { get; private set; }

        public ICommand KeepSelectedLocalCommand { get; private set; }

        public ICommand KeepSelectedServerCommand { get; private set; }

        public ICommand KeepAllLocalCommand { get; private set; }

        public ICommand KeepAllServerCommand { get; private set; }

        public ObservableCollection<ConflictViewModel> Conflicts
        {
            get { return conflicts; }
            set
            {
                conflicts = value;
                OnPropertyChanged("Conflicts");
            }
        }

        public string ConflictsCount
        {
            get { return conflictsCount; }
            set
            {
                conflictsCount = value;
                OnPropertyChanged("ConflictsCount");
            }
        }

        public bool AllSelected
        {
            get { return allselected; }
            set
            {
                allselected = value;
                OnPropertyChanged("AllSelected");
            }
        }

        public bool AnySelected
        {
            get { return anyselected; }
            set
            {
                anyselected = value;
                OnPropertyChanged("AnySelected");
            }
        }

        public override void InitializeData(object contextData)
        {
            // The unboxing cast needs a boxed long; a boxed int throws InvalidCastException.
            ContainerId = (long)contextData;
            // Repository reads run off the UI thread; initialize marshals each addition back
            // through the dispatcher.
            Task.Factory.StartNew(() => initialize());
        }

        private void initialize()
        {
            Trace.TraceInformation("Extracting conflict records ...");
            NotificationProxy[] conflictNotifications = getConflicts(ContainerId);

            // A null result shows "0 Conflicts" and leaves the list empty.
            setCount(conflictNotifications == null ? 0 : conflictNotifications.Length);
            if (conflictNotifications == null)
                return;

            var localDispatcher = Application.Current.Dispatcher;
            Array.ForEach(conflictNotifications, x =>
            {
                var cvm = new ConflictViewModel(x, this.RemoveConflict, this.CheckSelection);
                // Invoke blocks until the UI thread has added the item, so items arrive in
                // repository order.
                localDispatcher.Invoke(new Action(() => { Conflicts.Add(cvm); }));
            });
        }

        void onNotificationAdded(object sender, EventArgs e)
        {
            NotificationEventArgs ea = e as NotificationEventArgs;
            // Skips foreign event data, removals and, unless all containers are shown, other
            // containers; e.g. with ContainerId 5 an event for container 7 is ignored.
            if (ea == null || ea.IsNotificationRemoved || (ContainerId != -1 && ContainerId != ea.ContainerId))
            {
                return;
            }

            // The notification is read again from storage, so only those still in Conflicted
            // status are listed.
            var notificationProxy = new NotificationHelper().GetNotificationById(ea.ContainerId, (long)ea.NotificationType, (long)ea.NotificationId);
            if (notificationProxy == null || notificationProxy.Status != (long)NotificationStatus.Conflicted)
            {
                return;
            }

            // Duplicate events for a conflict already in the list add nothing.
            if (!Conflicts.Any(x => x.ConflictId == ea.NotificationId))
            {
                var cvm = new ConflictViewModel(notificationProxy, this.RemoveConflict, this.CheckSelection);
                // A new item takes the select-all state, so AllSelected stays true after it
                // arrives.
                cvm.Selected = this.AllSelected;
                Application.Current.Dispatcher.Invoke(new Action(() => { Conflicts.Add(cvm); }));
                setCount(Conflicts.Count);
            }
        }

        private void RemoveConflict(int conflictid)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // A new collection replaces the old one, which raises a Conflicts change rather
                // than a per-item removal; an id that is not listed leaves the contents unchanged.
                this.Conflicts = new ObservableCollection<ConflictViewModel>(Conflicts.Where(c => c.ConflictId != conflictid));
            }));
            CheckSelection();
            setCount(Conflicts.Count);

            // Resolving the last conflict closes the view.
            if (!this.Conflicts.Any())
            {
                WindowManager.CloseConflictsView();
            }
        }

        /// <summary>
        /// The conflict notifications of a container (-1: of all containers).
        /// </summary>
        private static NotificationProxy[] getConflicts(long containerId)
        {
            var repository = SyncFrameworkInitializer.DbHelper.NotificationRepository;
            var conflicts = containerId == -1 ? repository.GetAllConflictNotifications() : repository.GetAllConflictNotificationsByContainerId(containerId);
            return conflicts == null ? null : conflicts.Select(n => new NotificationProxy(n)).ToArray();
        }

        private void setCount(int count)
        {
            // E.g. 1 gives "1 Conflict" and 3 gives "3 Conflicts"; " in " and the container name
            // follow when a single container is shown and found.
            ConflictsCount = count == 1 ? string.Format("{0} Conflict", count) : string.Format("{0} Conflicts", count);
            if (ContainerId != -1)
            {
                var container = new ContainerHelper().GetContainerById(ContainerId);
                if (container != null)
                {
                    ConflictsCount += " in " + container.ContainerName;
                }
            }
        }

        private void CheckSelection()
        {
            // With 3 conflicts and 2 selected, AllSelected is false and AnySelected true; with all
            // 3 selected, AllSelected is true and AnySelected false; an empty list gives false for
            // both.
            AllSelected = Conflicts.Any() ? Conflicts.All(c => c.Selected) : false;
            AnySelected = !AllSelected && Conflicts.Any(c => c.Selected);
        }
    }
}

/*
 * Keeps a bounded, newest-first list of activity view models for a notification window. Outside
 * design mode the constructor builds the commands and collection, then loads recent activities not
 * yet shown and inserts them on the application dispatcher from a background task. The
 * NotificationAdded handler inserts each new notification with non-positive status at the top.
 * Both insertion paths then call removeExtraActivities, which drops entries from the end until the
 * count is back at the cap read from app settings.
 */
#region <Using directives>

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;

#endregion

namespace Dalnotix.Synchronization.ViewModels
{
    public sealed class ActivitiesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Cap on displayed activities, shared by all instances and read once in the static
        /// constructor.
        /// </summary>
        private static int _maxNoOfRecordsToDisplay;
        /// <summary>
        /// Set while a trim loop runs, so a second call returns at once instead of starting its own
        /// loop.
        /// </summary>
        private bool removeActivityLock;
        private ObservableCollection<ActivityViewModel> activities;

        #endregion

        #region Constructors and destructors

        static ActivitiesViewModel()
        {
            _maxNoOfRecordsToDisplay = 6;
            var mrds = ConfigurationManager.AppSettings["MaxNoOfRecordsInNotificationWindow"];
            // A missing key skips parsing; a failed TryParse sets the out value to 0, so the reset
            // below is needed. For example, "abc" gives 0 and then 6.
            if (mrds == null || !int.TryParse(mrds, out _maxNoOfRecordsToDisplay))
            {
                _maxNoOfRecordsToDisplay = 6;
            }
        }

        public ActivitiesViewModel()
        {
            // In the designer the commands, the collection and the initial load are all skipped.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                LocalPathCommand = new OpenLocalPathCommand();
                SyncWindowCommand = new WindowShowCommand(true);
                Activities = new ObservableCollection<ActivityViewModel>();
                initialize();
            }
            Dalnotix.Synchronization.Common.Eventing.EventManager.NotificationAdded += onNotificationAdded;
        }

        #endregion

        #region Properties

        private ICommand localPathCommand;
        public ICommand LocalPathCommand
        {
            get { return localPathCommand; }
            set { localPathCommand = value; OnPropertyChanged("LocalPathCommand"); }
        }

        private ICommand syncWindowCommand;
        public ICommand SyncWindowCommand
        {
            get { return syncWindowCommand; }
            set { syncWindowCommand = value; OnPropertyChanged("SyncWindowCommand"); }
        }

        public ObservableCollection<ActivityViewModel> Activities
        {
            get { return activities; }
            set { activities = value; OnPropertyChanged("Activities"); }
        }

        #endregion

        #region Methods

        private void onNotificationAdded(object sender, EventArgs e)
        {
            var nea = e as NotificationEventArgs;
            // Ignores other EventArgs types and notifications that report a removal.
            if (nea == null || nea.IsNotificationRemoved)
            {
                return;
            }
            var helper = new NotificationHelper();
            var notification = helper.GetNotificationById(nea.ContainerId, (long) nea.NotificationType,
                                                          nea.NotificationId);
            if (notification == null)
            {
                return;
            }
            // Only notifications with status 0 or below are shown.
            if (notification.Status > 0)
            {
                return;
            }
            // Skips ids already in the list, so the same notification is not shown twice.
            var cnt = Activities.Count(x => x.ActivityId == nea.NotificationId);
            if (cnt > 0)
            {
                return;
            }

            var nvm = new ActivityViewModel(notification);
            Dispatcher dispatcher = Application.Current.Dispatcher;
            // Invoke is synchronous, so the new item is in the collection before the trim below
            // checks the count.
            dispatcher.Invoke(() => Activities.Insert(0, nvm));
            removeExtraActivities(dispatcher);
        }

        private void initialize()
        {
            var start = new Action(() => IsBusy = true);
            var finish = new Action(() => IsBusy = false);
            // IsBusy becomes true here and false when the block is disposed, including on the
            // early return. The task started below can outlive the block, so IsBusy may turn false
            // before its inserts finish.
            using (var impliciter = new AutoExecuteStartFinishTasks(start, finish))
            {
                var recs = getRecordsToAdd();
                if (recs == null || recs.Length <= 0)
                {
                    return;
                }
                Dispatcher dispatcher = Application.Current.Dispatcher;
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                                          {
                                              // Each record goes in at index 0, so the ascending
                                              // order is reversed. Ids 3, 7 and 9 end up with 9 at
                                              // the top.
                                              foreach (NotificationProxy np in recs)
                                              {
                                                  if (np != null)
                                                  {
                                                      var nvm = new ActivityViewModel(np);
                                                      dispatcher.Invoke(() => Activities.Insert(0, nvm));
                                                  }
                                              }
                                              removeExtraActivities(dispatcher);
                                          });
            }
        }

        private void removeExtraActivities(Dispatcher dispatcher)
        {
            if (removeActivityLock)
            {
                return;
            }
            removeActivityLock = true;
            // Removes the last item, the oldest one. With a cap of 6 and 8 items, the loop runs
            // twice.
            while (Activities.Count > _maxNoOfRecordsToDisplay)
            {
                dispatcher.Invoke(() => Activities.RemoveAt(Activities.Count - 1));
            }
            removeActivityLock = false;
        }

        private NotificationProxy[] getRecordsToAdd()
        {
            var helper = new NotificationHelper();
            // Asks for recent activities with arguments 1 and the cap.
            var topNActivities = helper.GetRecentActivityList(1, _maxNoOfRecordsToDisplay);
            var newActivitiesIds = new HashSet<long>();
            if (topNActivities != null)
            {
                foreach (var topNActivity in topNActivities)
                {
                    newActivitiesIds.Add(topNActivity.NotificationId);
                }
            }
            var existingActivitesIds = new HashSet<long>();
            if (activities != null)
            {
                foreach (var activityViewModel in activities)
                {
                    existingActivitesIds.Add(activityViewModel.ActivityId);
                }
            }
            // Keeps only the fetched ids that are not already displayed.
            newActivitiesIds.ExceptWith(existingActivitesIds);
            if (newActivitiesIds.Count > 0)
            {
                var newActivitiesIdsList = new List<long>(newActivitiesIds);
                newActivitiesIdsList.Sort();
                // Maps each id back to the first fetched proxy that has it, in ascending id order.
                var t = newActivitiesIdsList.ConvertAll(x => topNActivities.First(y => y.NotificationId == x));
                return t.ToArray();
            }
            // Null means there is nothing new, and initialize returns without starting a task.
            return null;
        }

        #endregion
    }
}

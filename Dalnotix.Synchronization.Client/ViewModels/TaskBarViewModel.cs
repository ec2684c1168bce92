/*
 * Backs the taskbar menu by exposing bindable flags, header texts and menu commands, and keeps
 * them current from application events. When not hosted in a designer, construction creates the
 * commands, subscribes to WindowManager busy-state changes and to EventManager notification,
 * user-status and disk-full events, then computes the initial state. Conflict and failure headers
 * and flags are recomputed together from NotificationHelper counts, except when all notifications
 * are ignored. Busy changes from the settings view set CanExecuteMenuCommands, while busy changes
 * from the main view set only EnableRecentActivitiesCmd.
 */
using System;
using System.Windows.Threading;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using System.Threading;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common;

namespace Dalnotix.Synchronization.ViewModels
{
    public sealed class TaskBarViewModel : BaseViewModel
    {
        #region data

        /// <summary>
        /// True once an active user setting exists or the user reaches an authenticated or offline
        /// state; cleared again on a failed login.
        /// </summary>
        private bool activityAvailable;
        private bool enableRecentActivitiesCmd;
        private bool showLog;
        private bool conflictAvailable;
        private bool failureAvailable;
        /// <summary>
        /// Menu header texts such as "Conflicts (3)", rebuilt by UpdateConflicts and
        /// UpdateFailures.
        /// </summary>
        private string conflictheader;
        private string failureheader;
        /// <summary>
        /// Starts true in the constructor and turns false while a SettingsViewModel reports itself
        /// busy.
        /// </summary>
        private bool canExecuteMenuCommands;

        /// <summary>
        /// Each command is created once in the constructor and stays null in design mode.
        /// </summary>
        private ICommand conflictCommand;
        private ICommand feedbackCommand;
        private ICommand failureCommand;
        private ICommand activitycommand;
        private ICommand exitcommand;
        private ICommand aboutCommand;
        private ICommand showCommand;

        #endregion

        #region .ctor

        public TaskBarViewModel()
        {
            // Set before the design-mode check, so the menu counts as enabled in the designer as
            // well.
            canExecuteMenuCommands = true;

            // GetIsInDesignMode is true inside a XAML designer; skipping the block there avoids
            // static event subscriptions, command creation and the notification and user-setting
            // queries.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                // WindowManager raises this static event with the view model as sender; while
                // subscribed, the static event keeps a reference to this instance.
                WindowManager.ViewModelBusyStateChanged += WindowManager_ViewModelBusyStateChanged;
                ShowCommand = new WindowShowCommand(true);
                ConflictCommand = new ShowConflictsCommand();
                FailureCommand = new ShowFailuresCommand();
                ActivityCommand = new RecentActivityCommand();
                ExitCommand = new AppExitCommand();
                AboutCommand = new AboutCommand();
                FeedbackCommand = new Commands.FeedbackCommand();
                doInitialization();
            }

        }

        /// <summary>
        /// Dispatches on the sender's runtime type: a busy SettingsViewModel disables the menu
        /// commands, and a busy MainViewModel disables only the recent-activity command. Senders of
        /// any other type change nothing.
        /// </summary>
        void WindowManager_ViewModelBusyStateChanged(object sender, ModelBusyStateEventArgs e)
        {
            if ((sender as SettingsViewModel) != null)
            {
                CanExecuteMenuCommands = !e.IsBusy;
            }
            if ((sender as MainViewModel) != null)
            {
                var mainViewModel = sender as MainViewModel;
                EnableRecentActivitiesCmd = !mainViewModel.IsBusy;
            }

        }

        /// <summary>
        /// Subscribes to EventManager before computing state, so changes raised from here on
        /// refresh the menu. The order of the initial UpdateConflicts and UpdateFailures calls does
        /// not matter, because each touches only its own header and flag.
        /// </summary>
        private void doInitialization()
        {
            EventManager.UserStatusChanged += onUserStatusChanged;
            EventManager.OnDiskSpacefull += onDiskSpaceFull;

            //Eventing
            EventManager.NotificationAdded += delegate(object o, EventArgs e)
            {

                var ea = e as NotificationEventArgs;

                if (ea != null)
                {
                    // Blocks the thread that raised NotificationAdded for two seconds before both
                    // counts are re-read; handlers of the same event that run after this one wait
                    // too.
                    Thread.Sleep(2000);
                    UpdateConflicts();
                    UpdateFailures();
                }
            };

            // Unlike the added case, recounting happens immediately.
            EventManager.NotificationDeleted += delegate(object o, EventArgs e)
            {
                var ea = e as NotificationEventArgs;

                if (ea != null)
                {
                    UpdateConflicts();
                    UpdateFailures();
                }
            };

            // There is no argument type check here: any raise of NotificationsDeleted triggers a
            // full recount.
            EventManager.NotificationsDeleted += delegate(object o, EventArgs e)
            {
                UpdateConflicts();
                UpdateFailures();
            };

            // Clears the failure side without querying counts. The header becomes "Failures " with
            // the same trailing space as the zero-count format, and the failure item is disabled;
            // conflict state is left as it was. Other argument types are ignored.
            EventManager.NotificationsIgnored += delegate(object o, EventArgs e)
            {
                var ea = e as IgnoreAllNotificationEventArgs;

                if (ea != null)
                {
                    FailureHeader = string.Format("Failures ");
                    FailureAvailable = false;
                }

            };

            // At start-up, ActivityAvailable depends only on whether an active user setting
            // exists; later user-status events overwrite it.
            Framework.Helpers.UserSettingHelper uh_ = new Framework.Helpers.UserSettingHelper();
            ActivityAvailable =
                (uh_.GetActiveUserSetting() != null);

            // Starts enabled and is turned off only while the main view model reports busy.
            this.EnableRecentActivitiesCmd = true;
            UpdateConflicts();
            UpdateFailures();

            // ShowLog mirrors the initial activity availability; onUserStatusChanged later sets
            // both together.
            ShowLog = ActivityAvailable;
        }

        /// <summary>
        /// Shows a blocking WinForms error box. Once OK is pressed, Environment.Exit ends the whole
        /// process with exit code 0, so nothing after this point in the application runs.
        /// </summary>
        void onDiskSpaceFull(object sender, EventArgs e)
        {
            string msg = string.Format(Management.DiskFullError);
            System.Windows.Forms.MessageBox.Show(msg, Management.ApplicationNameShort, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            Environment.Exit(0);
        }

        /// <summary>
        /// Creates a fresh NotificationHelper per call and rebuilds the header. A count of 3 gives
        /// "Conflicts (3)" and enables the item; a count of 0 or less gives "Conflicts " with a
        /// trailing space and disables it.
        /// </summary>
        void UpdateConflicts()
        {
            Framework.Helpers.NotificationHelper nh_ = new Framework.Helpers.NotificationHelper();
            int con = nh_.GetConflictNotificationCount();

            ConflictHeader = string.Format("Conflicts {0}", con > 0 ? string.Format("({0})", con) : string.Empty);
            ConflictAvailable = con > 0;
        }

        /// <summary>
        /// Uses the same format as UpdateConflicts: 2 failures give "Failures (2)" and enable the
        /// item, while zero gives "Failures " and disables it.
        /// </summary>
        void UpdateFailures()
        {
            Framework.Helpers.NotificationHelper nh_ = new Framework.Helpers.NotificationHelper();
            int fails = nh_.GetFailedNotificationCount();
            FailureHeader = string.Format("Failures {0}", fails > 0 ? string.Format("({0})", fails) : string.Empty);
            FailureAvailable = fails > 0;
        }

        #endregion

        #region public props

        /// <summary>
        /// Each bindable setter stores the value and raises PropertyChanged with its own name on
        /// every set, even when the value is unchanged. The name string must match the property
        /// name for bindings to update.
        /// </summary>
        public bool ActivityAvailable
        {
            get { return activityAvailable; }
            set
            {
                activityAvailable = value;
                OnPropertyChanged("ActivityAvailable");
            }
        }

        public bool EnableRecentActivitiesCmd
        {
            get { return enableRecentActivitiesCmd; }
            set
            {
                enableRecentActivitiesCmd = value;
                OnPropertyChanged("EnableRecentActivitiesCmd");
            }
        }

        public bool ShowLog
        {
            get { return showLog; }
            set
            {
                showLog = value;
                OnPropertyChanged("ShowLog");
            }
        }

        public bool ConflictAvailable
        {
            get { return conflictAvailable; }
            set
            {
                conflictAvailable = value;
                OnPropertyChanged("ConflictAvailable");
            }
        }

        public bool FailureAvailable
        {
            get { return failureAvailable; }
            set
            {
                failureAvailable = value;
                OnPropertyChanged("FailureAvailable");
            }
        }

        public String ConflictHeader
        {
            get { return conflictheader; }
            set
            {
                conflictheader = value;
                OnPropertyChanged("ConflictHeader");
            }
        }

        public String FailureHeader
        {
            get { return failureheader; }
            set
            {
                failureheader = value;
                OnPropertyChanged("FailureHeader");
            }
        }

        public bool CanExecuteMenuCommands
        {
            get { return canExecuteMenuCommands; }
            set
            {
                canExecuteMenuCommands = value;
                OnPropertyChanged("CanExecuteMenuCommands");
            }
        }


        #endregion

        #region commands

        /// <summary>
        /// Command properties raise PropertyChanged the same way, so a command replaced after
        /// construction reaches the bindings.
        /// </summary>
        public ICommand ConflictCommand
        {
            get { return conflictCommand; }
            set
            {
                conflictCommand = value;
                OnPropertyChanged("ConflictCommand");
            }
        }

        public ICommand FeedbackCommand
        {
            get { return feedbackCommand; }
            set
            {
                feedbackCommand = value;
                OnPropertyChanged("FeedbackCommand");
            }
        }

        public ICommand FailureCommand
        {
            get { return failureCommand; }
            set
            {
                failureCommand = value;
                OnPropertyChanged("FailureCommand");
            }
        }

        public ICommand ActivityCommand
        {
            get { return activitycommand; }
            set
            {
                activitycommand = value;
                OnPropertyChanged("ActivityCommand");
            }
        }

        public ICommand ExitCommand
        {
            get { return exitcommand; }
            set
            {
                exitcommand = value;
                OnPropertyChanged("ExitCommand");
            }
        }

        public ICommand AboutCommand
        {
            get { return aboutCommand; }
            set
            {
                aboutCommand = value;
                OnPropertyChanged("AboutCommand");
            }
        }

        public ICommand ShowCommand
        {
            get { return showCommand; }
            set
            {
                showCommand = value;
                OnPropertyChanged("ShowCommand");
            }
        }

        #endregion


        #region private methods


        /// <summary>
        /// Only UserStatusChangedEventArgs are handled. Authenticated and network-unavailable
        /// states both count as usable: the log and activity items show, and both counts are
        /// refreshed. A failed login hides the log and disables the conflict, failure and activity
        /// items without touching the header texts. Any other state leaves everything as it was.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var ea = e as UserStatusChangedEventArgs;
            if (ea == null)
            {
                return;
            }

            if (ea.Status == LoginState.FullyAuthenticated || ea.Status == LoginState.NetworkUnAvailable)
            {
                ShowLog = true;
                UpdateConflicts();
                UpdateFailures();

                ActivityAvailable = true;
            }
            else if (ea.Status == LoginState.Failed || ea.Status == LoginState.Failed)
            {
                ShowLog = false;
                ConflictAvailable = false;
                FailureAvailable = false;
                ActivityAvailable = false;
            }
        }
        
        #endregion
    }
}

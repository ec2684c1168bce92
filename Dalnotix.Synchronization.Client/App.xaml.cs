/*
 * Starts the WPF sync client. On startup it may show a splash screen, sends Trace output to a log
 * file, initializes the sync framework under a wait cursor, and builds the main window and tray
 * notifier. It then picks which window to show from the framework's login state. showGUI is the
 * shared routing point: it runs at startup, from Activate when no visible window could be
 * highlighted, and on user status changes unless a logout is in progress. Tray popups come from
 * EventManager events, and OnExit raises the application-closed event before WPF's own exit
 * handling.
 */
namespace Dalnotix.Synchronization
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.Notification.Controls;
    using Dalnotix.Synchronization.ViewModels;
    using Dalnotix.Synchronization.Common;
    using EventManager = Dalnotix.Synchronization.Common.Eventing.EventManager;

    /// <summary>
    /// Application starting point
    /// </summary>
    internal sealed class App : Application
    {
        /// <summary>
        /// Taken from the new SyncWindow's DataContext; OnStartup's null check on it decides
        /// whether the window and tray icon are built. It stays null if that DataContext is not a
        /// MainViewModel.
        /// </summary>
        private MainViewModel _mainViewModel;

        private AppTaskbarNotifier _notifier;

        private SplashScreen splashScreen;

        /// <summary>
        /// Background init thread for single instance applications
        /// </summary>
        /// <param name="commandLine">Commandlines for the syncservice</param>
        public void Activate(ReadOnlyCollection<string> commandLine)
        {
            // When an existing window is brought forward, nothing more happens; otherwise the
            // login-state routing runs again against the already started framework.
            bool handled = WindowManager.HighlightVisibleWindow(null);
            if (handled == false)
            {
                var framework = SyncFrameworkInitializer.Framework;
                showGUI(framework);
            }
        }

        /// <summary>
        /// When the application closes, we stop it all.
        /// </summary>
        /// <param name="e">Exit event args</param>
        protected override void OnExit(ExitEventArgs e)
        {
            // Raised before base.OnExit so subscribers are told of the close before WPF finishes
            // its own exit handling.
            EventManager.ApplicationClosed();

            base.OnExit(e);
        }

        private void InitTrayIcon()
        {
            _notifier = new AppTaskbarNotifier();
            _notifier.Show();
            _notifier.Hide();
            // Both handlers build the same NotifyObject from the event args, and both ignore args
            // that are not NotificationEventArgs or whose ShowNotification is false. They are
            // lambdas, so they cannot be unsubscribed later.
            EventManager.NotificationAdded += (o, e) =>
            {
                var args = e as NotificationEventArgs;
                if (args != null && args.ShowNotification)
                {
                    _notifier.Notify(new NotifyObject(args.NotificationId, args.JobId, args.NotificationMessage, args.NotificationType,args.ReasonPhrase, args.SourcePath, args.DestinationPath, args.MessageSuffix));
                }
            };

            EventManager.PermissionNotificationAdded += (o, e) =>
            {
                var args = e as NotificationEventArgs;
                if (args != null && args.ShowNotification)
                {
                    _notifier.Notify(new NotifyObject(args.NotificationId, args.JobId, args.NotificationMessage, args.NotificationType, args.ReasonPhrase, args.SourcePath, args.DestinationPath, args.MessageSuffix));
                }
            };

            // User status changes re-run showGUI, so the window shown follows the new login state.
            EventManager.UserStatusChanged += this.onUserStatusChanged;
        }

        /// <summary>
        /// When the application starts, we do something.
        /// </summary>
        /// <param name="e">Startup event args</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Otherwise splash will not get killed"), System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Otherwise splash will not get killed")]
        protected override void OnStartup(StartupEventArgs e)
        {
            // The splash shows unless the first argument turns it off.
            bool doSplash = true;

            if (e.Args != null && e.Args.Length > 0)
            {
                string arg = e.Args[0];

                if (arg.StartsWith("/Splash:", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the first argument's last character is checked. "/Splash:Y" keeps the
                    // splash, "/Splash:N" drops it, and "/Splash:yes" also drops it because its
                    // last character is 's'.
                    char splashSetting = arg[arg.Length - 1];

                    doSplash = (splashSetting == 'Y' || splashSetting == 'y');
                }
            }

            if (doSplash)
            {
                this.splashScreen = new SplashScreen();
                this.splashScreen.Show();
                this.splashScreen.Refresh();
            }

            base.OnStartup(e);

            // the application log (Log.WriteLog) goes to the data folder, where Feedback collects it
            string dataFolder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Management.ApplicationNameShort)).FullName;
            // CreateDirectory makes the folder if it is missing, giving a log at
            // AppData\<ApplicationNameShort>\<ApplicationNameShort>.log.
            Trace.Listeners.Add(new TextWriterTraceListener(System.IO.Path.Combine(dataFolder, Management.ApplicationNameShort + ".log")));
            // AutoFlush writes each trace entry to the file at once instead of holding it in a
            // buffer.
            Trace.AutoFlush = true;

            // Returns null when initialization fails. In that case the window and tray are still
            // created and the splash is closed, but no auto-update is scheduled and no window is
            // routed.
            var framework = this.initializeSyncFramework();

            if (this._mainViewModel == null)
            {
                var windowMain = new SyncWindow();
                this._mainViewModel = windowMain.DataContext as MainViewModel;

                this.InitTrayIcon();

                // The splash closes only after the main window and tray notifier exist.
                if (this.splashScreen != null)
                {
                    this.splashScreen.Close();
                }

                if (framework != null)
                {
                    framework.ScheduleAutoUpdate();

                    this.showGUI(framework);
                }
            }
            else
            {
                if (this.splashScreen != null)
                {
                    this.splashScreen.Close();
                }
            }
        }

        private void onUserStatusChanged(object sender, System.EventArgs e)
        {
            UserStatusChangedEventArgs args = e as UserStatusChangedEventArgs;

            if(args == null)
            {
                return;
            }

            // Skips routing while a logout is in progress, so the logout flow decides what is
            // shown.
            if (!SyncFrameworkInitializer.Framework.IsLoggingOut)
            {
                this.showGUI(SyncFrameworkInitializer.Framework);
            }
        }
             
        private ISyncFramework initializeSyncFramework()
        {
            // The two delegates set the Windows Forms wait cursor and restore the default one. The
            // using block scopes them around framework initialization, including the early null
            // return.
            using ( AutoExecuteStartFinishTasks phiPhi = new AutoExecuteStartFinishTasks(
                  delegate
                  {
                      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                  },
                  delegate
                  {
                      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                  }
                  ) )
            {            
                // ui initialization
                EventManager.NotifyFrameWorkInitProgressChange(this, 5, "Initializing...");
            // framework initialization
            var framework = SyncFrameworkInitializer.Start();
            if (framework == null)
            {
                Trace.TraceError("Sync Framework Initialization Failed!");
                return null;
            }

            // Proxy settings are applied before AutoLogin runs.
            framework.ApplyProxySettings();
            framework.AutoLogin();

            return framework;
            }
        }

        private void showGUI(ISyncFramework framework)
        {
            // A full login goes to the sync window when a local path is stored. Failed or
            // logged-out states go to the invalid-password window, and every other state goes to
            // settings.
            LoginState lastState = framework.LoginStatus;

            if (lastState == LoginState.FullyAuthenticated)
            {
                var userSettings = new UserSettingHelper().GetActiveUserSetting();

                // Without a stored local path the user cannot sync, so the code falls back to
                // settings and marks startup.
                if (userSettings != null && !string.IsNullOrEmpty(userSettings.LocalPath))
                {
                    EventManager.LocalPathSet(this, userSettings.LocalPath);
                    // Other windows are closed before the sync window opens.
                    WindowManager.CloseAllBut(null);
                    WindowManager.InvokeSync();
                }
                else
                {
                    Trace.TraceError("Showing GUI: User Info MUST be present in database.");
                    new UserSettingHelper().SetStartup(true);
                    WindowManager.InvokeSettings();
                }
            }
            else if (lastState == LoginState.Failed || lastState == LoginState.LoggedOut)
            {
                // Marks startup before sending the user to re-enter credentials.
                new UserSettingHelper().SetStartup(true);
                WindowManager.InvokeInvalidPassword();
            }
            else
            {
                new UserSettingHelper().SetStartup(true);
                WindowManager.InvokeSettings();
            }
        }
    }
}

/*
 * Runs the client's WPF startup. It may show a splash screen, depending on the first command-line
 * argument. It then starts the sync framework and auto-logs in, creates the sync window and tray
 * notifier, schedules auto-update, and opens the window that fits the login state. Handlers wired
 * to EventManager forward notifications to the tray notifier, open settings or password windows on
 * login changes, and shut down on a network-path/administrator detection. Activate repeats the
 * window choice for a second launch when no window is visible.
 */
namespace Dalnotix.Synchronization
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using Dalnotix.Synchronization;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Framework;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.Helpers;
    using Dalnotix.Synchronization.Resources;
    using Dalnotix.Synchronization.ViewModels;
    using Dalnotix.Synchronization.Notification.Controls;

    public class App : Application
    {
        #region Properties

        /// <summary>
        /// Filled from the new SyncWindow's DataContext; OnStartup only builds the window and tray
        /// notifier while this is still null.
        /// </summary>
        MainViewModel _mainViewModel;
        /// <summary>
        /// Created in InitTrayIcon; the NotificationAdded handler uses it to display notifications.
        /// </summary>
        private AppTaskbarNotifier _notifier;

        #endregion Properties

        #region Overridden Methods
        protected override void OnStartup(StartupEventArgs e)
        {
            // Show and Close Splash Screen, based on arguments passed.
            var showSplash = true;
            // Only the first argument is checked. With a /Splash: prefix in any case, the last
            // character decides: /Splash:Y or /splash:y shows the splash, while /Splash:N,
            // /Splash:yes (ends in 's') or a bare /Splash: (ends in ':') hide it. Any other first
            // argument, or none, keeps the splash.
            if (e.Args != null && e.Args.Length > 0)
            {
                string arg = e.Args[0];
                if (arg.StartsWith("/Splash:", StringComparison.OrdinalIgnoreCase))
                {
                    char val = arg[arg.Length - 1];
                    showSplash = (val == 'Y' || val == 'y') ? true : false;
                }
            }
            SplashScreen splash = null;
            if (showSplash)
            {
                // App Start-up time done in SplashScreen form's showing time. Hence GUI will respond immediately and await for 2nd 
                // Process's GUI to open.
                splash = new SplashScreen();
                splash.Show();
                splash.Refresh();
            }
            base.OnStartup(e);

            // Initialize Sync Framework Engine.
            ISyncFramework framework = initializeSyncFramework();
            // A null framework means initializeSyncFramework already traced the error and called
            // Shutdown(-1), so only the splash is closed here.
            if (framework != null && _mainViewModel == null)
            {
                // Create and Hook MainViewModel to MainView
                var view = new SyncWindow();
                _mainViewModel = view.DataContext as MainViewModel;

                // Create the notifier
                InitTrayIcon();

                // Close Splash Screen, Open-up Sync Window
                if (splash != null)
                {
                    splash.Close();
                }

                // Check Self Updates, Schedule next update check & Enter Polling mode.
                framework.ScheduleAutoUpdate();

                // Show GUI
                showGUI(framework);
            }
            else
            {
                // close Splash Screen -> Shut-down Application
                if (splash != null)
                {
                    splash.Close();
                }
            }
        }

        /// <summary>
        /// Called by SingleInstanceManager when the program is launched again; commandLine is not
        /// read. If HighlightVisibleWindow reports no visible window, the startup window choice is
        /// repeated, provided the framework singleton exists.
        /// </summary>
        public void Activate(ReadOnlyCollection<string> commandLine)
        {
            // show GUI for the initial process
            if(!WindowManager.HighlightVisibleWindow())
            {
                var framework = SyncFrameworkInitializer.Framework;
                if (framework != null)
                {
                    showGUI(framework);
                }
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // EventManager subscribers are told of the close before base.OnExit raises the Exit
            // event; the closing log lines come last.
            System.Diagnostics.Trace.TraceInformation("Shutting Down SKYSITE Client Application...");
            Common.Eventing.EventManager.ApplicationClosed();
            base.OnExit(e);
            Log.WriteLog("=================================================================", Severity.Information);
            Trace.TraceInformation("SKYSITE Client Application exited.");
            Log.WriteLog("=================================================================", Severity.Information);
        }
        #endregion

        #region Methods

        private void InitTrayIcon()
        {
            // Shown and at once hidden, so the notifier exists but stays out of sight until Notify
            // is called.
            _notifier = new AppTaskbarNotifier();
            _notifier.Show();
            _notifier.Hide();
            // Forwards only NotificationEventArgs whose ShowNotification is set; other args are
            // dropped. The fields, including all four message suffixes, are copied into a
            // NotifyObject in constructor order.
            Common.Eventing.EventManager.NotificationAdded += (o, e) =>
            {
                var notificationEventArgs = e as NotificationEventArgs;
                if (notificationEventArgs != null && notificationEventArgs.ShowNotification)
                {
                    _notifier.Notify(new NotifyObject(notificationEventArgs.NotificationId,
                        notificationEventArgs.JobId, notificationEventArgs.ItemType,
                        notificationEventArgs.NotificationMessage,
                        notificationEventArgs.NotificationType, notificationEventArgs.ReasonPhrase,
                        notificationEventArgs.SourcePath, notificationEventArgs.DestinationPath,
                        notificationEventArgs.MessageSuffix, notificationEventArgs.MessageSuffix1,
                        notificationEventArgs.MessageSuffix2, notificationEventArgs.MessageSuffix3));
                }
            };

            Common.Eventing.EventManager.UserStatusChanged += onUserStatusChanged;
        }

        /// <summary>
        /// Both signed-in states and NotSignedIn open settings, LoggedInOvernetworkDown opens the
        /// invalid-password window, and any other state does nothing. No window opens while the
        /// framework is logging out.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var loginMessage = e as UserStatusChangedEventArgs;
            if (loginMessage == null) return; // This event is not meant for us
            
            switch(loginMessage.Status)
            {
                case LoginState.LoggedIn:
                case LoginState.LoggedInOfflineBeforeWorking:
                    if (!SyncFrameworkInitializer.Framework.IsLoggingOut)
                    {
                        WindowManager.InvokeSettings();
                    }
                    break;
                
                case LoginState.NotSignedIn:
                    if (!SyncFrameworkInitializer.Framework.IsLoggingOut)
                    {
                        WindowManager.InvokeSettings();
                    }
                    break;

                case LoginState.LoggedInOvernetworkDown:
                    
                    if (!SyncFrameworkInitializer.Framework.IsLoggingOut)
                    {
                        WindowManager.InvokeInvalidPassword();
                    }
                    break;
            }
        }

        /// <summary>
        /// Order matters: the framework starts with branding info, proxy settings come next, then
        /// the detection handler is subscribed, then AutoLogin runs. On any exception it traces,
        /// shuts down with exit code -1 and returns null.
        /// </summary>
        private ISyncFramework initializeSyncFramework()
        {
            // The two lambdas set the wait cursor and restore the default; the using block wraps
            // both the success and the failure path.
            using (var cursorHandler = new Common.AutoExecuteStartFinishTasks(
                () => { System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor; },
                () => { System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; }
                ))
            {
                IBrandingInfo brandingConfigs = new BrandingInfo();
                try
                {
                    ISyncFramework framework = SyncFrameworkInitializer.Start(brandingConfigs);

                    // Apply proxy settings before you start anything else.
                    framework.ApplyProxySettings();
                    // Subscribed before AutoLogin, so a detection raised during login reaches the
                    // handler.
                    Common.Eventing.EventManager.NetworkPathAndAdminDetectedOnStartHandler += NetworkPathAndAdminDetectedOnStart;
                    framework.AutoLogin();
                    return framework;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("Sync Framework Initialization Failed! Error:{0}", ex.Message);
                    Shutdown(-1); // Application crashed: Error code -1
                    return null;
                }
            }
        }

        /// <summary>
        /// LoggedIn or LoggedInOfflineBeforeWorking opens the sync window when the active user
        /// setting has a LocalPath, else settings. LoggedInOvernetworkDown or NetworkUnavailable
        /// calls SetStartup and opens the invalid-password window, with an error dialog first only
        /// for NetworkUnavailable. Every other status calls SetStartup and opens settings.
        /// </summary>
        private  void showGUI(ISyncFramework framework)
        {

            var loginStatus = framework.LoginStatus;
            if (loginStatus == LoginState.LoggedIn || loginStatus == LoginState.LoggedInOfflineBeforeWorking)
            {
                // Directly open Sync Window, if Sync Root Directory Path is saved in DB.
                UserSettingHelper helper = new UserSettingHelper();
                var setting = helper.GetActiveUserSetting();

                if (setting != null && !string.IsNullOrEmpty(setting.LocalPath))
                {
                    WindowManager.InvokeSync();
                }
                else
                {
                    WindowManager.InvokeSettings();
                }
            }
            else if (loginStatus == LoginState.LoggedInOvernetworkDown || loginStatus== LoginState.NetworkUnavailable)
            {
                // Remove client start from system boot up, until proper login is done by user.
                UserSettingHelper helper = new UserSettingHelper();
                helper.SetStartup(true, StringTable.ApplicationNameShort);
                    
                if (loginStatus == LoginState.NetworkUnavailable)
                    WindowManager.ErrorDialog("Could not sign in due to Network issue!! Check your connection and enter Username/Password again");

                WindowManager.InvokeInvalidPassword();
            }
            else
            {
                // Remove client start from system boot up, until proper login is done by user.
                UserSettingHelper helper = new UserSettingHelper();
                helper.SetStartup(true, StringTable.ApplicationNameShort);
                    
                WindowManager.InvokeSettings();
            }
        }

        /// <summary>
        /// Raised through EventManager after initializeSyncFramework subscribes it; the dialog is
        /// shown before the application shuts down.
        /// </summary>
        private void NetworkPathAndAdminDetectedOnStart(object sender, EventArgs e)
        {
            WindowManager.ErrorDialog("Access denied – Network path." + Environment.NewLine + "It seems, Skysite sync is running with administrator privileges. Please re-start sync with normal mode to get access of network path." + Environment.NewLine + "Please contact support, if issue remains same." + Environment.NewLine);
            this.Shutdown();
        }
        #endregion
    }
}

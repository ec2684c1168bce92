/*
 * Starts the client process. Main registers global exception logging, handles two command-line
 * switches that clean up or recreate shortcuts and registry entries and then exit, and lets
 * ConfigEncryptionHelper end the run. Otherwise it hands control to SingleInstanceManager, built
 * on the Visual Basic application framework. In the first process the manager runs the WPF App
 * inside OnStartup; a later launch is routed to OnStartupNextInstance, which calls App.Activate.
 */
namespace Dalnotix.Synchronization
{
	using System.Collections.ObjectModel;
	using Microsoft.VisualBasic.ApplicationServices;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Framework.Helpers;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Helpers;
    using Dalnotix.Synchronization.Resources;
    using Dalnotix.Synchronization.ViewModels;

	/// <summary>
	/// Uses the Visual Basic Framework to ensure that the application only runs once.
	/// </summary>
	public class SingleInstanceManager : WindowsFormsApplicationBase
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SingleInstanceManager"/> class.
		/// </summary>
		public SingleInstanceManager()
		{
			// Makes the Visual Basic framework send later launches to the running process instead
			// of starting a second copy.
			this.IsSingleInstance = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Kept so OnStartupNextInstance can reach the running App.
		/// </summary>
		private App application;
		private ReadOnlyCollection<string> commandLine;
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Runs the application's OnStartup event handler.
		/// </summary>
		/// <param name="eventArgs"></param>
		/// <returns>A bool indicating whether or not to start the application.</returns>
		protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
		{
		    // The file version of this assembly is read only for the startup and exit log lines.
		    System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo myFI = FileVersionInfo.GetVersionInfo(ass.Location);
            String version = myFI.FileVersion;

            Common.Log.WriteLog("=================================================================", Severity.Information);
            Common.Log.WriteLog(String.Format("Starting SKYSITE Client Application v{0}...", version), Severity.Information);
            Common.Log.WriteLog("=================================================================", Severity.Information);

            commandLine = eventArgs.CommandLine;
			// Run blocks until the WPF application exits; returning false afterwards tells the
			// Visual Basic framework not to start its own main form.
			this.application = new App();
            this.application.Run();

            Common.Log.WriteLog("Exiting DORBENOR File Folder Sync. Application " + version, Severity.Information);
		    return false;
		}

		/// <summary>
		/// Called when the application is exiting.
		/// </summary>
		protected override void OnShutdown()
		{
			Common.Log.WriteLog("Shutting Down SKYSITE Client Application...", Severity.Information);
			base.OnShutdown();
		}


		/// <summary>
		/// This is invoked when another application has trying to start and
		/// activate the window.
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
		{
            try
            {
                // Logs the forwarded command line, lets the base class raise StartupNextInstance,
                // then asks the running App to show or highlight a window.
                Common.Log.WriteLog(string.Format("Application invoked: {0} - CommandLine: {1}", DateTime.Now.ToString(), string.Join(" ", eventArgs.CommandLine)), Severity.Information);
                base.OnStartupNextInstance(eventArgs);
                this.application.Activate(eventArgs.CommandLine);
            }
            catch (Exception e)
            {
                // The exception is swallowed; only the method name is logged.
                Common.Log.WriteLog("OnStartupNextInstance", Severity.Information);
            }
		}

		protected override bool OnUnhandledException(Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventArgs e)
		{
		    try
		    {
		        // These format strings have no placeholders, so the empty argument array leaves
		        // the text unchanged.
		        Common.Log.WriteLog(string.Format("=================================================================", (object)new object[]{}), Severity.Error);
		        Common.Log.WriteLog(string.Format("Unhandled Exception Caught:{0}!", e.Exception != null ? e.Exception.ToString() : "N/A"), Severity.Error);
		        Common.Log.WriteLog(string.Format("Exiting Application due to unhandled exception!", (object)new object[]{}), Severity.Error);
                Common.Log.WriteLog(string.Format("=================================================================", (object)new object[] { }), Severity.Error);
                return base.OnUnhandledException(e);
		    }
		        catch (Exception exp) 
		    {
		        Common.Log.WriteLog(string.Format("Exception Caught while handling UnhandledException - due to programing error! Error: {0}!", exp.Message), Severity.Error);
		        // If logging itself fails, false is returned and the message of that second error
		        // is logged.
		        return false;
		    }
		}
		#endregion
	}

	/// <summary>
	/// [STAThread] on Main gives the single-threaded apartment that WPF and WinForms UI require.
	/// </summary>
	public class EntryPoint
	{
		/// <summary>
		/// Application entry point.
		/// </summary>
		[STAThreadAttribute()]
		public static void Main(string[] args)
		{
            startRENTANOApplication(args);
        }

		/// <summary>
		/// A named-mutex alternative to SingleInstanceManager. OpenExisting succeeds only if a
		/// mutex with the short app name exists; then a warning box appears and nothing starts.
		/// Otherwise WaitHandleCannotBeOpenedException leads to creating the mutex, running
		/// startup, and closing it in finally once startup returns.
		/// </summary>
		private static void startByOpeningMutex(string[] args)
        {

            try
            {
                System.Threading.Mutex.OpenExisting(Common.Management.ApplicationNameShort);
                var instanceRunningMessage = string.Format(Common.Management.ApplicationNameShort + " " + Common.Management.MultipleInstanceError);
                Log.WriteLog(instanceRunningMessage, Severity.Information);
                System.Windows.Forms.MessageBox.Show(instanceRunningMessage, Common.Management.ApplicationNameShort, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                // Created without initial ownership; keeping it open while the app runs is what
                // makes the name findable by another launch.
                System.Threading.Mutex mutex = new System.Threading.Mutex(false, Common.Management.ApplicationNameShort);
                try
                {
                    Log.WriteLog("Mutex opened to enforce single instance.", Severity.Information);
                    startRENTANOApplication(args);
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, Severity.Information);
                }
                finally
                {
                    mutex.Close();
                    Log.WriteLog(string.Format("Mutex (single instance) closed."), Severity.Information);
                }
            }
        }
        
        private static void startRENTANOApplication(string[] args)
        {
            // Both handlers only log. CatchException sends WinForms UI-thread exceptions to
            // ThreadException.
            AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(AppDomain_UnhandledException);
            System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            try
            {
                // Maintenance switch: exact match on the first argument. It deletes the app's
                // roaming AppData folder recursively, logging any failure and carrying on, then
                // removes shortcuts and the browser-version registry entry, and returns without
                // starting the UI.
                if (args != null && args.Length > 0) {
                    if (args[0] == "!@#$!Delete!@#$!AppData!@#$!") {
                        string ASKDataPath = Alphaleonis.Win32.Filesystem.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Common.Management.ApplicationNameShort);

                        try {
                            Alphaleonis.Win32.Filesystem.Directory.Delete(ASKDataPath, true);
                        } catch (Exception e) {
                            Log.WriteLog("Unable to delete AppData because of the following exception : " + e.ToString(), Severity.Information);
                        }

                        DeleteShortcuts ds = new DeleteShortcuts();
                        ds.DeleteShortcutFromPanel();

                        DeleteShortcuts.DeleteIEBrowserVersionRegistry();
                        return;
                    }
                    // Maintenance switch: removes the old favourites shortcut, then creates a
                    // shortcut and registry entry for the sync folder stored in the database or
                    // for a computed default. Any exception is logged and the process returns.
                    if(args[0] == "!@#$!@Create!@#$!@Shortcut!@#$!@") {
                        DeleteShortcuts ds = new DeleteShortcuts();
                        try {
                            ds.DeleteOldShortcutFromFavourites();

                            string skysiteshellLocalPath = new UserSettingHelper().LocalPathInDB();
                            if (string.IsNullOrEmpty(skysiteshellLocalPath)) {
                                string UserProfilePath = System.IO.Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName;
                                UserProfilePath = System.IO.Directory.GetParent(UserProfilePath).ToString();

                                skysiteshellLocalPath = UserProfilePath + "\\" + StringTable.ApplicationNameSyncDirectory.ToString();
                            }

                            CreateShortcut newshortcut = new CreateShortcut();
                            newshortcut.CreateShortcutSetRegistory(skysiteshellLocalPath);

                            CreateShortcut.SetIEBrowserVersionRegistry();
                        } catch (Exception e) {
                            Log.WriteLog("Unable to install new build : " + e.ToString(), Severity.Information);
                        }
                        return;
                    }
                }

                // When Encrypt returns true the process ends here without launching the UI.
                if (ConfigEncryptionHelper.Encrypt(args))
                {
                    return;
                }
                else {
                    Log.WriteLog("Starting RENTANO Application...", Severity.Information);
                    // Run invokes OnStartup in the first process, or forwards args to the running
                    // one.
                    new SingleInstanceManager().Run(args);
                }
            }
            catch (Exception ex) {
                // Any exception that escapes startup is logged, and Main then returns.
                Log.WriteLog("startRENTANOApplication - Uncaught exception : " + ex.ToString(), Severity.Information);
            }
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
            Log.WriteLog("Application.ThreadException: =>"+ e.Exception.ToString(), Severity.Information);
		}

		static void AppDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
            Log.WriteLog("AppDomain.UnhandledException: =>"+ ((Exception)e.ExceptionObject).ToString(), Severity.Information);
		}
    }
}

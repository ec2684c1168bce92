/*
 * Holds the commands for showing or hiding the main window, exiting the application, signing out,
 * and an About entry. WindowShowCommand reads the active user setting, the flags that PIN
 * verification leaves in WindowManager and the framework's LoginStatus to pick the settings,
 * invalid-password or sync window. LogoutUserCommand confirms with the user, then signs out on a
 * background task while clearing login state on the view model passed in. AppExitCommand asks for
 * confirmation, adding a warning while containers are still initializing, before shutting the
 * application down.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;



namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// Represent events for windows commands
    /// </summary>
    public class WindowShowCommand : ICommand
    {
        /// <summary>
        /// Fixed at construction; false makes Execute hide a MainViewModel instead of opening a
        /// window.
        /// </summary>
        private bool visible;

        public WindowShowCommand(bool visible)
        {
            this.visible = visible;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Stays null if reading the setting throws; the exception is only traced, and Execute
            // continues with the no-setting path below.
            UserSettingsProxy userSetting = null;
            try
            {
                userSetting = new UserSettingHelper().GetActiveUserSetting();
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception caught & digested while executing '{0}' command [Executing Method: GetActiveUserSetting]! Exception:{1}", this.GetType().Name, ex.Message);
                Trace.TraceError(ex.StackTrace);
            }

            // With a configured local path, the decision is made in this block and Execute returns
            // without reaching the code below.
            if (userSetting != null && !String.IsNullOrEmpty(userSetting.LocalPath))
            {
                // Hiding applies only when the command was built with visible false and the
                // parameter is a MainViewModel; otherwise the window checks below run in order.
                if (visible == false && parameter is MainViewModel)
                {
                    (parameter as MainViewModel).Visible = false;
                }
                else if (WindowManager.IsLastViewSettingsInvalidPin)
                {
                    // Checks run in priority order: the settings-invalid-PIN flag first, then a
                    // Failed or NetworkUnAvailable login, then an unauthorized login after an
                    // invalid-password view without PIN.
                    WindowManager.InvokeSettings();
                }
                else if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.Failed || SyncFrameworkInitializer.Framework.LoginStatus == LoginState.NetworkUnAvailable)
                {
                    WindowManager.InvokeInvalidPassword();
                }
                else if (WindowManager.IsLastViewInvalidPasswordWithoutPIN && SyncFrameworkInitializer.Framework.LoginStatus == LoginState.UnAuthorized)
                {
                    WindowManager.InvokeInvalidPassword();
                }
                else
                {
                    // A busy settings window is left alone, so an operation running there isn't
                    // closed by opening sync.
                    BaseViewModel bvm = WindowManager.GetViewModelFromActiveWindows<SyncSettings>();
                    if (bvm != null && bvm is SettingsViewModel && bvm.IsBusy)
                    {
                        return;
                    }
                    // Every open window is closed before the sync window is shown.
                    WindowManager.CloseAllBut(null);

                    WindowManager.InvokeSync();
                }
                return;
            }

            if (userSetting != null && String.IsNullOrEmpty(userSetting.LocalPath))
            {
                
                 // After this dialog, execution continues into the checks below rather than
                 // returning.
                 WindowManager.ErrorDialog(StringTable.SelectLocalPath);
                

            }

            if (userSetting != null && WindowManager.IsLastViewSettingsInvalidPin)
            {
                WindowManager.InvokeSettings();
            }
            else if (userSetting != null && SyncFrameworkInitializer.Framework.LoginStatus == LoginState.Failed || SyncFrameworkInitializer.Framework.LoginStatus == LoginState.NetworkUnAvailable)
            {
                // Because && binds tighter than ||, the NetworkUnAvailable test also applies when
                // userSetting is null.
                WindowManager.InvokeInvalidPassword();
            }
            else if (WindowManager.IsLastViewInvalidPasswordWithoutPIN && SyncFrameworkInitializer.Framework.LoginStatus == LoginState.UnAuthorized)
            {
                WindowManager.InvokeInvalidPassword();
            }
            else
            {
                // Reached when no other condition matches, including when the user setting could
                // not be read.
                WindowManager.InvokeSettings();
            }       
        }
    }

    /// <summary>
    /// Represent events for exit sync client
    /// </summary>
    public class AppExitCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            string msg = "Are you sure you want to exit?";
            // Example: with initialization in progress, the prompt is ExitWarning, a newline, then
            // the question.
            if (new ContainerHelper().IsContainerInitializationInProgress())
            {
                msg = StringTable.ExitWarning + Environment.NewLine + msg;
            }

            // Shutdown happens only when the user answers yes.
            if (WindowManager.QuestionDialog(msg))
                System.Windows.Application.Current.Shutdown();
        }
    }
    /// <summary>
    /// Represent events for about sync
    /// </summary>
    public class AboutCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {

        }

    }

    /// <summary>
    /// Represent events for logout sync
    /// </summary>
    public class LogoutUserCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            DeleteShortcuts ds = new DeleteShortcuts();
            // The stored local path is read before signing out, so it can still be passed to
            // SetShortcutPathEmpty afterwards.
            string localpath = new UserSettingHelper().LocalPathInDB();
            
            SettingsViewModel settingsvm = parameter as SettingsViewModel;
            if (settingsvm != null && WindowManager.QuestionDialog(StringTable.ConfirmLogout))
            {
                settingsvm.IsBusy = true;

                // Logout runs on a background task; the view model is reset only after LogoutUser
                // returns.
                Task.Factory.StartNew(() =>
                {
                    settingsvm.ReasonForBeingBusy = StringTable.LogoutInProgress;
                    UserHelper userHelper = new UserHelper();
                    userHelper.LogoutUser(true);

                    settingsvm.ReasonForBeingBusy = "Sign out & unlink process completed successfully.";

                    settingsvm.IsLoggedIn = false;
                    settingsvm.ShowPIN = false;
                    settingsvm.IsPINVerified = false;
                    settingsvm.IsLoggedINAndPINVerified = false;
                    settingsvm.UserName = null;
                    settingsvm.Password = null;
                    settingsvm.IsBusy = false;
                });
                // Called on the invoking thread right after the task starts, so it does not wait
                // for the logout to finish.
                ds.SetShortcutPathEmpty(localpath);
                
            }

            // Same flow for the invalid-password view, which reports completion with a message
            // dialog instead of ReasonForBeingBusy.
            InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;
            if (ipvm != null && WindowManager.QuestionDialog(StringTable.ConfirmLogout))
            {
                ipvm.IsBusy = true;

                Task.Factory.StartNew(() =>
                {

                    ipvm.ReasonForBeingBusy = StringTable.LogoutInProgress;
                    UserHelper userHelper = new UserHelper();
                    userHelper.LogoutUser(true);
                    WindowManager.MessageDialog("Sign out & unlink process completed successfully.");
                    ipvm.IsLoggedIn = false;
                    ipvm.ShowPIN = false;
                    ipvm.IsPINVerified = false;
                    ipvm.IsLoggedINAndPINVerified = false;
                    ipvm.UserName = null;
                    ipvm.Password = null;
                    ipvm.IsBusy = false;
                });
                ds.SetShortcutPathEmpty(localpath);

            }

        }
    }
}

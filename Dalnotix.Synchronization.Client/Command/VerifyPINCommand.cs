/*
 * Verifies a user-entered PIN against the sync framework on a background task and pushes the
 * outcome into whichever view model is passed as the command parameter. An
 * InvalidPasswordViewModel gets a mirrored, locally created SettingsViewModel and is routed to the
 * sync or invalid-password window. A SettingsViewModel is updated in place and reports failures
 * through error dialogs. Both paths set the WindowManager flags that WindowShowCommand later reads
 * to pick a window, and both clear the entered Password and PIN once verification finishes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Common.Eventing;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// Component for verifying pin
    /// </summary>
    public class VerifyPINCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;

            // This branch runs only for an InvalidPasswordViewModel with a non-empty PIN;
            // otherwise control falls through to the SettingsViewModel check below.
            if (ipvm != null && !String.IsNullOrEmpty(ipvm.PIN))
            {

                // A separate view model that receives the same state as ipvm; it is constructed
                // here and not handed to any other call in this method, so its updates stay local
                // to the task.
                SettingsViewModel svmUpdatePassword = new SettingsViewModel();
                // Set before the task starts so the view shows busy at once; every outcome inside
                // the task resets it to false at the end.
                ipvm.IsBusy = true;

                UserHelper userhelper = new UserHelper();

                // StartNew returns without waiting, so Execute returns while the PIN is still
                // being verified, and the view models are updated from the worker thread.
                Task.Factory.StartNew(() =>
                {

                    // The PIN is read from ipvm inside the task, after IsBusy has been set, and is
                    // cleared only once this call returns.
                    LoginState state = SyncFrameworkInitializer.VerifyPIN(ipvm.PIN);
                    if (state == LoginState.FullyAuthenticated)
                    {
                        svmUpdatePassword.ContainersCountHeading = null;
                        svmUpdatePassword.IsLoggedIn = true;
                        svmUpdatePassword.UserName = userhelper.UserName;
                        svmUpdatePassword.SelectedIndex = 0;
                        svmUpdatePassword.ShowPIN = false;
                        svmUpdatePassword.IsPINVerified = true;
                        svmUpdatePassword.IsLoggedINAndPINVerified = true;

                        svmUpdatePassword.ReasonForBeingBusy = "PIN verification is successful.";

                        svmUpdatePassword.AuthenticationFailureReason = string.Empty;

                        ipvm.IsLoggedIn = true;
                        ipvm.ShowPIN = false;
                        ipvm.IsPINVerified = true;
                        ipvm.IsLoggedINAndPINVerified = true;
                        ipvm.UserName = userhelper.UserName;
                        ipvm.ReasonForBeingBusy = "PIN verification is successful.";
                        ipvm.AuthenticationFailureReason = string.Empty;
                        // Clearing both WindowManager flags stops WindowShowCommand from reopening
                        // the invalid-password or settings view after a successful PIN.
                        WindowManager.IsLastViewInvalidPasswordWithoutPIN = false;

                        WindowManager.IsLastViewSettingsInvalidPin = false;
                        UserSettingHelper usersettingshelper = new UserSettingHelper();
                        // With no stored local path, one is obtained through LocalPathHelper and
                        // passed to the framework; otherwise the framework is told directly that
                        // authentication completed.
                        if (!usersettingshelper.IsLocalPathSet())
                        {
                            
                            LocalPathHelper lph= new LocalPathHelper();
                            string path = lph.settingLocalPath();
                            SyncFrameworkInitializer.setLocalPath(path);
                        }
                        else
                        {
                            SyncFrameworkInitializer.InvokeFullyAuthenticated();
                            
                        }
                        // The sync window is shown in both cases, after the local path step.
                        WindowManager.InvokeSync();
                        
                    }
                    else if(state==LoginState.NetworkUnAvailable)
                    {
                        
                        // A network failure clears any earlier failure text instead of showing a
                        // stale reason, and leaves the WindowManager flags unchanged.
                        svmUpdatePassword.AuthenticationFailureReason = string.Empty;
                        ipvm.AuthenticationFailureReason = string.Empty;
                        WindowManager.ErrorDialog("Network Failure!! Try again.");
                        
                    }
                    else if (state == LoginState.Failed)
                    {
                        // The failure reason comes from the framework state left by VerifyPIN.
                        svmUpdatePassword.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                        ipvm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;

                        // IsLastViewSettingsInvalidPin ends up as the negation of IsIPFailure, so
                        // an IP failure does not send WindowShowCommand back to the settings view.
                        if (SyncFrameworkInitializer.Framework.IsIPFailure)
                        {
                            WindowManager.IsLastViewSettingsInvalidPin = false;
                        }
                        else
                        {
                            WindowManager.IsLastViewSettingsInvalidPin = true;
                        }
                        // A locked account overrides that: both models are marked logged out, the
                        // settings model moves to SelectedIndex 1, and the flag is cleared again.
                        if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                        {
                            ipvm.IsLoggedIn = false;
                            ipvm.ShowPIN = false;
                            svmUpdatePassword.IsLoggedIn = false;
                            svmUpdatePassword.ShowPIN = false;
                            svmUpdatePassword.SelectedIndex = 1;
                            WindowManager.IsLastViewSettingsInvalidPin = false;

                        }
                        // Only the Failed state opens the invalid-password window; any LoginState
                        // other than the three handled here just reaches the cleanup below.
                        WindowManager.InvokeInvalidPassword();

                    }
                    // Runs after every outcome, so the entered Password and PIN do not remain on
                    // either model once verification ends.
                    ipvm.Password = null;
                    ipvm.PIN = null;
                    ipvm.IsBusy = false;
                    svmUpdatePassword.Password = null;
                    svmUpdatePassword.PIN = null;
                    svmUpdatePassword.IsBusy = false;

                });
            }

            SettingsViewModel settingsvm = parameter as SettingsViewModel;

            // This branch runs only for a SettingsViewModel with a non-empty PIN.
            if (settingsvm != null && !String.IsNullOrEmpty(settingsvm.PIN))
            {
                
                settingsvm.IsBusy = true;
                // ErrorMessage is cleared up front so a previous failure message disappears while
                // verification runs.
                settingsvm.ErrorMessage = null;

                // Captured by the task's lambda. It is set only on full authentication and is read
                // after result handling to decide whether to configure the local path.
                bool logedinSuccess = false;
                Task.Factory.StartNew(() =>
                {
                    UserHelper userhelper = new UserHelper();

                    // The connection is checked before calling VerifyPIN; without it the PIN is
                    // not sent and only an error dialog is shown.
                    if (!ChangeSetProxy.Internet)
                    {
                        settingsvm.ReasonForBeingBusy = StringTable.InternetUnavailable;
                        WindowManager.ErrorDialog(settingsvm.ReasonForBeingBusy);
                    }
                    else
                    {
                        settingsvm.ReasonForBeingBusy = "Verifying PIN";

                        LoginState state = SyncFrameworkInitializer.VerifyPIN(settingsvm.PIN);
                        if (state == LoginState.FullyAuthenticated)
                        {

                            WindowManager.IsLastViewSettingsInvalidPin = false;
                            logedinSuccess = true;
                            settingsvm.ContainersCountHeading = null;
                            settingsvm.IsLoggedIn = true;
                            settingsvm.UserName = userhelper.UserName;
                            settingsvm.SelectedIndex = 0;
                            settingsvm.ShowPIN = false;
                            settingsvm.IsPINVerified = true;
                            settingsvm.IsLoggedINAndPINVerified = true;

                            settingsvm.ReasonForBeingBusy = "PIN verification is successful.";

                            settingsvm.AuthenticationFailureReason = string.Empty;
                        }

                        else
                        {
                            // Internet is read again, so the message separates a dropped
                            // connection from a wrong PIN. For example, with the connection still
                            // up, the text becomes "Login failed due to invalid PIN!".
                            string reason = ChangeSetProxy.Internet ? "invalid PIN" : "unavailability of internet connection";
                            settingsvm.ReasonForBeingBusy = String.Format("Login failed due to {0}!", reason);
                            settingsvm.ErrorMessage = settingsvm.ReasonForBeingBusy;

                            settingsvm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;

                            // Same flag rules as the InvalidPasswordViewModel path: the flag is
                            // the negation of IsIPFailure, and a locked account clears it and logs
                            // the user out.
                            if (SyncFrameworkInitializer.Framework.IsIPFailure)
                            {
                                WindowManager.IsLastViewSettingsInvalidPin = false;
                            }
                            else
                            {
                                WindowManager.IsLastViewSettingsInvalidPin = true;
                            }
                            if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                            {
                                WindowManager.IsLastViewSettingsInvalidPin = false;
                                settingsvm.IsLoggedIn = false;
                                settingsvm.ShowPIN = false;
                                settingsvm.SelectedIndex = 1;
                            }
                            // Unlike the other branch, a failure here shows an error dialog
                            // instead of opening the invalid-password window.
                            WindowManager.ErrorDialog(settingsvm.ReasonForBeingBusy);
                            

                        }
                    }

                    settingsvm.Password = null;
                    settingsvm.PIN = null;

                    // A new handler is attached on each run of this branch, whatever the outcome;
                    // it clears IsBusy whenever the framework raises LocalPathIsSet.
                    EventManager.LocalPathIsSet += (o, e) =>
                        {
                            settingsvm.IsBusy = false;
                            
                        };

                    // Here the local path is configured after every successful verification,
                    // without the IsLocalPathSet check used in the other branch, and the sync
                    // window is not opened.
                    if (logedinSuccess)
                    {
                        LocalPathHelper lph= new LocalPathHelper();
                        string path = lph.settingLocalPath();
                        SyncFrameworkInitializer.setLocalPath(path);
                    }
                    // IsBusy is also cleared directly once setLocalPath returns or is skipped.
                    settingsvm.IsBusy = false;

                });
            }

        }
    }
}

/*
 * Signs a user in from either an InvalidPasswordViewModel or a SettingsViewModel passed as the
 * command parameter, with one region for each type. Each region has an SSO path and a password
 * path. The SSO path asks SyncFrameworkInitializer for identity-provider URLs, shows an IDPWindow
 * modally, then sends the returned SAML value to LoginViaSSO on a background task. The password
 * path calls Login on a background task. The LoginState result decides the view-model flags,
 * whether a default local path is assigned, and which window WindowManager opens.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Helpers;

namespace Dalnotix.Synchronization.Command
{
    public class LogUserWithSsoCommand : ICommand
    {
        /// <summary>
        /// Represents the parameterless method that can handle events that have no event data.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// This method will decide if the command can be executed.
        /// </summary>
        /// <param name="parameter">Parameter to use to decide if the command can execute.</param>
        /// <returns>True in this case - always.</returns>
        public bool CanExecute(object parameter)
        {
            // Because this always returns true, the bound control is never disabled; the email,
            // password and SSO checks all happen inside Execute.
            return true;
        }
        /// <summary>
        /// Logs the user into the system.
        /// </summary>
        /// <param name="parameter">Parameter to use for execution of the command.</param>
        public void Execute(object parameter)
        {
            #region Caste from InvalidPasswordViewModel

            // The as cast yields null for any other type, so this region runs only for an
            // InvalidPasswordViewModel; a SettingsViewModel falls through to the second cast
            // below.
            InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;

            if (ipvm != null)
            {
                // The SSO path needs a non-empty email and IsSSO set; with an empty email neither
                // this path nor the password path below runs, and nothing changes.
                if (!string.IsNullOrEmpty(ipvm.LoginEmail) && ipvm.IsSSO)
                {
                    // A new SettingsViewModel instance is created here and receives the same state
                    // changes as ipvm throughout this branch.
                    SettingsViewModel svm1 = new SettingsViewModel();
                    ipvm.ReasonForBeingBusy = "";
                    // IsBusy is set before the SSO lookup and the modal dialog, which both block
                    // this thread.
                    ipvm.IsBusy = true;

                    // Created on the calling thread; its UserName is read inside the background
                    // task once the login has finished.
                    UserHelper userhelper = new UserHelper();
                    // GetSSOInfo returns the sign-in request URL and SAML response URL for this
                    // email; Message carries the text reported if those URLs are missing.
                    ISSOClientInfo ssoinfo = SyncFrameworkInitializer.GetSSOInfo(ipvm.LoginEmail, out string Message);
                    // Both URLs must be non-empty to open the identity-provider window; if either
                    // is missing, the else branch below reports the sign-in as failed.
                    if (!string.IsNullOrEmpty(ssoinfo.SigninRequestURL) && !string.IsNullOrEmpty(ssoinfo.SamlResponseURL))
                    {
                        var asb = new IDPWindow(ssoinfo.SigninRequestURL, ssoinfo.SamlResponseURL, UriKind.RelativeOrAbsolute);
                        asb.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        // ShowDialog blocks until the window closes, so IsAuthenticated and
                        // SAMLValue are read only after the user finishes or cancels.
                        asb.ShowDialog();

                        if (asb.IsAuthenticated)
                        {
                             // The login call runs on a thread-pool task, which keeps the calling
                             // thread free; every view-model update inside runs on that task's
                             // thread.
                             System.Threading.Tasks.Task.Factory.StartNew(() =>
                             {
                                 // The email and the SAML value captured by the window are
                                 // exchanged for a LoginState, which selects one of the branches
                                 // below.
                                 LoginState result = SyncFrameworkInitializer.LoginViaSSO(ipvm.LoginEmail, asb.SAMLValue);
                                 // On full authentication, both models are marked logged in, take
                                 // the user name from userhelper, and get a success message; svm1
                                 // selects index 0.
                                 if (result == LoginState.FullyAuthenticated)
                                 {
                                     svm1.ContainersCountHeading = null;
                                     svm1.IsLoggedIn = true;
                                     svm1.UserName = userhelper.UserName;
                                     svm1.SelectedIndex = 0;
                                     svm1.ReasonForBeingBusy = "Sign in is successful.";
                                     svm1.AuthenticationFailureReason = String.Empty;

                                     ipvm.IsLoggedIn = true;
                                     ipvm.UserName = userhelper.UserName;
                                     ipvm.ReasonForBeingBusy = "Sign in is successful.";
                                     ipvm.AuthenticationFailureReason = String.Empty;

                                     // if local path is not assigned, assign the default local path
                                     UserSettingHelper userSettingHelper = new UserSettingHelper();
                                     // Exactly one of two steps runs: a default local path is
                                     // stored when none is set yet, otherwise the
                                     // fully-authenticated notification is raised directly.
                                     if (!userSettingHelper.IsLocalPathSet())
                                     {
                                         LocalPathHelper lcpathhelper = new LocalPathHelper();
                                         string defaultLocalPath = lcpathhelper.settingLocalPath();
                                         SyncFrameworkInitializer.setLocalPath(defaultLocalPath);
                                     }
                                     else
                                     {
                                         SyncFrameworkInitializer.InvokeFullyAuthenticated();
                                     }

                                     // The settings window opens after the local-path step on
                                     // every successful SSO login.
                                     WindowManager.InvokeSettings();
                                 }
                                 else if (result == LoginState.NetworkUnAvailable)
                                 {
                                     // A network failure clears both failure reasons and shows an
                                     // error dialog; the logged-in flags are left as they were.
                                     svm1.AuthenticationFailureReason = String.Empty;
                                     ipvm.AuthenticationFailureReason = String.Empty;
                                     WindowManager.ErrorDialog("Network Failure!! Try again.");
                                 }
                                 else if (result == LoginState.Failed)
                                 {
                                     // The framework's failure reason is copied to svm1 before the
                                     // locked-account check.
                                     svm1.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                     // A locked account resets both models to signed out, hides
                                     // the PIN field and moves svm1 to index 1.
                                     if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                                     {
                                         ipvm.IsLoggedIn = false;
                                         ipvm.ShowPIN = false;
                                         svm1.IsLoggedIn = false;
                                         svm1.ShowPIN = false;
                                         svm1.SelectedIndex = 1;
                                     }

                                     // The invalid-password window opens for every Failed result,
                                     // whether the account is locked or not.
                                     WindowManager.InvokeInvalidPassword();
                                 }

                                 // Reached after every result, including values not handled above,
                                 // so the entered password and PIN are cleared and the busy state
                                 // ends.
                                 ipvm.Password = null;
                                 ipvm.PIN = null;
                                 ipvm.IsBusy = false;

                                 svm1.Password = null;
                                 svm1.PIN = null;
                                 svm1.IsBusy = false;
                             });
                        }
                        else
                        {
                            // When the identity-provider window closes without authentication,
                            // both models are reset to signed out and the secrets are cleared; no
                            // error dialog is shown.
                            ipvm.IsLoggedIn = false;
                            ipvm.ShowPIN = false;
                            svm1.IsLoggedIn = false;
                            svm1.ShowPIN = false;
                            svm1.SelectedIndex = 1;
                            ipvm.Password = null;
                            ipvm.PIN = null;
                            ipvm.IsBusy = false;

                            svm1.Password = null;
                            svm1.PIN = null;
                            svm1.IsBusy = false;
                        }
                    }
                    else
                    {
                        ipvm.IsLoggedIn = false;
                        ipvm.ShowPIN = false;
                        svm1.IsLoggedIn = false;
                        svm1.ShowPIN = false;
                        svm1.SelectedIndex = 1;
                        // The reason text depends on the current connection state; for example,
                        // when ChangeSetProxy.Internet is true the message becomes "Sign in failed
                        // due to invalid credentials."
                        string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                        ipvm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                        svm1.ErrorMessage = svm1.ReasonForBeingBusy;
                        ipvm.Password = null;
                        ipvm.PIN = null;
                        svm1.Password = null;
                        svm1.PIN = null;
                        // The message from GetSSOInfo is stored as the failure reason on both
                        // models. When it is non-empty, it also replaces the generic text shown in
                        // the dialog.
                        ipvm.AuthenticationFailureReason = Message;
                        svm1.AuthenticationFailureReason = Message;
                        if (!string.IsNullOrEmpty(Message))
                            ipvm.ReasonForBeingBusy = Message;
                        // The error dialog is shown before IsBusy is cleared, so the busy state
                        // lasts until the dialog call returns.
                        WindowManager.ErrorDialog(ipvm.ReasonForBeingBusy);
                        ipvm.IsBusy = false;
                        svm1.IsBusy = false;
                    }
                }

                // This check is separate from the SSO one, so it is evaluated whatever the SSO
                // branch above did, whenever both email and password are non-empty.
                if (!string.IsNullOrEmpty(ipvm.LoginEmail) && !string.IsNullOrEmpty(ipvm.Password))
                {
                    SettingsViewModel svm1 = new SettingsViewModel();
                    ipvm.ReasonForBeingBusy = "";
                    ipvm.IsBusy = true;

                    UserHelper userhelper = new UserHelper();
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        // The password login runs on a background task; the third argument passed
                        // is true.
                        LoginState result = SyncFrameworkInitializer.Login(ipvm.LoginEmail, ipvm.Password, true);
                        if (result == LoginState.FullyAuthenticated)
                        {
                            svm1.ContainersCountHeading = null;
                            svm1.IsLoggedIn = true;
                            svm1.UserName = userhelper.UserName;
                            svm1.SelectedIndex = 0;
                            svm1.ReasonForBeingBusy = "Sign in is successful.";
                            svm1.AuthenticationFailureReason = String.Empty;

                            ipvm.IsLoggedIn = true;
                            ipvm.UserName = userhelper.UserName;
                            ipvm.ReasonForBeingBusy = "Sign in is successful.";
                            ipvm.AuthenticationFailureReason = String.Empty;

                            // if local path is not assigned, assign the default local path
                            UserSettingHelper userSettingHelper = new UserSettingHelper();
                            if (!userSettingHelper.IsLocalPathSet())
                            {
                                LocalPathHelper lcpathhelper = new LocalPathHelper();
                                string defaultLocalPath = lcpathhelper.settingLocalPath();
                                SyncFrameworkInitializer.setLocalPath(defaultLocalPath);
                            }
                            else
                            {
                                SyncFrameworkInitializer.InvokeFullyAuthenticated();
                            }

                            // A successful password login opens the sync window, whereas the SSO
                            // path above opens the settings window.
                            WindowManager.InvokeSync();
                        }
                        else
                        {
                            // UnAuthorized is treated as signed in but still needing a PIN.
                            // ShowPIN is set, busy ends, and WindowManager records that the last
                            // view was the invalid-password view without a PIN. The return leaves
                            // the task before the password and PIN are cleared below.
                            if (result == LoginState.UnAuthorized)
                            {
                                svm1.AuthenticationFailureReason = String.Empty;
                                ipvm.IsLoggedIn = true;
                                ipvm.UserName = userhelper.UserName;
                                ipvm.ReasonForBeingBusy = "Sign in is successful.";
                                ipvm.AuthenticationFailureReason = String.Empty;
                                ipvm.ShowPIN = true;
                                ipvm.IsBusy = false;
                                ipvm.AuthenticationFailureReason = String.Empty;
                                WindowManager.IsLastViewInvalidPasswordWithoutPIN = true;
                                return;
                            }
                            else if (result == LoginState.NetworkUnAvailable)
                            {
                                svm1.AuthenticationFailureReason = String.Empty;
                                ipvm.AuthenticationFailureReason = String.Empty;
                                // A network failure clears the failure reasons on both models and
                                // shows an error dialog; the logged-in state is unchanged.
                                WindowManager.ErrorDialog("Network Failure!! Try again.");
                            }
                            else if (result == LoginState.Failed)
                            {
                                // On failure, the framework's reason is copied to both models
                                // before the invalid-password window opens.
                                ipvm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                svm1.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;

                                if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                                {
                                    ipvm.IsLoggedIn = false;
                                    ipvm.ShowPIN = false;
                                    svm1.IsLoggedIn = false;
                                    svm1.ShowPIN = false;
                                    svm1.SelectedIndex = 1;
                                }

                                WindowManager.InvokeInvalidPassword();
                            }
                        }

                        // Reached for every result except UnAuthorized, which returned early.
                        ipvm.Password = null;
                        ipvm.PIN = null;
                        ipvm.IsBusy = false;

                        svm1.Password = null;
                        svm1.PIN = null;
                        svm1.IsBusy = false;
                    });
                }
            }

            #endregion

            #region Cast to Settings ViewMode

            // A second as cast handles the settings view; its value is null whenever the parameter
            // was an InvalidPasswordViewModel.
            SettingsViewModel svm = parameter as SettingsViewModel;
            if (svm != null)
            {
                // For the settings view, the SSO path checks the internet connection before any
                // SSO lookup is attempted.
                if (!string.IsNullOrEmpty(svm.LoginEmail) && svm.IsSSO)
                {
                    svm.ReasonForBeingBusy = "";
                    svm.IsBusy = true;
                    // ErrorMessage is cleared so an error from an earlier attempt is not shown
                    // during this one.
                    svm.ErrorMessage = null;

                    UserHelper userhelper = new UserHelper();

                    // When offline, the InternetUnavailable resource text is shown in a dialog and
                    // the secrets and busy flag are reset; no SSO lookup or window follows.
                    if (!ChangeSetProxy.Internet)
                    {
                        svm.ReasonForBeingBusy = Resources.StringTable.InternetUnavailable;
                        WindowManager.ErrorDialog(svm.ReasonForBeingBusy);

                        svm.Password = null;
                        svm.PIN = null;
                        svm.IsBusy = false;
                    }
                    else
                    {
                        // As in the first region, an empty URL from this lookup leads to the
                        // failure branch, and Message supplies the text.
                        ISSOClientInfo ssoinfo = SyncFrameworkInitializer.GetSSOInfo(svm.LoginEmail, out string Message);
                        if (!string.IsNullOrEmpty(ssoinfo.SigninRequestURL) && !string.IsNullOrEmpty(ssoinfo.SamlResponseURL))
                        {
                            var asb = new IDPWindow(ssoinfo.SigninRequestURL, ssoinfo.SamlResponseURL, UriKind.RelativeOrAbsolute);
                            asb.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                            asb.ShowDialog();

                            if (asb.IsAuthenticated)
                            {
                                 System.Threading.Tasks.Task.Factory.StartNew(() =>
                                 {
                                     // The SAML value read from the closed window is sent on a
                                     // background task.
                                     LoginState result = SyncFrameworkInitializer.LoginViaSSO(svm.LoginEmail, asb.SAMLValue);
                                     if (result == LoginState.FullyAuthenticated)
                                     {
                                         // Full authentication here also sets the PIN-verified
                                         // flags directly, so no PIN step follows in the settings
                                         // view.
                                         svm.ShowPIN = false;
                                         svm.IsPINVerified = true;
                                         svm.IsLoggedINAndPINVerified = true;
                                         svm.ContainersCountHeading = null;
                                         svm.IsLoggedIn = true;
                                         svm.UserName = userhelper.UserName;
                                         svm.SelectedIndex = 0;
                                         svm.ReasonForBeingBusy = "Sign in is successful.";
                                         svm.AuthenticationFailureReason = String.Empty;
                                         svm.Password = null;
                                         svm.PIN = null;
                                         svm.IsBusy = false;

                                         // The handler is attached before setLocalPath runs, so
                                         // IsBusy is cleared when LocalPathIsSet is raised. Each
                                         // successful sign-in on this path adds one more handler.
                                         EventManager.LocalPathIsSet += (o, e) =>
                                         {
                                             svm.IsBusy = false;
                                         };

                                         // This path always stores the default local path, without
                                         // checking IsLocalPathSet and without raising the
                                         // fully-authenticated notification here.
                                         LocalPathHelper lcpathhelper = new LocalPathHelper();
                                         string defaultLocalPath = lcpathhelper.settingLocalPath();
                                         SyncFrameworkInitializer.setLocalPath(defaultLocalPath);
                                     }
                                     else
                                     {
                                         // Any result other than FullyAuthenticated, including
                                         // UnAuthorized and NetworkUnAvailable, is reported as a
                                         // failed sign-in. The reason text is chosen from the
                                         // connection state at this moment.
                                         string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                                         svm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                                         svm.ErrorMessage = svm.ReasonForBeingBusy;
                                         svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;

                                         // A locked account signs the view out, hides the PIN
                                         // field and selects index 1.
                                         if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                                         {
                                             svm.IsLoggedIn = false;
                                             svm.ShowPIN = false;
                                             svm.SelectedIndex = 1;
                                         }
                                         svm.Password = null;
                                         svm.PIN = null;
                                         svm.IsBusy = false;

                                         // The dialog is shown after IsBusy is cleared and the
                                         // secrets are reset.
                                         WindowManager.ErrorDialog(svm.ReasonForBeingBusy);
                                     }
                                 });
                            }
                            else
                            {
                                // Cancelling the identity-provider window signs the view out and
                                // resets the secrets and the busy flag, with no dialog.
                                svm.IsLoggedIn = false;
                                svm.ShowPIN = false;
                                svm.SelectedIndex = 1;
                                svm.Password = null;
                                svm.PIN = null;
                                svm.IsBusy = false;
                            }
                        }
                        else
                        {
                            // Missing SSO URLs sign the view out. The dialog shows Message when it
                            // is non-empty, otherwise the generic reason.
                            svm.IsLoggedIn = false;
                            svm.ShowPIN = false;
                            svm.SelectedIndex = 1;
                            string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                            svm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                            svm.ErrorMessage = svm.ReasonForBeingBusy;
                            svm.Password = null;
                            svm.PIN = null;
                            svm.AuthenticationFailureReason = Message;
                            if (!string.IsNullOrEmpty(Message))
                                svm.ReasonForBeingBusy = Message;
                            WindowManager.ErrorDialog(svm.ReasonForBeingBusy);
                            svm.IsBusy = false;
                        }
                    }
                }

                // As in the first region, this password check is independent of the SSO branch
                // above.
                if (!string.IsNullOrEmpty(svm.LoginEmail) && !string.IsNullOrEmpty(svm.Password))
                {
                    svm.ReasonForBeingBusy = "";
                    svm.IsBusy = true;
                    svm.ErrorMessage = null;
                    // Captured by the task lambda; it is set only on FullyAuthenticated and later
                    // decides whether the default local path is stored.
                    bool logedinSuccess = false;

                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        UserHelper userhelper = new UserHelper();

                        // For the password path, the connection check runs inside the task. When
                        // offline, the dialog is shown and execution continues to the clearing
                        // steps below.
                        if (!ChangeSetProxy.Internet)
                        {
                            svm.ReasonForBeingBusy = Resources.StringTable.InternetUnavailable;
                            WindowManager.ErrorDialog(svm.ReasonForBeingBusy);
                        }
                        else
                        {
                            // The in-progress text is shown while the blocking Login call runs.
                            svm.ReasonForBeingBusy = Resources.StringTable.LoginInProgress;

                            LoginState result = SyncFrameworkInitializer.Login(svm.LoginEmail, svm.Password, true);
                            // UnAuthorized means signed in but still needing a PIN: ShowPIN is set
                            // and index 1 is selected. The return skips the secret clearing, the
                            // event subscription and the local-path step below.
                            if (result == LoginState.UnAuthorized)
                            {
                                svm.ContainersCountHeading = null;
                                svm.IsLoggedIn = true;
                                svm.UserName = userhelper.UserName;
                                svm.SelectedIndex = 1;
                                svm.ReasonForBeingBusy = "Sign in is successful.";
                                svm.AuthenticationFailureReason = String.Empty;
                                svm.ShowPIN = true;
                                svm.IsBusy = false;

                                return;
                            }

                            if (result == LoginState.FullyAuthenticated)
                            {
                                // Marks success for the local-path step after the result handling;
                                // the PIN-verified flags are set directly here.
                                logedinSuccess = true;
                                svm.ContainersCountHeading = null;
                                svm.IsLoggedIn = true;
                                svm.ShowPIN = false;
                                svm.IsPINVerified = true;
                                svm.IsLoggedINAndPINVerified = true;
                                svm.UserName = userhelper.UserName;
                                svm.SelectedIndex = 0;
                                svm.ReasonForBeingBusy = "Sign in is successful.";
                                svm.AuthenticationFailureReason = String.Empty;
                            }
                            else
                            {
                                // Every other result, for example Failed or NetworkUnAvailable, is
                                // reported as failed. The text depends on ChangeSetProxy.Internet
                                // when it is checked here.
                                string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                                svm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                                svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                svm.ErrorMessage = svm.ReasonForBeingBusy;

                                // A locked account additionally signs the view out, hides the PIN
                                // field and selects index 1.
                                if (SyncFrameworkInitializer.Framework.IsAccountLocked)
                                {
                                    svm.IsLoggedIn = false;
                                    svm.ShowPIN = false;
                                    svm.SelectedIndex = 1;
                                }

                                WindowManager.ErrorDialog(svm.ReasonForBeingBusy);
                            }
                        }

                        // Reached for the offline, success and failure outcomes, so the entered
                        // password and PIN are cleared in each.
                        svm.Password = null;
                        svm.PIN = null;

                        // This handler is attached on every run that reaches here, including
                        // offline and failed attempts, and clears IsBusy when LocalPathIsSet is
                        // raised.
                        EventManager.LocalPathIsSet += (o, e) =>
                        {
                            svm.IsBusy = false;
                        };

                        // The default local path is stored only after a full authentication.
                        if (logedinSuccess)
                        {
                            LocalPathHelper lcpathhelper = new LocalPathHelper();
                            string defaultLocalPath = lcpathhelper.settingLocalPath();
                            SyncFrameworkInitializer.setLocalPath(defaultLocalPath);
                        }

                        // IsBusy is cleared once the task finishes, whether or not the local path
                        // was set.
                        svm.IsBusy = false;
                    });
                }
            }

            #endregion
        }
    }
}

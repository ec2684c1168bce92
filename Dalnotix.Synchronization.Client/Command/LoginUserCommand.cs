/*
 * Signs a user in from either the invalid-password view or the settings view, using single sign-on
 * or email and password depending on the parameter's type and flags. Execute checks four
 * independent conditions in turn: SSO and then password for an InvalidPasswordViewModel, then SSO
 * and then password for a SettingsViewModel. A parameter that meets two of them goes through both.
 * SSO first looks up sign-in URLs for the email, shows an IDPWindow modally and hands its SAML
 * value to the framework, while password sign-in calls the framework directly. Each login runs on
 * a background task that maps the returned LoginState onto view-model flags and messages, and most
 * branches end by clearing Password, PIN and IsBusy.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// ICommand implementation whose whole behaviour lives in Execute, where the parameter's
    /// runtime type decides which sign-in flow runs.
    /// </summary>
    public class LoginUserCommand : ICommand
    {
        /// <summary>
        /// Returns true for any parameter, so a bound control stays enabled. Missing email,
        /// password or SSO flag is handled by Execute doing nothing.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Each branch below is a separate if, not an else-if, so control always reaches every
        /// check. A null or unrelated parameter makes both casts yield null and the method returns
        /// without effect.
        /// </summary>
        public void Execute(object parameter)
        {
            #region "Code For SSO"

            // The as-cast yields null for any other type, which is what makes the settings
            // branches further down skip this flow and vice versa.
            InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;
            // SSO needs only the email; no password is checked here because the identity provider
            // window collects credentials itself.
            if (ipvm != null && !string.IsNullOrEmpty(ipvm.LoginEmail) && ipvm.IsSSO)
            {
                // A fresh SettingsViewModel, unconnected to any shown view, that this flow updates
                // alongside the invalid-password model.
                SettingsViewModel svm = new SettingsViewModel();
                ipvm.ReasonForBeingBusy = "";
                ipvm.IsBusy = true;
                var user = new UserHelper();
                string errorMessage;
                // errorMessage is filled by the lookup and only surfaces in the else branch, as
                // the AuthenticationFailureReason of both models.
                ISSOClientInfo ssoinfo = SyncFrameworkInitializer.GetSSOInfo(ipvm.LoginEmail, out errorMessage);
                // Both the sign-in request URL and the SAML response URL are required; if either
                // is null or empty the flow reports failure without opening a window.
                if (!string.IsNullOrEmpty(ssoinfo.SigninRequestURL) && !string.IsNullOrEmpty(ssoinfo.SamlResponseURL))
                {
                    IDPWindow win = new IDPWindow(ssoinfo.SigninRequestURL, ssoinfo.SamlResponseURL, UriKind.RelativeOrAbsolute);
                    win.StartPosition = FormStartPosition.CenterParent;
                    // ShowDialog blocks this thread until the identity provider window closes, so
                    // IsAuthenticated and SAMLValue are final when read.
                    win.ShowDialog();
                    // Closing the window without authenticating resets the logged-out state in the
                    // else branch and starts no task.
                    if (win.IsAuthenticated)
                    {
                        var task = System.Threading.Tasks.Task.Factory;

                        // The framework call runs off the calling thread. The lambda captures
                        // ipvm, svm, user and win, so their property setters are invoked from the
                        // worker thread.
                        task.StartNew(() =>
                        {
                            // The SAML value captured from the closed window is the credential
                            // passed to the framework in place of a password.
                            var loginResult = SyncFrameworkInitializer.LoginViaSSO(ipvm.LoginEmail, win.SAMLValue);
                            // Only FullyAuthenticated, NetworkUnAvailable and Failed have
                            // branches; any other LoginState skips straight to the shared clean-up
                            // at the end of the task.
                            if (loginResult == LoginState.FullyAuthenticated)
                            {
                                svm.ContainersCountHeading = null;
                                svm.IsLoggedIn = true;
                                svm.UserName = user.UserName;
                                svm.SelectedIndex = 0;
                                svm.ReasonForBeingBusy = "Sign in is successful.";
                                svm.AuthenticationFailureReason = string.Empty;

                                ipvm.IsLoggedIn = true;
                                ipvm.UserName = user.UserName;
                                ipvm.ReasonForBeingBusy = "Sign in is successful.";
                                ipvm.AuthenticationFailureReason = string.Empty;
                                var userDetails = new UserSettingHelper();
                                // On first sign-in with no stored local path, one is derived and
                                // handed to the framework. Otherwise the framework is told
                                // directly that authentication finished, so exactly one of the two
                                // calls runs.
                                if (!userDetails.IsLocalPathSet())
                                {
                                    var localPathHelper = new LocalPathHelper();
                                    string localPath = localPathHelper.settingLocalPath();
                                    SyncFrameworkInitializer.setLocalPath(localPath);
                                }
                                else
                                {
                                    SyncFrameworkInitializer.InvokeFullyAuthenticated();
                                }
                                // The SSO path opens the settings view after success, whereas
                                // password sign-in from this model opens the sync view instead.
                                WindowManager.InvokeSettings();
                            }
                            else if (loginResult == LoginState.NetworkUnAvailable)
                            {
                                // Failure reasons are cleared on a network outage so that the
                                // error dialog, not a stale credential message, explains the
                                // problem.
                                svm.AuthenticationFailureReason = string.Empty;
                                ipvm.AuthenticationFailureReason = string.Empty;
                                WindowManager.ErrorDialog("Network Failure!! Try again.");
                            }
                            else if (loginResult == LoginState.Failed)
                            {
                                // Only the settings model receives the framework's reason here;
                                // the invalid-password model keeps its earlier value.
                                svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                // A locked account forces both models back to logged out with no
                                // PIN prompt, and moves the settings selection to index 1.
                                if (SyncFrameworkInitializer.Framework.IsAccountLocked == true)
                                {
                                    ipvm.IsLoggedIn = false;
                                    ipvm.ShowPIN = false;
                                    svm.IsLoggedIn = false;
                                    svm.ShowPIN = false;
                                    svm.SelectedIndex = 1;
                                }
                                WindowManager.InvokeInvalidPassword();
                            }
                            // Shared clean-up for every result in this task, so the secrets and
                            // busy flag are cleared even after an unhandled state.
                            ipvm.Password = null;
                            ipvm.PIN = null;
                            ipvm.IsBusy = false;
                            svm.Password = null;
                            svm.PIN = null;
                            svm.IsBusy = false;
                        });
                    }
                    else
                    {
                        // Same logged-out reset as a locked account, applied when the identity
                        // provider window was closed without authentication.
                        ipvm.IsLoggedIn = false;
                        ipvm.ShowPIN = false;
                        svm.IsLoggedIn = false;
                        svm.ShowPIN = false;
                        svm.SelectedIndex = 1;
                        ipvm.Password = null;
                        ipvm.PIN = null;
                        ipvm.IsBusy = false;
                        svm.Password = null;
                        svm.PIN = null;
                        svm.IsBusy = false;
                    }
                }
                else
                {
                    // Reached when the SSO lookup returned no usable URLs, before any window or
                    // background task.
                    ipvm.IsLoggedIn = false;
                    ipvm.ShowPIN = false;
                    svm.IsLoggedIn = false;
                    svm.ShowPIN = false;
                    svm.SelectedIndex = 1;
                    // Example: with no internet connection the reason becomes "Sign in failed due
                    // to unavailability of internet connection."; with a connection it cites
                    // invalid credentials.
                    string internetErrorMessage = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                    ipvm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", internetErrorMessage);
                    svm.ErrorMessage = svm.ReasonForBeingBusy;
                    ipvm.Password = null;
                    ipvm.PIN = null;
                    ipvm.IsBusy = false;
                    svm.Password = null;
                    svm.PIN = null;
                    svm.IsBusy = false;
                    // The lookup's out errorMessage is stored as the detailed reason on both
                    // models, while the dialog shows the shorter formatted sentence.
                    ipvm.AuthenticationFailureReason = errorMessage;
                    svm.AuthenticationFailureReason = errorMessage;

                    WindowManager.ErrorDialog(ipvm.ReasonForBeingBusy);

                }
            }
            #endregion

            // Requires a non-empty password as well as the email. It is evaluated even when the
            // SSO branch above has already run for the same model.
            if (ipvm != null && !string.IsNullOrEmpty(ipvm.LoginEmail) && !string.IsNullOrEmpty(ipvm.Password))
            {
                SettingsViewModel svm = new SettingsViewModel();
                ipvm.ReasonForBeingBusy = "";
                ipvm.IsBusy = true;

                var user = new UserHelper();
                var task = System.Threading.Tasks.Task.Factory;

                task.StartNew(() =>
                {
                    // The password is read inside the task, so it must still be set when the task
                    // starts. It is cleared to null only after the call returns.
                    var loginResult = SyncFrameworkInitializer.Login(ipvm.LoginEmail, ipvm.Password, true);
                    if (loginResult == LoginState.FullyAuthenticated)
                    {
                        svm.ContainersCountHeading = null;
                        svm.IsLoggedIn = true;
                        svm.UserName = user.UserName;
                        svm.SelectedIndex = 0;
                        svm.ReasonForBeingBusy = "Sign in is successful.";
                        svm.AuthenticationFailureReason = string.Empty;

                        ipvm.IsLoggedIn = true;
                        ipvm.UserName = user.UserName;
                        ipvm.ReasonForBeingBusy = "Sign in is successful.";
                        ipvm.AuthenticationFailureReason = string.Empty;
                        var userDetails = new UserSettingHelper();
                        if (!userDetails.IsLocalPathSet())
                        {
                            var localPathHelper = new LocalPathHelper();
                            string localPath = localPathHelper.settingLocalPath();
                            SyncFrameworkInitializer.setLocalPath(localPath);
                        }
                        else
                        {
                            SyncFrameworkInitializer.InvokeFullyAuthenticated();
                        }
                        // After a full sign-in from this model the sync view is opened.
                        WindowManager.InvokeSync();
                    }
                    else if (loginResult == LoginState.UnAuthorized)
                    {
                        // UnAuthorized means the password was accepted but a PIN is still
                        // required, so the model is marked logged in and ShowPIN turns on the PIN
                        // prompt.
                        svm.AuthenticationFailureReason = string.Empty;
                        ipvm.IsLoggedIn = true;
                        ipvm.UserName = user.UserName;
                        ipvm.ReasonForBeingBusy = "Sign in is successful.";
                        ipvm.AuthenticationFailureReason = string.Empty;
                        ipvm.ShowPIN = true;
                        ipvm.IsBusy = false;
                        ipvm.AuthenticationFailureReason = string.Empty;
                        // Shared WindowManager flag recording that the last view was the
                        // invalid-password screen awaiting a PIN.
                        WindowManager.IsLastViewInvalidPasswordWithoutPIN = true;
                        // Returning here skips the clean-up below, so Password and PIN stay on the
                        // model; IsBusy was already cleared two lines up.
                        return;
                    }
                    else if (loginResult == LoginState.NetworkUnAvailable)
                    {
                        svm.AuthenticationFailureReason = string.Empty;
                        ipvm.AuthenticationFailureReason = string.Empty;
                        WindowManager.ErrorDialog("Network Failure!! Try again.");
                    }
                    else if (loginResult == LoginState.Failed)
                    {
                        // Unlike the SSO path, both models receive the framework's failure reason
                        // here.
                        ipvm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                        svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                        if (SyncFrameworkInitializer.Framework.IsAccountLocked == true)
                        {
                            ipvm.IsLoggedIn = false;
                            ipvm.ShowPIN = false;
                            svm.IsLoggedIn = false;
                            svm.ShowPIN = false;
                            svm.SelectedIndex = 1;
                        }
                        // The invalid-password view is reopened on failure, whether or not the
                        // account is locked.
                        WindowManager.InvokeInvalidPassword();
                    }
                    // Clean-up runs for every result except the early UnAuthorized return.
                    ipvm.Password = null;
                    ipvm.PIN = null;
                    ipvm.IsBusy = false;
                    svm.Password = null;
                    svm.PIN = null;
                    svm.IsBusy = false;
                });
            }
            #region "Code For SSO in Settings"
            // Second cast on the same parameter; it is non-null only when the command was bound to
            // a settings view.
            SettingsViewModel svm1 = parameter as SettingsViewModel;
            if (svm1 != null && !string.IsNullOrEmpty(svm1.LoginEmail) && svm1.IsSSO)
            {
                svm1.ReasonForBeingBusy = "";
                svm1.IsBusy = true;
                svm1.ErrorMessage = null;
                var user = new UserHelper();


                // The settings SSO path checks connectivity first, on the calling thread, and
                // stops with an error dialog before any lookup.
                if (!ChangeSetProxy.Internet)
                {
                    svm1.ReasonForBeingBusy = StringTable.InternetUnavailable;
                    WindowManager.ErrorDialog(svm1.ReasonForBeingBusy);
                    svm1.IsBusy = false;
                }
                else
                {
                    string errorMessage;
                    // Same lookup and URL requirement as the invalid-password SSO path, but with
                    // only the settings model to update.
                    ISSOClientInfo ssoinfo = SyncFrameworkInitializer.GetSSOInfo(svm1.LoginEmail, out errorMessage);
                    if (!string.IsNullOrEmpty(ssoinfo.SigninRequestURL) && !string.IsNullOrEmpty(ssoinfo.SamlResponseURL))
                    {
                        IDPWindow win = new IDPWindow(ssoinfo.SigninRequestURL, ssoinfo.SamlResponseURL, UriKind.RelativeOrAbsolute);
                        win.StartPosition = FormStartPosition.CenterParent;
                        win.ShowDialog();
                        if (win.IsAuthenticated)
                        {
                            var task = System.Threading.Tasks.Task.Factory;

                            // As above, the framework call and all following model updates run on
                            // a worker thread.
                            task.StartNew(() =>
                            {
                                var loginResult = SyncFrameworkInitializer.LoginViaSSO(svm1.LoginEmail, win.SAMLValue);
                                // Any result other than FullyAuthenticated, including
                                // NetworkUnAvailable, falls into the single failure branch below.
                                if (loginResult == LoginState.FullyAuthenticated)
                                {
                                    svm1.ShowPIN = false;
                                    // SSO counts as PIN-verified, so both verification flags are
                                    // set together with ShowPIN false.
                                    svm1.IsPINVerified = true;
                                    svm1.IsLoggedINAndPINVerified = true;
                                    svm1.ContainersCountHeading = null;
                                    svm1.IsLoggedIn = true;
                                    svm1.UserName = user.UserName;
                                    svm1.SelectedIndex = 0;
                                    svm1.ReasonForBeingBusy = "Sign in is successful.";
                                    svm1.AuthenticationFailureReason = string.Empty;
                                    svm1.Password = null;
                                    svm1.PIN = null;
                                    svm1.IsBusy = false;

                                    // The handler is attached before setLocalPath, so it is in
                                    // place whenever that call leads to LocalPathIsSet being
                                    // raised.
                                    EventManager.LocalPathIsSet += (o, e) =>
                                    {
                                        svm1.IsBusy = false;
                                    };
                                    // Here the local path is always recomputed and set after SSO,
                                    // with no IsLocalPathSet check as in the invalid-password
                                    // flow.
                                    var localPathHelper = new LocalPathHelper();
                                    string localPath = localPathHelper.settingLocalPath();
                                    SyncFrameworkInitializer.setLocalPath(localPath);
                                }
                                else
                                {
                                    // The reason is chosen from the connection state read at
                                    // failure time, not from the LoginState value.
                                    string internetErrorMessage = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                                    svm1.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", internetErrorMessage);
                                    svm1.ErrorMessage = svm1.ReasonForBeingBusy;
                                    svm1.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                    if (SyncFrameworkInitializer.Framework.IsAccountLocked == true)
                                    {
                                        svm1.IsLoggedIn = false;
                                        svm1.ShowPIN = false;
                                        svm1.SelectedIndex = 1;
                                    }
                                    svm1.Password = null;
                                    svm1.PIN = null;
                                    svm1.IsBusy = false;
                                    WindowManager.ErrorDialog(svm1.ReasonForBeingBusy);
                                }

                            });
                        }
                        else
                        {
                            // Identity provider window closed without authenticating: the model is
                            // reset to logged out and secrets are cleared, with no dialog.
                            svm1.IsLoggedIn = false;
                            svm1.ShowPIN = false;
                            svm1.SelectedIndex = 1;
                            svm1.Password = null;
                            svm1.PIN = null;
                            svm1.IsBusy = false;
                        }
                    }
                    else
                    {
                        // No usable SSO URLs: the lookup's errorMessage becomes the detailed
                        // failure reason, and IsBusy is cleared only after the error dialog call.
                        svm1.IsLoggedIn = false;
                        svm1.ShowPIN = false;
                        svm1.SelectedIndex = 1;
                        string internetErrorMessage = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                        svm1.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", internetErrorMessage);
                        svm1.ErrorMessage = svm1.ReasonForBeingBusy;
                        svm1.Password = null;
                        svm1.PIN = null;
                        svm1.AuthenticationFailureReason = errorMessage;
                        WindowManager.ErrorDialog(svm1.ReasonForBeingBusy);
                        svm1.IsBusy = false;
                    }
                }
            }
            #endregion
            // Password sign-in from settings; it also runs when an SSO attempt for the same model
            // has just been started above.
            if (svm1 != null && !string.IsNullOrEmpty(svm1.LoginEmail) && !string.IsNullOrEmpty(svm1.Password))
            {
                svm1.ReasonForBeingBusy = "";
                svm1.IsBusy = true;
                svm1.ErrorMessage = null;
                // Set only by the FullyAuthenticated branch and read after the branches to decide
                // whether a local path is set.
                bool logedinSuccess = false;

                var task = System.Threading.Tasks.Task.Factory;

                task.StartNew(() =>
                {
                    var user = new UserHelper();

                    // In this flow the connectivity check runs inside the task. Without a
                    // connection, execution drops to the shared clean-up with no login attempt.
                    if (!ChangeSetProxy.Internet)
                    {
                        svm1.ReasonForBeingBusy = StringTable.InternetUnavailable;
                        WindowManager.ErrorDialog(svm1.ReasonForBeingBusy);
                    }
                    else
                    {
                        svm1.ReasonForBeingBusy = StringTable.LoginInProgress;
                        // The third argument is the same true value the invalid-password flow
                        // passes.
                        var loginResult = SyncFrameworkInitializer.Login(svm1.LoginEmail, svm1.Password, true);
                        // Password accepted but PIN pending: logged in with the PIN prompt shown
                        // and settings selection 1. The return skips clean-up, so Password is
                        // kept.
                        if (loginResult == LoginState.UnAuthorized)
                        {
                            svm1.ContainersCountHeading = null;
                            svm1.IsLoggedIn = true;
                            svm1.UserName = user.UserName;
                            svm1.SelectedIndex = 1;
                            svm1.ReasonForBeingBusy = "Sign in is successful.";
                            svm1.AuthenticationFailureReason = string.Empty;
                            svm1.ShowPIN = true;
                            svm1.IsBusy = false;
                            return;
                        }
                        else if (loginResult == LoginState.FullyAuthenticated)
                        {
                            // Password sign-in here also counts as PIN-verified, mirroring the SSO
                            // success branch.
                            logedinSuccess = true;
                            svm1.ContainersCountHeading = null;
                            svm1.IsLoggedIn = true;
                            svm1.ShowPIN = false;
                            svm1.IsPINVerified = true;
                            svm1.IsLoggedINAndPINVerified = true;
                            svm1.UserName = user.UserName;
                            svm1.SelectedIndex = 0;
                            svm1.ReasonForBeingBusy = "Sign in is successful.";
                            svm1.AuthenticationFailureReason = string.Empty;
                        }
                        else
                        {
                            // Covers every remaining LoginState, including NetworkUnAvailable,
                            // with one connection-based message.
                            string internetErrorMessage = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                            svm1.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", internetErrorMessage);
                            svm1.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                            svm1.ErrorMessage = svm1.ReasonForBeingBusy;
                            if (SyncFrameworkInitializer.Framework.IsAccountLocked == true)
                            {
                                svm1.IsLoggedIn = false;
                                svm1.ShowPIN = false;
                                svm1.SelectedIndex = 1;
                            }
                            WindowManager.ErrorDialog(svm1.ReasonForBeingBusy);
                        }
                    }
                    // Reached after success, failure, or a missing connection.
                    svm1.Password = null;
                    svm1.PIN = null;
                    // The handler is attached on every path that gets here, including failure and
                    // no-connection paths where setLocalPath is not called.
                    EventManager.LocalPathIsSet += (o, e) =>
                    {
                        svm1.IsBusy = false;
                    };
                    // Only a full sign-in leads to setting the local path.
                    if (logedinSuccess == true)
                    {
                        var localPathHelper = new LocalPathHelper();
                        string localPath = localPathHelper.settingLocalPath();
                        SyncFrameworkInitializer.setLocalPath(localPath);
                    }
                    // IsBusy is cleared here regardless of whether LocalPathIsSet has been raised,
                    // so the event handler only repeats it.
                    svm1.IsBusy = false;
                });
            }

        }
    }
}

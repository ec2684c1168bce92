/*
 * Signs a user in from either an invalid-password view model or the settings view model, by single
 * sign-on or by email and password. Execute tests the parameter in four blocks in turn:
 * invalid-password SSO, invalid-password password login, settings SSO, then settings password
 * login. The SSO blocks look up the identity provider addresses, show a modal IDPWindow, and pass
 * its SAML value to LoginViaSSO; the password blocks call Login instead. Each login runs on an
 * unawaited pool task, so Execute returns before the outcome is known. The returned LoginState
 * decides which view-model flags, messages, windows and local-path steps follow.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.ViewModels;

namespace Dalnotix.Synchronization.Command
{
    public class LogUserWithSsoCommand : ICommand
    {
        /// <summary>
        /// Always true, so the command stays enabled; CanExecuteChanged is never raised in this
        /// class.
        /// </summary>
        public bool CanExecute( object parameter )
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute( object parameter )
        {
            // First block: SSO sign-in from the invalid-password view. It has no return, so the
            // password block below is also tested on the same model afterwards.
            if ( parameter != null && parameter is InvalidPasswordViewModel )
            {
                InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;

                // Runs only when an email is given and the model is marked for SSO; otherwise this
                // block does nothing.
                if ( !string.IsNullOrEmpty( ipvm.LoginEmail ) && ipvm.IsSSO)
                {
                    // A new SettingsViewModel, not the command parameter, is updated alongside
                    // ipvm in every branch below.
                    SettingsViewModel svm = new SettingsViewModel();
                    // IsBusy is set before the blocking lookup and dialog, and each outcome below
                    // sets it back to false.
                    ipvm.IsBusy = true;
                    var userhelper = new UserHelper();
                    // The SSO details are fetched on the calling thread before any task starts;
                    // unlike the settings SSO path, no internet check comes first.
                    var ssoDetails = SyncFrameworkInitializer.GetSSOInfo(ipvm.LoginEmail);
                    // The identity provider window needs both the sign-in request address and the
                    // SAML response address; if either is null or empty, the failure branch
                    // further down runs.
                    if (!string.IsNullOrEmpty(ssoDetails.SigninRequestURL) && !string.IsNullOrEmpty(ssoDetails.SamlResponseURL))
                    {
                        IDPWindow idpWindow = new IDPWindow(ssoDetails.SigninRequestURL, ssoDetails.SamlResponseURL, UriKind.RelativeOrAbsolute);
                        idpWindow.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        // ShowDialog blocks until the window closes, so IsAuthenticated and
                        // SAMLValue are read only after the user is done with it.
                        idpWindow.ShowDialog();

                        if (idpWindow.IsAuthenticated)
                        {
                            // The SSO login runs on an unawaited pool task; Execute returns at
                            // once, and the view-model updates below happen off the calling
                            // thread.
                            Task tasks = Task.Factory.StartNew(() =>
                            {
                                // The SAML value from the closed window is exchanged for a
                                // LoginState, which picks one of three branches; any other state
                                // goes straight to the shared clearing at the end.
                                var loginState = SyncFrameworkInitializer.LoginViaSSO(ipvm.LoginEmail, idpWindow.SAMLValue);
                                if (loginState == Common.Models.LoginState.FullyAuthenticated)
                                {
                                    svm.ContainersCountHeading = null;
                                    svm.IsLoggedIn = true;
                                    svm.UserName = userhelper.UserName;
                                    svm.SelectedIndex = 0;
                                    svm.ReasonForBeingBusy = "Sign in is successful.";
                                    svm.AuthenticationFailureReason = string.Empty;
                                    ipvm.IsLoggedIn = true;
                                    ipvm.UserName = userhelper.UserName;
                                    ipvm.ReasonForBeingBusy = "Sign in is successful.";
                                    ipvm.AuthenticationFailureReason = string.Empty;

                                    // If no local path is saved, the user is asked for one and it
                                    // is passed to setLocalPath; if a path is already saved,
                                    // InvokeFullyAuthenticated is called instead. Either way, the
                                    // settings window then opens.
                                    if ( !new UserSettingHelper().IsLocalPathSet() )
                                    {
                                        LocalPathHelper helper = new LocalPathHelper();
                                        string localPath = helper.settingLocalPath();
                                        SyncFrameworkInitializer.setLocalPath( localPath );
                                    }
                                    else
                                    {
                                        SyncFrameworkInitializer.InvokeFullyAuthenticated();
                                    }
                                    WindowManager.InvokeSettings();
                                }
                                else if ( loginState == Common.Models.LoginState.NoNetworkConnection )
                                {
                                    svm.AuthenticationFailureReason = string.Empty;
                                    ipvm.AuthenticationFailureReason = string.Empty;
                                    // With no network, both failure reasons are cleared and only
                                    // the error dialog reports the problem.
                                    WindowManager.ErrorDialog( "Network Failure!! Try again." );
                                }
                                else if ( loginState == Common.Models.LoginState.PartiallyAuthenticated )
                                {
                                    // A partial result copies the framework's failure reason into
                                    // svm. A locked account also resets both models to signed out
                                    // and moves svm to index 1 before the invalid-password window
                                    // opens.
                                    svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                    if ( SyncFrameworkInitializer.Framework.IsAccountLocked )
                                    {
                                        ipvm.IsLoggedIn = false;
                                        ipvm.ShowPIN = false;
                                        svm.IsLoggedIn = false;
                                        svm.ShowPIN = false;
                                        svm.SelectedIndex = 1;
                                    }
                                    WindowManager.InvokeInvalidPassword();
                                }
                                // Reached after every LoginState, this clears the entered secrets
                                // and ends the busy state on both models.
                                ipvm.Password = null;
                                ipvm.PIN = null;
                                ipvm.IsBusy = false;
                                svm.Password = null;
                                svm.PIN = null;
                                svm.IsBusy = false;
                            } );
                        }
                        else
                        {
                            // The identity provider window closed without authentication, so both
                            // models are reset to signed out and cleared, with no message or
                            // dialog.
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
                    else{
                        ipvm.IsLoggedIn = false;
                        ipvm.ShowPIN = false;
                        svm.IsLoggedIn = false;
                        svm.ShowPIN = false;
                        svm.SelectedIndex = 1;

                        // Worked example: with ChangeSetProxy.Internet true the text becomes "Sign
                        // in failed due to invalid credentials."; with it false, "Sign in failed
                        // due to unavailability of internet connection."
                        string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                        ipvm.ReasonForBeingBusy = string.Format( "Sign in failed due to {0}.", reason );
                        svm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                        // ErrorMessage takes the formatted text here, so a framework reason
                        // applied below reaches only ipvm's ReasonForBeingBusy and the dialog.
                        svm.ErrorMessage = svm.ReasonForBeingBusy;
                        ipvm.Password = null;
                        ipvm.PIN = null;
                        svm.Password = null;
                        svm.PIN = null;
                        // A non-empty reason from the framework replaces the formatted text for
                        // ipvm before the dialog shows it.
                        if (!string.IsNullOrEmpty(SyncFrameworkInitializer.Framework.AuthenticationFailureReason))
                        {
                            ipvm.ReasonForBeingBusy = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                        }
                        WindowManager.ErrorDialog( ipvm.ReasonForBeingBusy );
                        ipvm.IsBusy = false;
                        svm.IsBusy = false;
                    }
                }
            }


            // Second block: email-and-password login from the invalid-password view, taken
            // whenever both fields are filled, whatever IsSSO holds.
            if ( parameter != null && parameter is InvalidPasswordViewModel )
            {
                InvalidPasswordViewModel ipvm = parameter as InvalidPasswordViewModel;

                if ( !string.IsNullOrEmpty( ipvm.LoginEmail ) && !string.IsNullOrEmpty( ipvm.Password ) )
                {
                    SettingsViewModel svm = new SettingsViewModel();
                    ipvm.IsBusy = true;
                    var userhelper = new UserHelper();
                    // Login runs on an unawaited pool task, so ipvm stays busy until the task
                    // clears IsBusy.
                    Task task = Task.Factory.StartNew( new Action( () =>
                    {
                         var loginState = SyncFrameworkInitializer.Login( ipvm.LoginEmail, ipvm.Password, true );
                         // A PIN requirement counts as signed in: the PIN field is shown, and the
                         // task returns before the shared clearing, so Password and PIN are not
                         // cleared on this path.
                         if ( loginState == Common.Models.LoginState.PinRequired )
                         {
                             svm.AuthenticationFailureReason = string.Empty;                             
                             ipvm.IsLoggedIn = true;
                             ipvm.UserName = userhelper.UserName;
                             ipvm.ReasonForBeingBusy = "Sign in is successful.";
                             ipvm.AuthenticationFailureReason = string.Empty;
                             ipvm.ShowPIN = true;
                             ipvm.IsBusy = false;
                             // Sets WindowManager.IsLastViewInvalidPasswordWithoutPIN to true; no
                             // other branch in this class sets it.
                             WindowManager.IsLastViewInvalidPasswordWithoutPIN = true;
                             return;
                         }

                         // Full authentication repeats the SSO success path: both models are
                         // marked signed in, then local-path setup or InvokeFullyAuthenticated
                         // runs, then the settings window opens.
                         if ( loginState == Common.Models.LoginState.FullyAuthenticated )
                         {
                             svm.ContainersCountHeading = null;
                             svm.IsLoggedIn = true;
                             svm.UserName = userhelper.UserName;
                             svm.SelectedIndex = 0;
                             svm.ReasonForBeingBusy = "Sign in is successful.";
                             svm.AuthenticationFailureReason = string.Empty;
                             ipvm.IsLoggedIn = true;
                             ipvm.UserName = userhelper.UserName;
                             ipvm.ReasonForBeingBusy = "Sign in is successful.";
                             ipvm.AuthenticationFailureReason = string.Empty;

                             if ( !new UserSettingHelper().IsLocalPathSet() )
                             {
                                 LocalPathHelper helper = new LocalPathHelper();
                                 string localPath = helper.settingLocalPath();
                                 SyncFrameworkInitializer.setLocalPath( localPath );
                             }
                             else
                             {
                                 SyncFrameworkInitializer.InvokeFullyAuthenticated();
                             }
                             WindowManager.InvokeSettings();
                         }
                         else if ( loginState == Common.Models.LoginState.NoNetworkConnection )
                         {
                             svm.AuthenticationFailureReason = string.Empty;
                             ipvm.AuthenticationFailureReason = string.Empty;
                             WindowManager.ErrorDialog( "Network Failure!! Try again." );
                         }
                         else if ( loginState == Common.Models.LoginState.PartiallyAuthenticated )
                         {
                             // As in the SSO block, a locked account resets both models before the
                             // invalid-password window opens.
                             svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                             if ( SyncFrameworkInitializer.Framework.IsAccountLocked )
                             {
                                 ipvm.IsLoggedIn = false;
                                 ipvm.ShowPIN = false;
                                 svm.IsLoggedIn = false;
                                 svm.ShowPIN = false;
                                 svm.SelectedIndex = 1;
                             }                             
                             WindowManager.InvokeInvalidPassword();
                         }
                         // Every state except PinRequired ends here, clearing the secrets and busy
                         // flags on both models.
                         ipvm.Password = null;
                         ipvm.PIN = null;
                         ipvm.IsBusy = false;
                         svm.Password = null;
                         svm.PIN = null;
                         svm.IsBusy = false;
                     } ) );
                }

            }
            // Third block: SSO sign-in from the settings view. It ends with a return, so a
            // settings model marked for SSO never reaches the password block below, even when SSO
            // fails.
            if ( parameter != null && parameter is SettingsViewModel )
            {
                SettingsViewModel svm = parameter as SettingsViewModel;

                if ( !string.IsNullOrEmpty( svm.LoginEmail ) && svm.IsSSO )
                {
                    svm.IsBusy = true;
                    // Clearing ErrorMessage first stops a message from an earlier attempt from
                    // showing while this one runs.
                    svm.ErrorMessage = null;
                    var userhelper = new UserHelper();
                    // Here the internet check runs before the SSO lookup. With no connection it
                    // reports StringTable.InternetUnavailable, clears the secrets and leaves at
                    // once.
                    if ( !ChangeSetProxy.Internet )
                    {
                        svm.ReasonForBeingBusy = StringTable.InternetUnavailable;
                        WindowManager.ErrorDialog( svm.ReasonForBeingBusy );
                        svm.Password = null;
                        svm.PIN = null;
                        svm.IsBusy = false;
                        return;
                    }

                    var ssoDetails = SyncFrameworkInitializer.GetSSOInfo( svm.LoginEmail );
                    if ( !string.IsNullOrEmpty(ssoDetails.SigninRequestURL) && !string.IsNullOrEmpty(ssoDetails.SamlResponseURL))
                    {
                        IDPWindow idpWindow = new IDPWindow(ssoDetails.SigninRequestURL, ssoDetails.SamlResponseURL, UriKind.RelativeOrAbsolute);
                        idpWindow.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        idpWindow.ShowDialog();

                        if (idpWindow.IsAuthenticated)
                        {
                            Task tasks = Task.Factory.StartNew(() =>
                            {
                                var loginState = SyncFrameworkInitializer.LoginViaSSO(svm.LoginEmail, idpWindow.SAMLValue);
                                // On success the model is marked signed in with the PIN verified.
                                // Local-path selection then runs whether or not a path was saved
                                // before, unlike the invalid-password paths.
                                if (loginState == Common.Models.LoginState.FullyAuthenticated)
                                {
                                    svm.ShowPIN = false;
                                    svm.IsPINVerified = true;
                                    svm.IsLoggedINAndPINVerified = true;
                                    svm.ContainersCountHeading = null;
                                    svm.IsLoggedIn = true;
                                    svm.UserName = userhelper.UserName;
                                    svm.SelectedIndex = 0;
                                    svm.ReasonForBeingBusy = "Sign in is successful.";
                                    svm.AuthenticationFailureReason = string.Empty;
                                    svm.Password = null;
                                    svm.PIN = null;
                                    svm.IsBusy = false;
                                    // IsBusy is already false here; this handler sets it false
                                    // again when LocalPathIsSet fires, and a new handler is added
                                    // on each successful run.
                                    EventManager.LocalPathIsSet += ( o, e ) =>
                                    {
                                        svm.IsBusy = false;
                                    };

                                    LocalPathHelper helper = new LocalPathHelper();
                                    string localPath = helper.settingLocalPath();
                                    SyncFrameworkInitializer.setLocalPath( localPath );
                                }
                                else
                                {
                                    // Every state other than full authentication, including no
                                    // network and a PIN requirement, gets the same formatted
                                    // reason, chosen by ChangeSetProxy.Internet as in the first
                                    // block.
                                    string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                                    svm.ReasonForBeingBusy = string.Format( "Sign in failed due to {0}.", reason );
                                    svm.ErrorMessage = svm.ReasonForBeingBusy;
                                    svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                    if ( SyncFrameworkInitializer.Framework.IsAccountLocked )
                                    {
                                        svm.IsLoggedIn = false;
                                        svm.ShowPIN = false;
                                        svm.SelectedIndex = 1;
                                    }
                                    svm.Password = null;
                                    svm.PIN = null;
                                    svm.IsBusy = false;
                                    WindowManager.ErrorDialog( svm.ReasonForBeingBusy );
                                }
                            }
                                    );
                        }
                        else
                        {
                            // The identity provider window closed without authentication, so the
                            // model is reset to signed out at index 1 with no dialog.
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
                        svm.IsLoggedIn = false;
                        svm.ShowPIN = false;
                        svm.SelectedIndex = 1;

                        // Missing SSO addresses are reported like a failed login. Any framework
                        // reason replaces the formatted text before the dialog, while ErrorMessage
                        // keeps the formatted one.
                        string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                        svm.ReasonForBeingBusy = string.Format("Sign in failed due to {0}.", reason);
                        svm.ErrorMessage = svm.ReasonForBeingBusy;
                        svm.Password = null;
                        svm.PIN = null;
                        if (!string.IsNullOrEmpty(SyncFrameworkInitializer.Framework.AuthenticationFailureReason))
                        {
                            svm.ReasonForBeingBusy = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                        }
                        WindowManager.ErrorDialog(svm.ReasonForBeingBusy);
                        svm.IsBusy = false;
                    }
                    return;
                }
            }

            // Fourth block: email-and-password login from the settings view, reached only when the
            // SSO block above did not apply.
            if ( parameter != null && parameter is SettingsViewModel )
            {
                SettingsViewModel svm = parameter as SettingsViewModel;

                if ( !string.IsNullOrEmpty( svm.LoginEmail ) && !string.IsNullOrEmpty( svm.Password ) )
                {
                    svm.IsBusy = true;
                    svm.ErrorMessage = null;
                    // logedinSuccess is written inside the task and read near its end, so
                    // local-path setup runs only after full authentication.
                    bool logedinSuccess = false;
                    Task task = Task.Factory.StartNew( new Action( () =>
                    {
                        var userhelper = new UserHelper();
                        // Here the internet check runs inside the task. With no connection it
                        // shows the dialog and falls through to the clearing below without calling
                        // Login.
                        if ( !ChangeSetProxy.Internet )
                        {
                            svm.ReasonForBeingBusy = StringTable.InternetUnavailable;
                            WindowManager.ErrorDialog( svm.ReasonForBeingBusy );
                        }
                        else
                        {
                            svm.ReasonForBeingBusy = StringTable.LoginInProgress;
                            var loginState = SyncFrameworkInitializer.Login( svm.LoginEmail, svm.Password, true );
                            // A PIN requirement selects index 1, shows the PIN field, ends the
                            // busy state and returns. This skips the clearing and local-path
                            // steps, so Password is kept.
                            if ( loginState == Common.Models.LoginState.PinRequired )
                            {
                                svm.ContainersCountHeading = null;
                                svm.IsLoggedIn = true;
                                svm.UserName = userhelper.UserName;
                                svm.SelectedIndex = 1;
                                svm.ReasonForBeingBusy = "Sign in is successful.";
                                svm.AuthenticationFailureReason = string.Empty;
                                svm.ShowPIN = true;
                                svm.IsBusy = false;
                                return;

                            }
                            else if ( loginState == Common.Models.LoginState.FullyAuthenticated )
                            {
                                logedinSuccess = true;
                                svm.ShowPIN = false;
                                svm.IsPINVerified = true;
                                svm.IsLoggedINAndPINVerified = true;
                                svm.ContainersCountHeading = null;
                                svm.IsLoggedIn = true;
                                svm.UserName = userhelper.UserName;
                                svm.SelectedIndex = 0;
                                svm.ReasonForBeingBusy = "Sign in is successful.";
                                svm.AuthenticationFailureReason = string.Empty;
                            }
                            else
                            {
                                // Any other state, including no network or partial authentication,
                                // gets the formatted reason, the framework's failure reason and an
                                // error dialog; a locked account is also reset to signed out at
                                // index 1.
                                string reason = ChangeSetProxy.Internet ? "invalid credentials" : "unavailability of internet connection";
                                svm.ReasonForBeingBusy = string.Format( "Sign in failed due to {0}.", reason );
                                svm.ErrorMessage = svm.ReasonForBeingBusy;
                                svm.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                                if ( SyncFrameworkInitializer.Framework.IsAccountLocked )
                                {
                                    svm.IsLoggedIn = false;
                                    svm.ShowPIN = false;
                                    svm.SelectedIndex = 1;                                    
                                }
                                WindowManager.ErrorDialog( svm.ReasonForBeingBusy );                                
                            }
                        }
                        svm.Password = null;
                        svm.PIN = null;
                        // This handler is added whenever the task gets past the login branches,
                        // failed logins included, and clears IsBusy when LocalPathIsSet fires.
                        EventManager.LocalPathIsSet += ( o, e ) =>
                        {
                            svm.IsBusy = false;
                        };
                        // Only after full authentication is the user asked for a local path, and
                        // then even if one was saved before.
                        if(logedinSuccess)
                        {
                            LocalPathHelper helper = new LocalPathHelper();
                            string localPath = helper.settingLocalPath();
                            SyncFrameworkInitializer.setLocalPath( localPath );
                        }

                        // IsBusy is cleared here without condition, once setLocalPath has returned
                        // or was skipped.
                        svm.IsBusy = false;
                    } ) );
                }
            }
        }
    }
}

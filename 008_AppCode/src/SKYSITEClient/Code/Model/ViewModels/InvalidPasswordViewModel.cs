/*
 * Holds the bindable state behind a login view: login and PIN flags, the user name, email and SSO
 * flag, the failure reason, editable proxy fields, and the commands the view binds to. The
 * constructor reads the active user setting and the framework's current LoginStatus to seed the
 * flags, then loads proxy values through ResetProxy. After that, the UserStatusChanged event
 * drives Reset, which re-reads the same sources so the view follows later status changes. Each
 * property setter raises PropertyChanged with its own name, and ProxyUseDefault also raises
 * ManualSettings because that value is derived from it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Command;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework;
using Dalnotix.Synchronization.Framework.Helpers;
using System.ComponentModel;

namespace Dalnotix.Synchronization.ViewModels
{
    public class InvalidPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Starting upper bound on PIN entry length, exposed through PINBoxMaxLength, whose setter
        /// can replace it at runtime.
        /// </summary>
        private int pinBoxMaxLength = 4;

        private int proxyType;

        private string proxyServer;

        private string proxyPort;

        private string proxyUsername;

        private string proxyPassword;

        private string proxyDomain;

        /// <summary>
        /// Holds the inverse of the stored UseDefault flag, so true means manual proxy settings are
        /// in effect; null means no proxy setting was found.
        /// </summary>
        private bool? proxyUseDefault;

        private bool proxyBypassLocal;

        public InvalidPasswordViewModel()
        {
            // The active user's Id keys each UserHelper lookup below and is cast to int for those
            // calls.
            UserSettingsProxy u = new UserSettingHelper().GetActiveUserSetting();
            // In the designer no commands are created and the UserStatusChanged handler is not
            // attached, so the flags keep their defaults; the failure reason and proxy values are
            // still loaded after this block.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                ApplyProxyCommand = new ApplyProxySettingsCommand();

                CancelProxyCommand = new CancelProxySettingsCommand();

                LoginCommand = new LoginUserCommand();

                LogoutCommand = new LogoutUserCommand();

                VerifyPINCommand = new VerifyPINCommand();

                loginWithSSOCommand = new LogUserWithSsoCommand();

                // This subscription is what lets later login transitions reach Reset; without it
                // the flags would keep their constructor values.
                EventManager.UserStatusChanged += new EventHandler<UserStatusChangedEventArgs>(onUserStatusChanged);

                LoginEmail = new UserHelper().GetUserLoginById((int)u.UserId);

                IsSSO = new UserHelper().GetUserSSOEnableStausById((int)u.UserId);

                // For IS_LOGGED_IN the PIN box is shown and the PIN is marked unverified; for
                // VERIFIED both are done. Any other status leaves IsLoggedIn and the PIN flags at
                // their field defaults (all false) and UserName unset.
                if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.IS_LOGGED_IN)
                {
                    UserName = new UserHelper().GetUserNameById((int)u.UserId);
                    IsLoggedIn = true;
                    ShowPIN = true;
                    IsPINVerified = false;
                    IsLoggedINAndPINVerified = false;
                }
                else if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.VERIFIED)
                {
                    UserName = new UserHelper().GetUserNameById((int)u.UserId);
                    IsLoggedIn = true;
                    ShowPIN = false;
                    IsPINVerified = true;
                    IsLoggedINAndPINVerified = true;
                }
            }
            // Only an INVALID_CREDENTIALS status takes the framework's message; every other status
            // clears it to an empty string so no stale message remains bound.
            if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.INVALID_CREDENTIALS)
            {
                AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
            }
            else
            {
                AuthenticationFailureReason = string.Empty;
            }
            // Proxy fields load in design mode too, since this call sits outside the design-mode
            // block.
            ResetProxy();
        }

        /// <summary>
        /// Acts only on INVALID_CREDENTIALS, LOGGED_OUT and VERIFIED; other statuses such as
        /// IS_LOGGED_IN, and events whose args are not UserStatusChangedEventArgs, leave the view
        /// unchanged. Reset reads the framework's LoginStatus rather than eventArgs.Status, so the
        /// flags follow whatever status the framework holds when the event is handled.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            UserStatusChangedEventArgs eventArgs = e as UserStatusChangedEventArgs;

            if (eventArgs == null)
            {
                return;
            }

            if (eventArgs.Status == Common.Models.LoginState.INVALID_CREDENTIALS)
            {
                Reset();
            }

            bool isLoggedOutOrVerifiedStatus = eventArgs.Status == Common.Models.LoginState.LOGGED_OUT || eventArgs.Status == Common.Models.LoginState.VERIFIED;

            if (isLoggedOutOrVerifiedStatus)
            {
                Reset();
            }
        }

        /// <summary>
        /// Recomputes login, PIN, user and failure-reason state from the framework's LoginStatus
        /// and the active user setting. Unlike the constructor, it also handles LOGGED_OUT:
        /// IsLoggedIn becomes false, UserName null, and IsLoggedINAndPINVerified true with ShowPIN
        /// false. For INVALID_CREDENTIALS the first block sets nothing, so IsLoggedIn and
        /// IsPINVerified keep their previous values and ShowPIN is derived from them below.
        /// </summary>
        private void Reset()
        {
            UserSettingsProxy u = new UserSettingHelper().GetActiveUserSetting();
            if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.IS_LOGGED_IN)
            {
                IsLoggedIn = true;
                ShowPIN = true;
                IsPINVerified = false;
                IsLoggedINAndPINVerified = false;
            }
            else if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.VERIFIED)
            {
                IsLoggedIn = true;
                ShowPIN = false;
                IsPINVerified = true;
                IsLoggedINAndPINVerified = true;
            }
            else if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.LOGGED_OUT)
            {
                IsLoggedIn = false;
            }

            // A logged-out user gets a null UserName, while LoginEmail and IsSSO are refreshed
            // regardless of login state.
            UserName = IsLoggedIn ? new UserHelper().GetUserNameById((int)u.UserId) : null;

            LoginEmail = new UserHelper().GetUserLoginById((int)u.UserId);

            IsSSO = new UserHelper().GetUserSSOEnableStausById((int)u.UserId);

            // ShowPIN is recomputed here after the first block, so this decision wins. For
            // example, IS_LOGGED_IN gives IsLoggedIn true and IsPINVerified false, so ShowPIN ends
            // true; VERIFIED gives IsPINVerified true, so ShowPIN ends false.
            if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.LOGGED_OUT)
            {
                IsLoggedINAndPINVerified = true;
                isPINVerified = true;
                ShowPIN = false;
            }
            else if (IsLoggedIn && !IsPINVerified)
            {
                ShowPIN = true;
            }
            else
            {
                ShowPIN = false;
            }

            if (SyncFrameworkInitializer.Framework.LoginStatus == Common.Models.LoginState.INVALID_CREDENTIALS)
            {
                AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
            }
            else
            {
                AuthenticationFailureReason = string.Empty;
            }

            // Clears the inherited busy flag once nobody is logged in, for example after
            // LOGGED_OUT; while still logged in, the flag is left as it was.
            if (!IsLoggedIn)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the stored proxy setting into the bindable fields, or clears them when there is
        /// no setting or it uses the default proxy. Calling it again overwrites any edits made
        /// through the bound properties.
        /// </summary>
        internal void ResetProxy()
        {
            ProxySettingsProxy p = new UserSettingHelper().GetProxySetting();

            // Example: stored UseDefault false gives ProxyUseDefault true, so the manual fields
            // are copied. UseDefault true gives false, and no stored setting gives null; both of
            // these clear the fields below.
            ProxyUseDefault = p == null ? (bool?)null : !p.UseDefault;
            if (p != null && ProxyUseDefault.HasValue && ProxyUseDefault.Value)
            {
                ProxyType = p.ProxyType.ToLower().Equals("http://") ? 0 : 1;
                ProxyServer = p.ProxyServer;
                ProxyPort = p.ProxyPort;
                ProxyBypassLocal = p.ProxyBypassLocal;
                ProxyUsername = p.ProxyUsername;
                ProxyPassword = p.ProxyPassword;
                ProxyDomain = p.ProxyDomain;
            }
            else
            {
                // Falls back to type 0 and empty values, so the manual fields show nothing when
                // manual settings are off.
                ProxyType = 0;
                ProxyServer = null;
                ProxyPort = null;
                ProxyBypassLocal = false;
                ProxyUsername = null;
                ProxyPassword = null;
                ProxyDomain = null;
            }

        }

        public int ProxyType
        {
            get
            {
                return proxyType;
            }
            set
            {
                proxyType = value;
                OnPropertyChanged("ProxyType");
            }
        }

        public string ProxyServer
        {
            get
            {
                return proxyServer;
            }
            set
            {
                proxyServer = value;
                OnPropertyChanged("ProxyServer");
            }
        }

        public string ProxyPort
        {
            get
            {
                return proxyPort;
            }
            set
            {
                proxyPort = value;
                OnPropertyChanged("ProxyPort");
            }
        }

        public string ProxyUsername
        {
            get
            {
                return proxyUsername;
            }
            set
            {
                proxyUsername = value;
                OnPropertyChanged("ProxyUsername");
            }
        }

        public string ProxyPassword
        {
            get
            {
                return proxyPassword;
            }
            set
            {
                proxyPassword = value;
                OnPropertyChanged("ProxyPassword");
            }
        }

        public string ProxyDomain
        {
            get
            {
                return proxyDomain;
            }
            set
            {
                proxyDomain = value;
                OnPropertyChanged("ProxyDomain");
            }
        }

        public bool? ProxyUseDefault
        {
            get
            {
                return proxyUseDefault;
            }
            set
            {
                proxyUseDefault = value;
                OnPropertyChanged("ProxyUseDefault");
                // ManualSettings is computed from this field, so it must be announced here or
                // bound controls would not refresh.
                OnPropertyChanged("ManualSettings");
            }
        }

        /// <summary>
        /// True only when ProxyUseDefault holds true; both false and null read as false.
        /// </summary>
        public bool ManualSettings
        {
            get
            {
                return proxyUseDefault != null && (bool)proxyUseDefault;
            }            
        }

        public bool ProxyBypassLocal
        {
            get
            {
                return proxyBypassLocal;
            }
            set
            {
                proxyBypassLocal = value;
                OnPropertyChanged("ProxyBypassLocal");
            }
        }

        private ICommand loginWithSSOCommand;
        public ICommand LoginWithSSOCommand
        {
            get
            {
                return loginWithSSOCommand;
            }
            set
            {
                loginWithSSOCommand = value;
                OnPropertyChanged("LoginWithSSOCommand");
            }
        }

        private bool isSSO;
        public bool IsSSO
        {
            get
            {
                return isSSO;
            }
            set
            {
                isSSO = value;
                OnPropertyChanged("IsSSO");
            }
        }

        private ICommand loginCommand;
        public ICommand LoginCommand
        {
            get
            {
                return loginCommand;
            }
            set
            {
                loginCommand = value;
                OnPropertyChanged("LoginCommand");
            }
        }

        private ICommand logoutCommand;
        public ICommand LogoutCommand
        {
            get
            {
                return logoutCommand;
            }
            set
            {
                logoutCommand = value;
                OnPropertyChanged("LogoutCommand");
            }
        }

        private ICommand verifyPINCommand;
        public ICommand VerifyPINCommand
        {
            get
            {
                return verifyPINCommand;
            }
            set
            {
                verifyPINCommand = value;
                OnPropertyChanged("VerifyPINCommand");
            }
        }

        /// <summary>
        /// After construction or Reset, this is an empty string rather than null whenever the
        /// status is not INVALID_CREDENTIALS.
        /// </summary>
        private string authenticationFailureReason;

        public string AuthenticationFailureReason
        {
            get
            {
                return authenticationFailureReason;
            }
            set
            {
                authenticationFailureReason = value;
                OnPropertyChanged("AuthenticationFailureReason");
            }
        }

        private bool showPIN;
        public bool ShowPIN
        {
            get
            {
                return showPIN;
            }
            set
            {
                showPIN = value;
                OnPropertyChanged("ShowPIN");
            }
        }

        private bool isPINVerified;
        public bool IsPINVerified
        {
            get
            {
                return isPINVerified;
            }
            set
            {
                isPINVerified = value;
                OnPropertyChanged("IsPINVerified");
            }
        }

        private bool isLoggedINAndPINVerified;
        public bool IsLoggedINAndPINVerified
        {
            get
            {
                return isLoggedINAndPINVerified;
            }
            set
            {
                isLoggedINAndPINVerified = value;
                OnPropertyChanged("IsLoggedINAndPINVerified");
            }
        }

        private string loginEmail;
        public string LoginEmail
        {
            get
            {
                return loginEmail;
            }
            set
            {
                loginEmail = value;
                OnPropertyChanged("LoginEmail");
            }
        }

        private string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private string pin;
        public string PIN
        {
            get
            {
                return pin;
            }
            set
            {
                pin = value;
                OnPropertyChanged("PIN");
            }
        }

        public int PINBoxMaxLength
        {
            get
            {
                return pinBoxMaxLength;
            }
            set
            {
                pinBoxMaxLength = value;
                OnPropertyChanged("PINBoxMaxLength");
            }
        }

        private string username;
        public string UserName
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Starts false, so a status other than IS_LOGGED_IN or VERIFIED at construction leaves the
        /// view in its logged-out state.
        /// </summary>
        private bool isLoggedIn = false;
        public bool IsLoggedIn
        {
            get
            {
                return isLoggedIn;
            }
            set
            {
                isLoggedIn = value;
                OnPropertyChanged("IsLoggedIn");
            }
        }

        /// <summary>
        /// Like the other command properties, this stays null in design mode because it is only
        /// assigned in the constructor's non-design branch.
        /// </summary>
        private ICommand applyProxyCommand;
        public ICommand ApplyProxyCommand
        {
            get
            {
                return applyProxyCommand;
            }
            set
            {
                applyProxyCommand = value;
                OnPropertyChanged("ApplyProxyCommand");
            }
        }

        private ICommand cancelProxyCommand;
        public ICommand CancelProxyCommand
        {
            get
            {
                return cancelProxyCommand;
            }
            set
            {
                cancelProxyCommand = value;
                OnPropertyChanged("CancelProxyCommand");
            }
        }

        private bool proxySettingsChanged;
        public bool ProxySettingsChanged
        {
            get
            {
                return proxySettingsChanged;
            }
            set
            {
                proxySettingsChanged = value;
                OnPropertyChanged("ProxySettingsChanged");
            }
        }
    }
}

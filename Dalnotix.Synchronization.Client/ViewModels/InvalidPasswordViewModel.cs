namespace Dalnotix.Synchronization.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    using Command;
    using Commands;

    using Common;
    using Common.Eventing;
    using Common.Models;
    using Common.Storage.Entities;

    using Framework;
    using Framework.Helpers;

    /// <summary>
    /// View model for username password based login
    /// </summary>
    public class InvalidPasswordViewModel : BaseViewModel
    {
        #region Private

        private int proxyType;
        private string proxyServer;
        private string proxyPort;
        private string proxyUsername;
        private string proxyPassword;
        private string proxyDomain;
        private bool? proxyUseDefault;
        private bool proxyBypassLocal;

        private System.Windows.Input.ICommand loginWithSSOCommand;
        private bool isSSO;

        private ICommand loginCommand;

        private ICommand logoutCommand;

        private ICommand verifyPINCommand;

        private string authenticationFailureReason;

        private bool showPIN;

        private bool isPINVerified;

        private bool isLoggedINAndPINVerified;

        private string loginEmail;
        private string password;

        private string pin;

        private int pinBoxMaxLength = 4;

        private string username;

        private bool isLoggedIn;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPasswordViewModel" /> class.
        /// </summary>
        public InvalidPasswordViewModel()
        {
            var userSetting = new UserSettingHelper().GetActiveUserSetting();

            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                ApplyProxyCommand = new ApplyProxySettingsCommand();
                CancelProxyCommand = new CancelProxySettingsCommand();
                LoginCommand = new LoginUserCommand();
                LogoutCommand = new LogoutUserCommand();
                VerifyPINCommand = new VerifyPINCommand();
                loginWithSSOCommand = new LogUserWithSsoCommand();
                Common.Eventing.EventManager.UserStatusChanged += this.onUserStatusChanged;

                LoginEmail = new UserHelper().GetUserLoginById((int)userSetting.UserId);
                IsSSO = new UserHelper().GetUserSSOEnableStausById((int)userSetting.UserId);

                if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.UnAuthorized)
                {
                    this.UserName = new UserHelper().GetUserNameById((int)userSetting.UserId);
                    this.IsLoggedIn = true;
                    this.ShowPIN = true;
                    this.IsPINVerified = false;
                    this.isLoggedINAndPINVerified = false;
                }
                else if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.FullyAuthenticated)
                {
                    this.UserName = new UserHelper().GetUserNameById((int)userSetting.UserId);
                    this.IsLoggedIn = true;
                    this.ShowPIN = false;
                    this.IsPINVerified = true;
                    this.IsLoggedINAndPINVerified = true;
                }
            }
            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.Failed)
            {
                this.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
            }
            else
            {
                this.AuthenticationFailureReason = string.Empty;
            }

            ResetProxy();
        }
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var args = e as UserStatusChangedEventArgs;

            if (args == null)
            {
                return;
            }

            if (args.Status == LoginState.Failed)
            {
                this.Reset();
            }

            var isCanceledOrSessionTimedOutFromPin = args.Status == LoginState.LoggedOut || args.Status == LoginState.FullyAuthenticated;

            if (isCanceledOrSessionTimedOutFromPin)
            {
                this.Reset();
            }
        }
        #endregion
        #region methods
        private void Reset()
        {
            var userSetting = new UserSettingHelper().GetActiveUserSetting();

            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.UnAuthorized)
            {
                this.IsLoggedIn = true;
                this.ShowPIN = true;
                this.IsPINVerified = false;
                this.IsLoggedINAndPINVerified = false;
            }
            else if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.FullyAuthenticated)
            {
                this.IsLoggedIn = true;
                this.ShowPIN = false;
                this.IsPINVerified = true;
                this.IsLoggedINAndPINVerified = true;
            }

            this.UserName = this.IsLoggedIn ? new UserHelper().GetUserNameById((int)userSetting.UserId) : null;
            LoginEmail = new UserHelper().GetUserLoginById((int)userSetting.UserId);
            IsSSO = new UserHelper().GetUserSSOEnableStausById((int)userSetting.UserId);

            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.FullyAuthenticated)
            {
                this.IsLoggedINAndPINVerified = true;
                this.isPINVerified = true;
                this.ShowPIN = false;
            }
            else if (this.IsLoggedIn && !this.IsPINVerified)
            {
                if (SyncFrameworkInitializer.Framework.IsIPFailure)
                {
                    this.IsLoggedIn = false;
                    this.ShowPIN = false;
                }
                else
                {
                    this.ShowPIN = true;
                }
            }
            else
            {
                this.ShowPIN = false;
            }

            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.Failed)
            {
                this.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
            }
            else
            {
                this.AuthenticationFailureReason = string.Empty;
            }

            if (this.IsLoggedIn == false)
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the stored proxy settings into the view model.
        /// </summary>
        internal void ResetProxy()
        {
            var proxySetting = new UserSettingHelper().GetProxySetting();

            this.ProxyUseDefault = proxySetting == null ? (bool?)null : !proxySetting.UseDefault;

            if (proxySetting != null && this.ProxyUseDefault.HasValue && this.ProxyUseDefault.Value)
            {
                this.ProxyType = proxySetting.ProxyType.ToLower().Equals("http://") ? 0 : 1;
                this.ProxyServer = proxySetting.ProxyServer;
                this.ProxyPort = proxySetting.ProxyPort;
                this.ProxyBypassLocal = proxySetting.ProxyBypassLocal;
                this.ProxyUsername = proxySetting.ProxyUsername;
                this.ProxyPassword = proxySetting.ProxyPassword;
                this.ProxyDomain = proxySetting.ProxyDomain;
            }
            else
            {
                this.ProxyType = 0;
                this.ProxyServer = null;
                this.ProxyPort = null;
                this.ProxyBypassLocal = false;
                this.ProxyUsername = null;
                this.ProxyPassword = null;
                this.ProxyDomain = null;
            }
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets Proxy type.
        /// </summary>
        public int ProxyType
        {
            get { return proxyType; }
            set
            {
                proxyType = value;
                OnPropertyChanged("ProxyType");
            }
        }
        /// <summary>
        /// Gets or sets Proxy Server.
        /// </summary>
        public string ProxyServer
        {
            get { return proxyServer; }
            set
            {
                proxyServer = value;
                this.OnPropertyChanged("ProxyServer");
            }
        }
        /// <summary>
        /// Gets or sets Proxy port.
        /// </summary>
        public string ProxyPort
        {
            get { return proxyPort; }
            set
            {
                proxyPort = value;
                this.OnPropertyChanged("ProxyPort");
            }
        }

        /// <summary>
        /// Gets or sets Proxy username.
        /// </summary>
        public string ProxyUsername
        {
            get { return proxyUsername; }
            set
            {
                proxyUsername = value;
                this.OnPropertyChanged("ProxyUsername");
            }
        }

        /// <summary>
        /// Gets or sets Proxy password.
        /// </summary>
        public string ProxyPassword
        {
            get { return proxyPassword; }
            set
            {
                proxyPassword = value;
                this.OnPropertyChanged("ProxyPassword");
            }
        }
        /// <summary>
        /// Gets or sets Proxy domain.
        /// </summary>
        public string ProxyDomain
        {
            get { return proxyDomain; }
            set
            {
                this.proxyDomain = value;
                this.OnPropertyChanged("ProxyDomain");
            }
        }

        /// <summary>
        /// Gets or sets proxy use default.
        /// </summary>
        public bool? ProxyUseDefault
        {
            get { return this.proxyUseDefault; }
            set
            {
                this.proxyUseDefault = value;
                this.OnPropertyChanged("ProxyUseDefault");
                this.OnPropertyChanged("ManualSettings");
            }
        }
        /// <summary>
        /// Gets ManualSettings.
        /// </summary>
        public bool ManualSettings
        {
            get
            {
                return proxyUseDefault.HasValue && proxyUseDefault.Value;
            }
        }
        /// <summary>
        /// Gets or sets proxy bypass local.
        /// </summary>
        public bool ProxyBypassLocal
        {
            get { return this.proxyBypassLocal; }
            set
            {
                this.proxyBypassLocal = value;
                this.OnPropertyChanged("ProxyBypassLocal");
            }
        }
        /// <summary>
        /// Proxy Settings Command.
        /// </summary>
        private ICommand applyProxyCommand;

        /// <summary>
        /// Proxy settings cancel command.
        /// </summary>
        private ICommand cancelProxyCommand;

        /// <summary>
        /// Proxy settings changed;
        /// </summary>
        private bool proxySettingsChanged;

        /// <summary>
        /// Gets or sets LoginWithSSOCommand.
        /// </summary>
        public ICommand LoginWithSSOCommand
        {
            get
            {
                return loginWithSSOCommand;
            }

            set
            {
                loginWithSSOCommand = value;
                this.OnPropertyChanged("LoginWithSSOCommand");
            }
        }
        public bool IsSSO
        {
            get
            {
                return isSSO;
            }
            set
            {
                isSSO = value;
                this.OnPropertyChanged("IsSSO");
            }
        }

        /// <summary>
        /// Gets or sets the login command.
        /// </summary>
        /// <value>
        /// The login command.
        /// </value>
        public ICommand LoginCommand
        {
            get
            {
                return this.loginCommand;
            }

            set
            {
                this.loginCommand = value;
                this.OnPropertyChanged("LoginCommand");
            }
        }

        /// <summary>
        /// Gets or sets the logout command.
        /// </summary>
        /// <value>
        /// The logout command.
        /// </value>
        public ICommand LogoutCommand
        {
            get
            {
                return this.logoutCommand;
            }

            set
            {
                this.logoutCommand = value;
                this.OnPropertyChanged("LogoutCommand");
            }
        }

        /// <summary>
        /// Gets or sets the verify PIN command.
        /// </summary>
        /// <value>
        /// The verify PIN command.
        /// </value>
        public ICommand VerifyPINCommand
        {
            get
            {
                return this.verifyPINCommand;
            }

            set
            {
                this.verifyPINCommand = value;
                this.OnPropertyChanged("VerifyPINCommand");
            }
        }

        /// <summary>
        /// Gets or sets the authentication failure reason.
        /// </summary>
        /// <value>
        /// The name of the authentication failure reason.
        /// </value>
        public string AuthenticationFailureReason
        {
            get
            {
                return this.authenticationFailureReason;
            }

            set
            {
                this.authenticationFailureReason = value;
                this.OnPropertyChanged("AuthenticationFailureReason");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show PIN.
        /// </summary>
        /// <value>
        ///   <c>true</c> if show PIN; otherwise, <c>false</c>.
        /// </value>
        public bool ShowPIN
        {
            get
            {
                return this.showPIN;
            }

            set
            {
                this.showPIN = value;
                this.OnPropertyChanged("ShowPIN");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is PIN verified.
        /// </summary>
        /// <value>
        /// <c>true</c> if PIN verified; otherwise, <c>false</c>.
        /// </value>
        public bool IsPINVerified
        {
            get
            {
                return this.isPINVerified;
            }

            set
            {
                this.isPINVerified = value;
                this.OnPropertyChanged("IsPINVerified");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is logged and PIN verified.
        /// </summary>
        /// <value>
        /// <c>true</c> if is logged and PIN verified; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoggedINAndPINVerified
        {
            get
            {
                return this.isLoggedINAndPINVerified;
            }

            set
            {
                this.isLoggedINAndPINVerified = value;
                this.OnPropertyChanged("IsLoggedINAndPINVerified");
            }
        }

        /// <summary>
        /// Gets or sets the user login email address.
        /// </summary>
        /// <value>
        /// The user login email address.
        /// </value>
        public string LoginEmail
        {
            get
            {
                return this.loginEmail;
            }

            set
            {
                this.loginEmail = value;
                this.OnPropertyChanged("LoginEmail");
            }
        }

        /// <summary>
        /// Gets or sets the user password.
        /// </summary>
        /// <value>
        /// The user password.
        /// </value>
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets or sets PIN.
        /// </summary>
        /// <value>
        /// The PIN.
        /// </value>
        public string PIN
        {
            get
            {
                return this.pin;
            }

            set
            {
                this.pin = value;
                this.OnPropertyChanged("PIN"); ;
            }
        }

        /// <summary>
        /// Gets or sets max length for PIN box.
        /// </summary>
        /// <value>
        /// The PIN box max length.
        /// </value>
        public int PINBoxMaxLength
        {
            get
            {
                return this.pinBoxMaxLength;
            }

            set
            {
                this.pinBoxMaxLength = value;
                this.OnPropertyChanged("PINBoxMaxLength");
            }
        }

        /// <summary>
        /// Gets or sets the user's name.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            get
            {
                return this.username;
            }

            set
            {
                this.username = value;
                this.OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user is logged in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this user is logged in; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoggedIn
        {
            get
            {
                return this.isLoggedIn;
            }

            set
            {
                this.isLoggedIn = value;
                this.OnPropertyChanged("IsLoggedIn");
            }
        }

        /// <summary>
        /// Gets or sets ApplyProxyCommand.
        /// </summary>
        public ICommand ApplyProxyCommand
        {
            get { return this.applyProxyCommand; }
            set
            {
                applyProxyCommand = value;
                this.OnPropertyChanged("ApplyProxyCommand");
            }
        }

        /// <summary>
        /// Gets or sets CancelProxyCommand .
        /// </summary>
        public ICommand CancelProxyCommand
        {
            get { return this.cancelProxyCommand; }
            set
            {
                cancelProxyCommand = value;
                this.OnPropertyChanged("CancelProxyCommand");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Proxy Settings Changed.
        /// </summary>
        public bool ProxySettingsChanged
        {
            get { return this.proxySettingsChanged; }
            set
            {
                proxySettingsChanged = value;
                this.OnPropertyChanged("ProxySettingsChanged");
            }
        }
        #endregion
    }
}

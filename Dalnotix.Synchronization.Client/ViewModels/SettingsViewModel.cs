namespace Dalnotix.Synchronization.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;

    using Dalnotix.Synchronization.Command;
    using Dalnotix.Synchronization.Common;
    using Dalnotix.Synchronization.Common.Eventing;
    using Dalnotix.Synchronization.Common.Models;
    using Dalnotix.Synchronization.Framework;
    using Dalnotix.Synchronization.Framework.Helpers;

    using EventManager = Dalnotix.Synchronization.Common.Eventing.EventManager;

    /// <summary>
    /// The settings view model.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// The no save.
        /// </summary>
        private bool noSave;

        /// <summary>
        ///     The pin box max length.
        /// </summary>
        private int pinBoxMaxLength = 4;
        
        /// <summary>
        /// Refreshed from ContainerHelper at construction and again on every container status
        /// change.
        /// </summary>
        private bool _isAnyContainerSyncing;
        
        private bool _areAllContainersSynced;

        /// <summary>
        /// The localpath local machine.
        /// </summary>
        private string localpath;

        /// <summary>
        /// The brows button content.
        /// </summary>
        private string browseButtonContent;

        /// <summary>
        /// The localpath available.
        /// </summary>
        private bool localPathAvailable;

        /// <summary>
        /// The system start.
        /// </summary>
        private bool systemStart;

        /// <summary>
        /// The add container heading.
        /// </summary>
        public string addContainerHeading;

        /// <summary>
        /// The show notification.
        /// </summary>
        private bool shownotification;

        /// <summary>
        /// The show conflicts only.
        /// </summary>
        private bool showconflictsonly;

        /// <summary>
        /// The conflict option.
        /// </summary>
        private long conflictOption;

        /// <summary>
        /// The download setting option.
        /// </summary>
        private long? downloadSettingOption;

        /// <summary>
        /// The upload preference option.
        /// </summary>
        private long uploadPreferenceOption;

        /// <summary>
        /// The is local path network drive.
        /// </summary>
        private bool isLocalPathNetworkDrive;

        /// <summary>
        /// The upload limit.
        /// </summary>
        private long? uploadLimit;

        /// <summary>
        /// The download limit.
        /// </summary>
        private long? downloadLimit;

        /// <summary>
        /// The container count.
        /// </summary>
        private int containerCount;

        /// <summary>
        /// The container name.
        /// </summary>
        public string containerName;

        /// <summary>
        /// The container name plural.
        /// </summary>
        public string containerNamePlural;

        /// <summary>
        /// The selectedIndex.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// The exclude list.
        /// </summary>
        private string excludeList;

        /// <summary>
        /// The other settings.
        /// </summary>
        private string otherSettings;

        /// <summary>
        /// Proxy type setting.
        /// </summary>
        private int proxyType;

        /// <summary>
        /// The proxy server.
        /// </summary>
        private string proxyServer;

        /// <summary>
        /// The proxy port.
        /// </summary>
        private string proxyPort;

        /// <summary>
        /// The proxy username.
        /// </summary>
        private string proxyUsername;

        /// <summary>
        /// The proxy password.
        /// </summary>
        private string proxyPassword;

        /// <summary>
        /// The proxy domain.
        /// </summary>
        private string proxyDomain;

        /// <summary>
        /// The use manual settings.
        /// </summary>
        private bool? proxyUseDefault;

        /// <summary>
        /// The proxy bypass local.
        /// </summary>
        private bool proxyBypassLocal;

        /// <summary>
        /// The is logged in.
        /// </summary>
        private bool isLoggedIn;

        /// <summary>
        /// The authentication failure reason.
        /// </summary>
        private string authenticationFailureReason;

        /// <summary>
        /// The show pin.
        /// </summary>
        private bool showPIN;

        /// <summary>
        /// The is pin verified.
        /// </summary>
        private bool isPINVerified;

        /// <summary>
        /// The is logged in and verified.
        /// </summary>
        private bool isLoggedINAndPINVerified;

        /// <summary>
        /// The username.
        /// </summary>
        private string username;

        /// <summary>
        /// The machine name.
        /// </summary>
        private string machineName;

        /// <summary>
        /// The is SSO.
        /// </summary>
        private bool isSSO;

        /// <summary>
        /// The login email.
        /// </summary>
        private string loginEmail;

        /// <summary>
        /// The password.
        /// </summary>
        private string password;

        /// <summary>
        /// The pin.
        /// </summary>
        private string pin;

        /// <summary>
        /// The error message.
        /// </summary>
        private string errormessage;

        /// <summary>
        /// Skysite uploading list.
        /// </summary>
        private string userSelectedList;

        /// <summary>
        /// The "down load setting setting" download only command.
        /// </summary>
        private ICommand downloadSettingsDownloadOnlyCommand;

        /// <summary>
        /// The "down load setting setting" upload only command.
        /// </summary>
        private ICommand downloadSettingsUploadOnlyCommand;

        /// <summary>
        /// The "down load setting setting" download and upload command.
        /// </summary>
        private ICommand downloadSettingsDownloadAndUploadCommand;

        /// <summary>
        /// The "upload preference setting" allow all command.
        /// </summary>
        private ICommand uploadPreferenceAllowAllCommand;

        /// <summary>
        /// The "upload preference setting" allow selected command.
        /// </summary>
        private ICommand uploadPreferenceAllowSelectedCommand;

        /// <summary>
        /// The "upload preference setting" ignore selected command.
        /// </summary>
        private ICommand uploadPreferenceIgnoreSelectedCommand;

        /// <summary>
        /// The "notification setting" conflicts 2 command.
        /// </summary>
        private ICommand notificationSettingsConflicts2Command;

        /// <summary>
        /// The "notification setting" conflicts 1 command.
        /// </summary>
        private ICommand notificationSettingsConflicts1Command;

        /// <summary>
        /// The "notification setting" conflicts 0 command.
        /// </summary>
        private ICommand notificationSettingsConflicts0Command;

        /// <summary>
        /// The "notification setting" conflicts command.
        /// </summary>
        private ICommand notificationSettingsConflictsCommand;

        /// <summary>
        /// The "notification setting" changed command.
        /// </summary>
        private ICommand notificationSettingsChangedCommand;

        /// <summary>
        /// The "notification setting" all command.
        /// </summary>
        private ICommand notificationSettingsAllCommand;

        /// <summary>
        /// The settings changed.
        /// </summary>
        private bool settingsChanged;

        /// <summary>
        /// The proxy settings changed.
        /// </summary>
        private bool proxySettingsChanged;

        /// <summary>
        /// The "download bandwidth settings" command.
        /// </summary>
        private ICommand downloadBandwidthSettings;

        /// <summary>
        /// The "upload bandwidth settings" command.
        /// </summary>
        private ICommand uploadBandwidthSettings;

        /// <summary>
        /// The apply "notification setting" command.
        /// </summary>
        private ICommand applyNotificationCommand;

        /// <summary>
        /// The cancel "notification setting" command.
        /// </summary>
        private ICommand cancelNotificationCommand;

        /// <summary>
        /// The apply "bandwidth settings" command.
        /// </summary>
        private ICommand applyBandwidthCommand;

        /// <summary>
        /// The cancel "bandwidth settings" command.
        /// </summary>
        private ICommand cancelBandwidthCommand;

        /// <summary>
        /// The apply "proxy settings" command.
        /// </summary>
        private ICommand applyProxyCommand;

        /// <summary>
        /// The cancel "proxy settings" command.
        /// </summary>
        private ICommand cancelProxyCommand;

        /// <summary>
        /// The "local path" "browse" command.
        /// </summary>
        private ICommand changePathCommand;

        /// <summary>
        /// The "local path" "move" command.
        /// </summary>
        private ICommand movePathCommand;

        /// <summary>
        /// The local path command.
        /// </summary>
        private ICommand localPathCommand;

        /// <summary>
        /// The sync window command.
        /// </summary>
        private ICommand syncWindowCommand;

        /// <summary>
        /// The s SO toggle command.
        /// </summary>
        private ICommand sSOToggleCommand;

        /// <summary>
        /// The login with SSO.
        /// </summary>
        private ICommand loginWithSSOCommand;

        /// <summary>
        /// The login password command.
        /// </summary>
        private ICommand loginCommand;

        /// <summary>
        /// The verify code command.
        /// </summary>
        private ICommand verifyPINCommand;

        /// <summary>
        /// The add container command.
        /// </summary>
        private ICommand addContainerCommand;

        /// <summary>
        /// The logout command.
        /// </summary>
        private ICommand logoutCommand;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SettingsViewModel" /> class.
        /// </summary>
        public SettingsViewModel()
        {
            // In the designer the constructor returns before any helper, command or event
            // subscription is created.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            this.MachineName = Environment.MachineName;
            // Initial values. The ContainerStatusChanged handlers below keep both flags current
            // afterwards.
            this.IsAnyContainerSyncing = new ContainerHelper().IsAnyContainerSyncing();
            this.AreAllContainersSynced = new ContainerHelper().AreAllContainersSynced();

            // Bandwidth
            this.UploadBandwidthSettings = new UploadBandwidthSettingsCommand();
            this.DownloadBandwidthSettings = new DownloadBandwidthSettingsCommand();
            this.MovePathCommand = new MoveLocalPathCommand();
            this.LocalPathCommand = new OpenLocalPathCommand();

            // Proxy
            this.ApplyProxyCommand = new ApplyProxySettingsCommand();
            this.CancelProxyCommand = new CancelProxySettingsCommand();

            this.SyncWindowCommand = new WindowShowCommand(true);

            this.ApplyBandwidthCommand = new ApplyBandwidthSettingsCommand();
            this.CancelBandwidthCommand = new CancelBandwidthSettingsCommand();

            this.ApplyNotificationCommand = new ApplyNotificationSettingsCommand();
            this.CancelNotificationCommand = new CancelNotificationSettingsCommand();

            this.NotificationSettingsChangedCommand = new NotificationSettingsChangedCommand();
            this.NotificationSettingsAllCommand = new NotificationSettingsAllCommand();
            this.NotificationSettingsConflictsCommand = new NotificationSettingsConflictsCommand();

            this.NotificationSettingsConflicts0Command = new NotificationSettingsConflictOption0Command();
            this.NotificationSettingsConflicts1Command = new NotificationSettingsConflictOption1Command();
            this.NotificationSettingsConflicts2Command = new NotificationSettingsConflictOption2Command();

            this.DownloadSettingsDownloadOnlyCommand = new DownloadSettingsDownloadOnlyCommand();
            this.DownloadSettingsUploadOnlyCommand = new DownloadSettingsUploadOnlyCommand();
            this.DownloadSettingsDownloadAndUploadCommand = new DownloadSettingsDownloadAndUploadCommand();

            this.UploadPreferenceAllowAllCommand = new UploadPreferenceAllowAllCommand();
            this.UploadPreferenceAllowSelectedCommand = new UploadPreferenceAllowSelectedCommand();
            this.UploadPreferenceIgnoreSelectedCommand = new UploadPreferenceIgnoreSelectedCommand();
            this.LoginCommand = new LoginUserCommand();
            this.LogoutCommand = new LogoutUserCommand();
            this.VerifyPINCommand = new VerifyPINCommand();

            this.AddContainerCommand = new InvokeAddContainerCommand();
            this.SSOToggleCommand = new ToggleSsoStatusCommand();
            this.loginWithSSOCommand = new LogUserWithSsoCommand();

            // Set to empty before Reset so that ToUpper below has a string to work on when Reset
            // does not load container names (not logged in, or PIN not verified). In that case the
            // heading is just "ADD ".
            this.ContainerNamePlural = string.Empty;
            this.Reset();
            // Computed once here. Later calls to Reset that change ContainerNamePlural do not
            // rebuild this heading.
            this.AddContainerHeading = "ADD " + this.ContainerNamePlural.ToUpper();

            // Written to the field, so no IsSSO, SignInText or SSOText notification is raised
            // here.
            this.isSSO = false;
            EventManager.UserStatusChanged += this.onUserStatusChanged;

            // Each handler ignores its arguments and recomputes one flag from ContainerHelper on
            // any container status change.
            EventManager.ContainerStatusChanged += (o, e) =>
            {
                this.IsAnyContainerSyncing = new ContainerHelper().IsAnyContainerSyncing();
            };
            EventManager.ContainerStatusChanged += (o, e) =>
            {
                this.AreAllContainersSynced = new ContainerHelper().AreAllContainersSynced();
            };

        }
        
        /// <summary>
        /// Reloads all login-dependent state whenever the user status changes. Arguments of any
        /// other type are ignored.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            var args = e as UserStatusChangedEventArgs;
            
            if (args == null)
            {
                return;
            }

            var isLogging = args.Status == LoginState.FullyAuthenticated || args.Status == LoginState.FullyAuthenticated;

            if (isLogging)
            {
                this.Reset();
            }

            this.Reset();
        }

        /// <summary>
        /// The reset.
        /// </summary>
        private void Reset()
        {
            var userHelper = new UserSettingHelper();
            var userSetting = userHelper.GetActiveUserSetting();

            // A stored active user setting is the first test of being logged in. The checks below
            // can still turn it off.
            this.IsLoggedIn = userSetting != null;

            // A logout in progress hides the session even while the user setting still exists, and
            // clears any failure text.
            if (SyncFrameworkInitializer.Framework.IsLoggingOut)
            {
                this.IsLoggedIn = false;
                this.AuthenticationFailureReason = string.Empty;
            }
            else if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.Failed)
            {
                this.AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
            }
            else
            {
                this.AuthenticationFailureReason = string.Empty;
            }

            // The cast and the UserId read happen only when IsLoggedIn is true. At this point that
            // implies userSetting is not null, because the IsLoggingOut branch can only turn
            // IsLoggedIn off.
            this.UserName = this.IsLoggedIn ? new UserHelper().GetUserNameById((int)userSetting.UserId) : null;
            this.LoginEmail = this.IsLoggedIn ? new UserHelper().GetUserLoginById((int)userSetting.UserId) : null;

            // Only FullyAuthenticated counts as PIN verified. NetworkUnAvailable does not.
            this.IsPINVerified = SyncFrameworkInitializer.Framework.LoginStatus == LoginState.FullyAuthenticated;
            this.IsLoggedINAndPINVerified = this.IsLoggedIn && this.IsPINVerified;
            // Index 0 is chosen only for a logged-in, PIN-verified user. Every other state selects
            // index 1.
            this.SelectedIndex = this.IsLoggedIn && this.IsPINVerified ? 0 : 1;

            // A FullyAuthenticated framework state forces IsLoggedINAndPINVerified to true even
            // when no user setting was found. isPINVerified is written to the field, so no change
            // notification is raised for it here; it already equals true from the assignment
            // above.
            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.FullyAuthenticated)
            {
                this.IsLoggedINAndPINVerified = true;
                this.isPINVerified = true;
                this.ShowPIN = false;
            }
            else if (this.IsLoggedIn && !this.IsPINVerified)
            {
                // An IP failure is shown as logged out with no PIN prompt. UserName and LoginEmail
                // keep the values already set above.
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
            
            this.AreAllContainersSynced = new ContainerHelper().AreAllContainersSynced();  

            // The proxy fields are reloaded in every state, including logged out.
            this.ResetProxy();

            // IsLoggedIn being true here guarantees userSetting is not null, so the reads below do
            // not need their own null checks.
            if (this.IsLoggedIn && this.IsPINVerified)
            {
                // While noSave is true, the SystemStart and ExcludeList setters only update the
                // view and do not write back to storage. Loading stored values therefore does not
                // save them again. It is cleared at the end of this block.
                this.noSave = true;
                this.LocalPathAvailable = !string.IsNullOrEmpty(userSetting.LocalPath);
                // An empty stored path falls back to Management.DefaultLocalPath. Through the
                // LocalPath setter this also makes the browse button read Browse.
                this.LocalPath = this.LocalPathAvailable ? userSetting.LocalPath : Management.DefaultLocalPath;

                this.ExcludeList = userSetting.ExcludeList;
                this.OtherSettings = userSetting.OtherSettings;
                this.SystemStart = new UserSettingHelper().GetStartup();

                var containerHelper = new ContainerHelper();

                this.ContainerName = containerHelper.ContainerName;
                this.ContainerNamePlural = containerHelper.ContainerNamePlural;

                // The count is turned into a string here and parsed back to an int by the
                // ContainersCountHeading setter.
                this.ContainersCountHeading = new SyncContainerHelper().GetContainerCount().ToString();
                // Both calls read the active user setting without a null check. They rely on this
                // block running only for a logged-in, verified user. ResetNotification also
                // depends on LocalPath already being set above.
                this.ResetBandwidth();
                this.ResetNotification();
                this.noSave = false;
            }
            else
            {
                // Not logged in or not verified: the stored settings are not loaded, and only the
                // busy flag is cleared.
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// The reset notification.
        /// </summary>
        internal void ResetNotification()
        {
            var helper = new UserSettingHelper();
            var userSetting = helper.GetActiveUserSetting();

            // Values below 4 show notifications, and 2 means conflicts only. Example: 2 makes both
            // flags true, 3 shows notifications for more than conflicts, and 4 hides them.
            this.ShowNotification = userSetting.Notification < 4;
            this.ShowConflictsOnly = userSetting.Notification == 2;
            this.ConflictOption = userSetting.Conflict;
            this.DownloadSettingOption = userSetting.DownloadSetting;
            this.UploadPreferenceOption = helper.CurrentUserUploadPreference();
            this.UserSelectedList = helper.CurrentUserSelectedList();
            // Uses the current LocalPath, so LocalPath has to be assigned before this method runs.
            this.IsLocalPathNetworkDrive = UserSettingHelper.PathIsNetworkPath(this.LocalPath);
        }

        /// <summary>
        /// The reset bandwidth.
        /// </summary>
        internal void ResetBandwidth()
        {
            var userSetting = new UserSettingHelper().GetActiveUserSetting();
            this.UploadLimit = userSetting.UploadLimit < 0 ? (long?)null : userSetting.UploadLimit;
            this.DownloadLimit = userSetting.DownloadLimit < 0 ? (long?)null : userSetting.DownloadLimit;
        }

        /// <summary>
        /// The reset proxy.
        /// </summary>
        internal void ResetProxy()
        {
            ProxySettingsProxy proxySettings = new UserSettingHelper().GetProxySetting();
            // ProxyUseDefault holds the inverse of the stored UseDefault, so true here means
            // manual settings. Null means no proxy setting is stored.
            this.ProxyUseDefault = proxySettings == null ? (bool?)null : !proxySettings.UseDefault;
            if (proxySettings != null && ProxyUseDefault.HasValue && ProxyUseDefault.Value)
            {
                this.ProxyType = proxySettings.ProxyType.ToLower().Equals("http://") ? 0 : 1;
                this.ProxyServer = proxySettings.ProxyServer;
                this.ProxyPort = proxySettings.ProxyPort;
                this.ProxyBypassLocal = proxySettings.ProxyBypassLocal;
                this.ProxyUsername = proxySettings.ProxyUsername;
                this.ProxyPassword = proxySettings.ProxyPassword;
                this.ProxyDomain = proxySettings.ProxyDomain;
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

        public bool IsAnyContainerSyncing
        {
            get { return this._isAnyContainerSyncing; }
            set
            {
                this._isAnyContainerSyncing = value;
                this.OnPropertyChanged("IsAnyContainerSyncing");
            }
        }
        
        public bool AreAllContainersSynced
        {
            get { return this._areAllContainersSynced; }
            set
            {
                this._areAllContainersSynced = value;
                this.OnPropertyChanged("AreAllContainersSynced");
            }
        }
                
        /// <summary>
        /// The set brows button content.
        /// </summary>
        private void SetBrowseButtonContent()
        {
            if (this.LocalPath == Management.DefaultLocalPath || string.IsNullOrEmpty(this.LocalPath))
            {
                this.BrowseButtonContent = Management.BrowseButtonContent_Browse;
            }
            else
            {
                this.BrowseButtonContent = Management.BrowseButtonContent_Move;
            }
        }

        /// <summary>
        ///     Gets or sets the local path (local machine).
        /// </summary>
        /// <value>
        ///     The local path (local machine).
        /// </value>
        public string LocalPath
        {
            get
            {
                return this.localpath;
            }

            // The browse button text is recomputed on every assignment, after the LocalPath
            // notification.
            set
            {
                this.localpath = value;
                this.OnPropertyChanged("LocalPath");
                this.SetBrowseButtonContent();
            }
        }

        /// <summary>
        /// Gets or sets the browse button content.
        /// </summary>
        /// <value>
        /// The browse button content.
        /// </value>
        public string BrowseButtonContent
        {
            get
            {
                return this.browseButtonContent;
            }

            set
            {
                this.browseButtonContent = value;
                this.OnPropertyChanged("BrowseButtonContent");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether local path available.
        /// </summary>
        public bool LocalPathAvailable
        {
            get
            {
                return this.localPathAvailable;
            }

            set
            {
                this.localPathAvailable = value;
                this.OnPropertyChanged("LocalPathAvailable");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [system start].
        /// </summary>
        /// <value>
        /// <c>true</c> if [system start]; otherwise, <c>false</c>.
        /// </value>
        public bool SystemStart
        {
            get
            {
                return this.systemStart;
            }

            // Persists the startup choice only when the value actually changes and noSave is
            // false. Assigning the same value raises no notification.
            set
            {
                if (this.systemStart != value)
                {
                    this.systemStart = value;
                    this.OnPropertyChanged("SystemStart");
                    if (!this.noSave)
                    {
                        new UserSettingHelper().SetStartup(this.systemStart);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the add container heading.
        /// </summary>
        /// <value>The add container heading.</value>
        public string AddContainerHeading
        {
            get
            {
                return this.addContainerHeading;
            }

            set
            {
                this.addContainerHeading = value;
                this.OnPropertyChanged("AddContainerHeading");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [show notification].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show notification]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowNotification
        {
            get
            {
                return this.shownotification;
            }

            set
            {
                this.shownotification = value;
                this.OnPropertyChanged("ShowNotification");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [show conflicts only].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show conflicts only]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowConflictsOnly
        {
            get
            {
                return this.showconflictsonly;
            }

            set
            {
                this.showconflictsonly = value;
                this.OnPropertyChanged("ShowConflictsOnly");
            }
        }

        /// <summary>
        ///     Gets or sets the conflict option.
        /// </summary>
        /// <value>
        /// The conflict option.
        /// </value>
        public long ConflictOption
        {
            get
            {
                return this.conflictOption;
            }

            // The three derived radio-button properties are re-raised so their bindings follow the
            // new value.
            set
            {
                this.conflictOption = value;
                this.OnPropertyChanged("ConflictOption");
                this.OnPropertyChanged("AlwaysAskOption");
                this.OnPropertyChanged("OverrideServerOption");
                this.OnPropertyChanged("OverrideLocalOption");
            }
        }

        /// <summary>
        /// Gets or sets theDownloadSetting option.
        /// </summary>
        /// <value>The DownloadSetting option.</value>
        public long? DownloadSettingOption
        {
            get
            {
                return this.downloadSettingOption;
            }

            // The three derived direction flags are re-raised so their bindings follow the new
            // value.
            set
            {
                this.downloadSettingOption = value;
                this.OnPropertyChanged("DownloadSettingOption");

                this.OnPropertyChanged("DownloadOnly");
                this.OnPropertyChanged("UploadOnly");
                this.OnPropertyChanged("DownloadAndUpload");
            }
        }

        /// <summary>
        /// Gets or sets the upload preference option.
        /// </summary>
        /// <value>
        /// The upload preference option.
        /// </value>
        public long UploadPreferenceOption
        {
            get
            {
                return this.uploadPreferenceOption;
            }

            // AllowAll, AllowSelected and IgnoreSelected are re-raised so their bindings follow
            // the new value.
            set
            {
                this.uploadPreferenceOption = value;
                this.OnPropertyChanged("UploadPreferenceOption");
                this.OnPropertyChanged("AllowAll");
                this.OnPropertyChanged("AllowSelected");
                this.OnPropertyChanged("IgnoreSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is local path network drive.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is local path network drive; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocalPathNetworkDrive
        {
            // The getter recomputes the value from LocalPath on every read and overwrites the
            // field. A value assigned through the setter therefore does not survive the next read;
            // the setter's lasting effect is the change notification.
            get
            {
                this.isLocalPathNetworkDrive = UserSettingHelper.PathIsNetworkPath(this.LocalPath);
                return this.isLocalPathNetworkDrive;
            }
            
            set
            {
                this.isLocalPathNetworkDrive = value;
                this.OnPropertyChanged("IsLocalPathNetworkDrive");
            }
        }

        /// <summary>
        /// Gets a value indicating whether download only.
        /// </summary>
        public bool DownloadOnly
        {
            get
            {
                // For an int-based enum, GetHashCode returns the member's underlying value, so
                // this compares the stored number with the enum value. A null option always yields
                // false.
                return this.downloadSettingOption == DownloadSetting.DownloadOnly.GetHashCode() && this.downloadSettingOption != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether upload only.
        /// </summary>
        public bool UploadOnly
        {
            get
            {
                return this.downloadSettingOption == DownloadSetting.UploadOnly.GetHashCode() && this.downloadSettingOption != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether download and upload.
        /// </summary>
        public bool DownloadAndUpload
        {
            get
            {
                return this.downloadSettingOption == DownloadSetting.DownloadAndUpload.GetHashCode() && this.downloadSettingOption != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow all.
        /// </summary>
        public bool AllowAll
        {
            get
            {
                // Same comparison as DownloadOnly: the enum's GetHashCode gives its underlying
                // value.
                return this.uploadPreferenceOption == UploadPreference.AllowAll.GetHashCode();
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow selected.
        /// </summary>
        public bool AllowSelected
        {
            get
            {
                return this.uploadPreferenceOption == UploadPreference.AllowSelected.GetHashCode();
            }
        }

        /// <summary>
        /// Gets a value indicating whether ignore selected.
        /// </summary>
        public bool IgnoreSelected
        {
            get
            {
                return this.uploadPreferenceOption == UploadPreference.IgnoreSelected.GetHashCode();
            }
        }

        /// <summary>
        /// Gets a value indicating whether always ask option.
        /// </summary>
        public bool AlwaysAskOption
        {
            get
            {
                // Conflict option 0 is Always Ask. Option 1 is Override Server and option 2 is
                // Override Local. Any other number leaves all three false.
                return this.conflictOption == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether override server option.
        /// </summary>
        public bool OverrideServerOption
        {
            get
            {
                return this.conflictOption == 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether override local option.
        /// </summary>
        public bool OverrideLocalOption
        {
            get
            {
                return this.conflictOption == 2;
            }
        }

        /// <summary>
        /// Gets a value indicating whether has no upload limit. i.e. upload limit is null.
        /// </summary>
        public bool NoUploadLimit
        {
            get
            {
                // True when no upload limit is set. ResetBandwidth stores a negative limit as
                // null, so this is also true for a negative stored limit.
                return this.uploadLimit == null;
            }
        }

        /// <summary>
        ///     Gets or sets UploadLimit setting.
        /// </summary>
        public long? UploadLimit
        {
            get
            {
                return this.uploadLimit;
            }

            // NoUploadLimit is derived from this value and is re-raised with it.
            set
            {
                this.uploadLimit = value;
                this.OnPropertyChanged("UploadLimit");
                this.OnPropertyChanged("NoUploadLimit");
            }
        }

        /// <summary>
        /// Gets a value indicating whether has no download limit. i.e. download limit is null.
        /// </summary>
        public bool NoDownloadLimit
        {
            get
            {
                return this.downloadLimit == null;
            }
        }

        /// <summary>
        ///     Gets or sets the DownloadLimit.
        /// </summary>
        public long? DownloadLimit
        {
            get
            {
                return this.downloadLimit;
            }

            // NoDownloadLimit is derived from this value and is re-raised with it.
            set
            {
                this.downloadLimit = value;
                this.OnPropertyChanged("DownloadLimit");
                this.OnPropertyChanged("NoDownloadLimit");
            }
        }

        /// <summary>
        ///     Gets or sets the container heading.
        /// </summary>
        /// <value>The container heading.</value>
        public string ContainersCountHeading
        {
            get
            {
                // Singular only for exactly 1. Example: a count of 1 gives "1 <containerName>
                // syncing", and 0 or 3 use the plural name. The fields are read directly, so the
                // lower-casing done by the ContainerName getter does not apply here.
                return string.Format("{0} {1} syncing", this.containerCount, this.containerCount != 1 ? this.containerNamePlural : this.containerName);
            }

            // Takes the count as text. Null, empty or unparsable text gives a count of 0, because
            // TryParse leaves 0 in conCount on failure.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.containerCount = 0;
                }
                else
                {
                    var conCount = 0;
                    int.TryParse(value, out conCount);
                    this.containerCount = conCount;
                }

                this.OnPropertyChanged("ContainersCountHeading");
            }
        }

        /// <summary>
        /// Gets or sets the container name.
        /// </summary>
        /// <value>The container name.</value>
        public string ContainerName
        {
            get
            {
                // The name is returned in lower case. Null and empty are returned as they are.
                return !string.IsNullOrEmpty(this.containerName) ? this.containerName.ToLower() : this.containerName;
            }

            set
            {
                this.containerName = value;
                this.OnPropertyChanged("ContainerName");
            }
        }

        /// <summary>
        /// Gets or sets the container name plural.
        /// </summary>
        /// <value>The container name plural.</value>
        public string ContainerNamePlural
        {
            get
            {
                return this.containerNamePlural;
            }

            set
            {
                this.containerNamePlural = value;
                this.OnPropertyChanged("ContainerNamePlural");
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                // The change notification is raised only when the index actually changes.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.OnPropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        ///     Gets or sets the exclude list.
        /// </summary>
        public string ExcludeList
        {
            get
            {
                return this.excludeList;
            }

            set
            {
                // All dots are removed before storing and saving. Example: ".tmp,.log" is stored
                // as "tmp,log". The inequality check uses the incoming text before the dots are
                // removed, so entering the same text with dots again still counts as a change and
                // is saved again.
                if (this.excludeList != value)
                {
                    this.excludeList = value.Replace(".", string.Empty);
                    this.OnPropertyChanged("ExcludeList");
                    // Skipped while Reset loads stored values, so loading does not write the list
                    // back.
                    if (!this.noSave)
                    {
                        new UserSettingHelper().ChangeExcludeList(this.excludeList);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value for A property to store OtherSettings.
        /// </summary>
        public string OtherSettings
        {
            get
            {
                return this.otherSettings;
            }

            set
            {
                this.otherSettings = value;
                this.OnPropertyChanged("OtherSettings");
            }
        }

        /// <summary>
        ///     Gets or sets proxy type.
        /// </summary>
        public int ProxyType
        {
            get
            {
                return this.proxyType;
            }

            set
            {
                this.proxyType = value;
                this.OnPropertyChanged("ProxyType");
            }
        }

        /// <summary>
        ///     Gets or sets proxy server name.
        /// </summary>
        public string ProxyServer
        {
            get
            {
                return this.proxyServer;
            }

            set
            {
                this.proxyServer = value;
                this.OnPropertyChanged("ProxyServer");
            }
        }

        /// <summary>
        ///     Gets or sets the proxy port.
        /// </summary>
        public string ProxyPort
        {
            get
            {
                return this.proxyPort;
            }

            set
            {
                this.proxyPort = value;
                this.OnPropertyChanged("ProxyPort");
            }
        }

        /// <summary>
        ///     Gets or sets manual settings username.
        /// </summary>
        public string ProxyUsername
        {
            get
            {
                return this.proxyUsername;
            }

            set
            {
                this.proxyUsername = value;
                this.OnPropertyChanged("ProxyUsername");
            }
        }

        /// <summary>
        ///     Gets or sets manual proxy password.
        /// </summary>
        public string ProxyPassword
        {
            get
            {
                return this.proxyPassword;
            }

            set
            {
                this.proxyPassword = value;
                this.OnPropertyChanged("ProxyPassword");
            }
        }

        /// <summary>
        ///     Gets or sets proxy usernames domain.
        /// </summary>
        public string ProxyDomain
        {
            get
            {
                return this.proxyDomain;
            }

            set
            {
                this.proxyDomain = value;
                this.OnPropertyChanged("ProxyDomain");
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates if system settings are to be used (false = use system default).
        /// </summary>
        public bool? ProxyUseDefault
        {
            get
            {
                return this.proxyUseDefault;
            }

            // ManualSettings depends on this value and is re-raised with it.
            set
            {
                this.proxyUseDefault = value;
                this.OnPropertyChanged("ProxyUseDefault");
                this.OnPropertyChanged("ManualSettings");
            }
        }

        /// <summary>
        ///     Gets a value indicating whether [manual settings].
        /// </summary>
        public bool ManualSettings
        {
            get
            {
                // Null counts as false. Because ResetProxy stores the inverse of UseDefault, true
                // here means the stored setting does not use the default proxy.
                return this.proxyUseDefault != null && (bool)this.proxyUseDefault;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the manual settings for proxy setting should by-pass for local.
        /// </summary>
        public bool ProxyBypassLocal
        {
            get
            {
                return this.proxyBypassLocal;
            }

            set
            {
                this.proxyBypassLocal = value;
                this.OnPropertyChanged("ProxyBypassLocal");
            }
        }

        /// <summary>
        /// Gets the application version text.
        /// </summary>
        /// <value>The application version text.</value>
        public string ApplicationVersionText
        {
            // Read from the file version of the executing assembly each time the property is read,
            // prefixed with "Version: ".
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                return string.Format("Version: {0}", fileVersionInfo.FileVersion);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [is logged in].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is logged in]; otherwise, <c>false</c>.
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
        /// Gets or sets the authentication failure reason.
        /// </summary>
        /// <value>
        /// The authentication failure reason.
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
        ///     Gets or sets a value indicating whether [show pin].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show pin]; otherwise, <c>false</c>.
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
        /// Gets or sets a value indicating whether this instance is pin verified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is pin verified; otherwise, <c>false</c>.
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
        /// Gets or sets a value indicating whether this instance is logged in and verified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is logged in and verified; otherwise, <c>false</c>.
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
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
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
        /// Gets or sets the machine name.
        /// </summary>
        /// <value>The machine name.</value>
        public string MachineName
        {
            get
            {
                return this.machineName;
            }

            set
            {
                this.machineName = value;
                this.OnPropertyChanged("MachineName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is SSO.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is SSO; otherwise, <c>false</c>.
        /// </value>
        public bool IsSSO
        {
            get
            {
                return this.isSSO;
            }

            // SignInText and SSOText are derived from this flag and are re-raised with it.
            set
            {
                this.isSSO = value;
                this.OnPropertyChanged("IsSSO");
                this.OnPropertyChanged("SignInText");
                this.OnPropertyChanged("SSOText");
            }
        }

        /// <summary>
        /// Gets the sign in text used for the login button text.
        /// </summary>
        /// <value>
        /// The sign in text.
        /// </value>
        public string SignInText
        {
            get
            {
                return this.IsSSO ? "SINGLE SIGN ON" : "SIGN IN";
            }
        }

        /// <summary>
        /// Gets the sso sign in text.
        /// </summary>
        /// <value>
        /// The sso sign in text.
        /// </value>
        public string SSOSignInText
        {
            get
            {
                return "Please enter your email address";
            }
        }

        /// <summary>
        /// Gets the sso text.
        /// </summary>
        /// <value>
        /// The sso text.
        /// </value>
        public string SSOText
        {
            get
            {
                return this.IsSSO ? "Sign in with SKYSITE credentials" : "Sign in with SSO";
            }
        }

        /// <summary>
        ///     Gets or sets the login email.
        /// </summary>
        /// <value>
        /// The login email.
        /// </value>
        public string LoginEmail
        {
            get
            {
                return this.loginEmail;
            }

            // Also raises IsSSO, although isSSO itself is not changed here.
            set
            {
                this.loginEmail = value;
                this.OnPropertyChanged("LoginEmail");
                this.OnPropertyChanged("IsSSO");
            }
        }

        /// <summary>
        ///     Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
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
        ///     Gets or sets the Pin.
        /// </summary>
        /// <value>
        ///     The Pin.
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
                this.OnPropertyChanged("PIN");
            }
        }

        /// <summary>
        ///     Gets or sets max length of pin box.
        /// </summary>
        /// <value>
        ///     The length of the max.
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
        ///     Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage
        {
            get
            {
                return this.errormessage;
            }

            // IsError is derived from this message and is re-raised with it.
            set
            {
                this.errormessage = value;
                this.OnPropertyChanged("ErrorMessage");
                this.OnPropertyChanged("IsError");

            }
        }

        /// <summary>
        ///     Gets or sets User Selected List.
        /// </summary>
        /// <value>
        /// The user selected list.
        /// </value>
        public string UserSelectedList
        {
            get
            {
                return this.userSelectedList;
            }

            set
            {
                this.userSelectedList = value;
                this.OnPropertyChanged("UserSelectedList");
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        public bool IsError
        {
            get
            {
                // A null or empty message means no error.
                bool returnVal = !string.IsNullOrEmpty(this.ErrorMessage);
                return returnVal;
            }
        }

        /// <summary>
        ///     Gets or sets the "down load setting setting" download only command.
        /// </summary>
        /// <value>
        ///     The "down load setting setting" download only command.
        /// </value>
        public ICommand DownloadSettingsDownloadOnlyCommand
        {
            get
            {
                return this.downloadSettingsDownloadOnlyCommand;
            }

            set
            {
                this.downloadSettingsDownloadOnlyCommand = value;
                this.OnPropertyChanged("DownloadSettingsDownloadOnlyCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "down load setting setting" upload only command.
        /// </summary>
        /// <value>
        ///     The "down load setting setting" upload only command.
        /// </value>
        public ICommand DownloadSettingsUploadOnlyCommand
        {
            get
            {
                return this.downloadSettingsUploadOnlyCommand;
            }

            set
            {
                this.downloadSettingsUploadOnlyCommand = value;
                this.OnPropertyChanged("DownloadSettingsUploadOnlyCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "down load setting setting" download and upload command.
        /// </summary>
        /// <value>
        ///     The "down load setting setting" download and upload command.
        /// </value>
        public ICommand DownloadSettingsDownloadAndUploadCommand
        {
            get
            {
                return this.downloadSettingsDownloadAndUploadCommand;
            }

            set
            {
                this.downloadSettingsDownloadAndUploadCommand = value;
                this.OnPropertyChanged("DownloadSettingsDownloadAndUploadCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "upload preference setting" allow all command.
        /// </summary>
        /// <value>
        ///     The "upload preference setting" allow all command.
        /// </value>
        public ICommand UploadPreferenceAllowAllCommand
        {
            get
            {
                return this.uploadPreferenceAllowAllCommand;
            }

            set
            {
                this.uploadPreferenceAllowAllCommand = value;
                this.OnPropertyChanged("UploadPreferenceAllowAllCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "upload preference setting" allow selected command.
        /// </summary>
        /// <value>
        ///     The "upload preference setting" allow selected command.
        /// </value>
        public ICommand UploadPreferenceAllowSelectedCommand
        {
            get
            {
                return this.uploadPreferenceAllowSelectedCommand;
            }

            set
            {
                this.uploadPreferenceAllowSelectedCommand = value;
                this.OnPropertyChanged("UploadPreferenceAllowSelectedCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "upload preference setting" ignore selected command.
        /// </summary>
        /// <value>
        ///     The "upload preference setting" ignore selected command.
        /// </value>
        public ICommand UploadPreferenceIgnoreSelectedCommand
        {
            get
            {
                return this.uploadPreferenceIgnoreSelectedCommand;
            }

            set
            {
                this.uploadPreferenceIgnoreSelectedCommand = value;
                this.OnPropertyChanged("UploadPreferenceIgnoreSelectedCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" conflicts 2 command.
        /// </summary>
        /// <value>
        ///     The "notification setting" conflicts 2 command.
        /// </value>
        public ICommand NotificationSettingsConflicts2Command
        {
            get
            {
                return this.notificationSettingsConflicts2Command;
            }

            set
            {
                this.notificationSettingsConflicts2Command = value;
                this.OnPropertyChanged("NotificationSettingsConflicts2Command");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" conflicts 1 command.
        /// </summary>
        /// <value>
        ///     The "notification setting" conflicts 1 command.
        /// </value>
        public ICommand NotificationSettingsConflicts1Command
        {
            get
            {
                return this.notificationSettingsConflicts1Command;
            }

            set
            {
                this.notificationSettingsConflicts1Command = value;
                this.OnPropertyChanged("NotificationSettingsConflicts1Command");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" conflicts 0 command.
        /// </summary>
        /// <value>
        ///     The "notification setting" conflicts 0 command.
        /// </value>
        public ICommand NotificationSettingsConflicts0Command
        {
            get
            {
                return this.notificationSettingsConflicts0Command;
            }

            set
            {
                this.notificationSettingsConflicts0Command = value;
                this.OnPropertyChanged("NotificationSettingsConflicts0Command");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" conflicts command.
        /// </summary>
        /// <value>
        ///     The "notification setting" conflicts command.
        /// </value>
        public ICommand NotificationSettingsConflictsCommand
        {
            get
            {
                return this.notificationSettingsConflictsCommand;
            }

            set
            {
                this.notificationSettingsConflictsCommand = value;
                this.OnPropertyChanged("NotificationSettingsConflictsCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" changed command.
        /// </summary>
        /// <value>
        ///     The "notification setting" changed command.
        /// </value>
        public ICommand NotificationSettingsChangedCommand
        {
            get
            {
                return this.notificationSettingsChangedCommand;
            }

            set
            {
                this.notificationSettingsChangedCommand = value;
                this.OnPropertyChanged("NotificationSettingsChangedCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the "notification setting" all command.
        /// </summary>
        /// <value>
        ///     The "notification setting" all command.
        /// </value>
        public ICommand NotificationSettingsAllCommand
        {
            get
            {
                return this.notificationSettingsAllCommand;
            }

            set
            {
                this.notificationSettingsAllCommand = value;
                this.OnPropertyChanged("NotificationSettingsAllCommand");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether settings changed.
        /// </summary>
        public bool SettingsChanged
        {
            get
            {
                return this.settingsChanged;
            }

            set
            {
                this.settingsChanged = value;
                this.OnPropertyChanged("SettingsChanged");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether proxy settings changed.
        /// </summary>
        public bool ProxySettingsChanged
        {
            get
            {
                return this.proxySettingsChanged;
            }

            set
            {
                this.proxySettingsChanged = value;
                this.OnPropertyChanged("ProxySettingsChanged");
            }
        }

        /// <summary>
        ///     Gets or sets the "download bandwidth settings" command.
        /// </summary>
        /// <value>
        ///     The "download bandwidth settings" command.
        /// </value>
        public ICommand DownloadBandwidthSettings
        {
            get
            {
                return this.downloadBandwidthSettings;
            }

            set
            {
                this.downloadBandwidthSettings = value;
                this.OnPropertyChanged("DownloadBandwidthSettings");
            }
        }

        /// <summary>
        ///     Gets or sets the "upload bandwidth settings" command.
        /// </summary>
        /// <value>
        ///     The "upload bandwidth settings" command.
        /// </value>
        public ICommand UploadBandwidthSettings
        {
            get
            {
                return this.uploadBandwidthSettings;
            }

            set
            {
                this.uploadBandwidthSettings = value;
                this.OnPropertyChanged("UploadBandwidthSettings");
            }
        }

        /// <summary>
        ///     Gets or sets the apply "notification setting" command.
        /// </summary>
        /// <value>
        ///     The apply "notification setting" command.
        /// </value>
        public ICommand ApplyNotificationCommand
        {
            get
            {
                return this.applyNotificationCommand;
            }

            set
            {
                this.applyNotificationCommand = value;
                this.OnPropertyChanged("ApplyNotificationCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the cancel "notification setting" command.
        /// </summary>
        /// <value>
        ///     The cancel "notification setting" command.
        /// </value>
        public ICommand CancelNotificationCommand
        {
            get
            {
                return this.cancelNotificationCommand;
            }

            set
            {
                this.cancelNotificationCommand = value;
                this.OnPropertyChanged("CancelNotificationCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the apply "apply bandwidth" command.
        /// </summary>
        /// <value>
        ///     The apply "apply bandwidth" command.
        /// </value>
        public ICommand ApplyBandwidthCommand
        {
            get
            {
                return this.applyBandwidthCommand;
            }

            set
            {
                this.applyBandwidthCommand = value;
                this.OnPropertyChanged("ApplyBandwidthCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the cancel bandwidth command.
        /// </summary>
        /// <value>
        ///     The cancel bandwidth command.
        /// </value>
        public ICommand CancelBandwidthCommand
        {
            get
            {
                return this.cancelBandwidthCommand;
            }

            set
            {
                this.cancelBandwidthCommand = value;
                this.OnPropertyChanged("CancelBandwidthCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the apply proxy command.
        /// </summary>
        public ICommand ApplyProxyCommand
        {
            get
            {
                return this.applyProxyCommand;
            }

            set
            {
                this.applyProxyCommand = value;
                this.OnPropertyChanged("ApplyProxyCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the cancel proxy command.
        /// </summary>
        public ICommand CancelProxyCommand
        {
            get
            {
                return this.cancelProxyCommand;
            }

            set
            {
                this.cancelProxyCommand = value;
                this.OnPropertyChanged("CancelProxyCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the change path command.
        /// </summary>
        /// <value>
        ///     The change path command.
        /// </value>
        public ICommand ChangePathCommand
        {
            get
            {
                return this.changePathCommand;
            }

            set
            {
                this.changePathCommand = value;
                this.OnPropertyChanged("ChangePathCommand");
            }
        }

        /// <summary>
        /// Gets or sets the move path command.
        /// </summary>
        /// <value>
        /// The move path command.
        /// </value>
        public ICommand MovePathCommand
        {
            get
            {
                return this.movePathCommand;
            }

            set
            {
                this.movePathCommand = value;
                this.OnPropertyChanged("MovePathCommand");
            }
        }

        /// <summary>
        /// Gets or sets the local path command.
        /// </summary>
        /// <value>
        /// The local path command.
        /// </value>
        public ICommand LocalPathCommand
        {
            get
            {
                return this.localPathCommand;
            }

            set
            {
                this.localPathCommand = value;
                this.OnPropertyChanged("LocalPathCommand");
            }
        }

        /// <summary>
        /// Gets or sets the sync window command.
        /// </summary>
        /// <value>
        /// The sync window command.
        /// </value>
        public ICommand SyncWindowCommand
        {
            get
            {
                return this.syncWindowCommand;
            }

            set
            {
                this.syncWindowCommand = value;
                this.OnPropertyChanged("SyncWindowCommand");
            }
        }

        /// <summary>
        /// Gets or sets the sso toggle command.
        /// </summary>
        /// <value>
        /// The sso toggle command.
        /// </value>
        public ICommand SSOToggleCommand
        {
            get
            {
                return this.sSOToggleCommand;
            }

            set
            {
                this.sSOToggleCommand = value;
                this.OnPropertyChanged("SSOToggleCommand");
            }
        }

        /// <summary>
        /// Gets or sets the login with SSO.
        /// </summary>
        /// <value>
        /// The login with SSO.
        /// </value>
        public ICommand LoginWithSSOCommand
        {
            get
            {
                return this.loginWithSSOCommand;
            }

            set
            {
                this.loginWithSSOCommand = value;
                this.OnPropertyChanged("LoginWithSSOCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the login password command.
        /// </summary>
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
        /// Gets or sets the verify code command.
        /// </summary>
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
        ///     Gets or sets the add container command.
        /// </summary>
        public ICommand AddContainerCommand
        {
            get
            {
                return this.addContainerCommand;
            }

            set
            {
                this.addContainerCommand = value;
                this.OnPropertyChanged("AddContainerCommand");
            }
        }

    }
}

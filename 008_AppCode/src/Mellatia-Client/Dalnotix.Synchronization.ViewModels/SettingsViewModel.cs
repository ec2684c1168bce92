/*
 * A WPF view model that copies the active user's stored settings, login and PIN state, and proxy
 * configuration into bindable properties, and exposes command objects for the settings view.
 * Outside design mode, the constructor creates the commands, reads the container naming, calls
 * Reset and subscribes to user and container status events. Reset is the central refresh: it
 * derives the login and PIN flags from the active user setting and from
 * SyncFrameworkInitializer.Framework, reloads the proxy fields, and reloads path, exclude list,
 * startup, bandwidth and notification values only for a fully authenticated user. While Reset
 * loads those values, the noSave flag is raised so that the SystemStart and ExcludeList setters do
 * not write back what was just read. Every settable property raises OnPropertyChanged, and several
 * also raise it for the computed properties that depend on them.
 */
using System;
using System.Windows.Input;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using Alphaleonis.Win32.Filesystem;
using Dalnotix.Synchronization.Framework;

namespace Dalnotix.Synchronization.ViewModels
{
    /// <summary>
    /// Holds UI state only; every read and write of stored settings goes through UserSettingHelper,
    /// UserHelper and SyncContainerHelper instances created on demand rather than kept in fields.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing value for PINBoxMaxLength. It starts at 4 and changes only through that
        /// property's setter.
        /// </summary>
        int pinBoxMaxLength = 4;
        /// <summary>
        /// True only between the start and the end of Reset's settings-loading block. The
        /// SystemStart and ExcludeList setters check it and skip persisting while it is set, so
        /// that loading values does not trigger a save.
        /// </summary>
        private bool noSave = false;
        /// <summary>
        /// Cached answer from ContainerHelper.IsAnyContainerSyncing. It is refreshed at
        /// construction and on every ContainerStatusChanged event, not on each read.
        /// </summary>
        private bool isAnyContainerSyncing;

        public SettingsViewModel()
        {
            // In the designer nothing below runs, so all properties keep their field defaults and
            // every command stays null.
            if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                MachineName = System.Environment.MachineName;
                // Seeds the syncing flag once; the ContainerStatusChanged handler below keeps it
                // current after that.
                this.IsAnyContainerSyncing = new ContainerHelper().IsAnyContainerSyncing();

                // Each command object is created once here. The command setters raise change
                // notification, so assigning a new command later still updates bindings.
                UploadBandwidthSettings = new Dalnotix.Synchronization.Command.UploadBandwidthSettingsCommand();
                DownloadBandwidthSettings = new Dalnotix.Synchronization.Command.DownloadBandwidthSettingsCommand();
                MovePathCommand = new Dalnotix.Synchronization.Command.MoveLocalPathCommand();
                LocalPathCommand = new Dalnotix.Synchronization.Command.OpenLocalPathCommand();
                ApplyProxyCommand = new Dalnotix.Synchronization.Command.ApplyProxySettingsCommand();
                CancelProxyCommand = new Dalnotix.Synchronization.Command.CancelProxySettingsCommand();
                SyncWindowCommand = new Synchronization.Command.WindowShowCommand(true);
                ApplyBandwidthCommand = new Dalnotix.Synchronization.Command.ApplyBandwidthSettingsCommand();
                CancelBandwidthCommand = new Dalnotix.Synchronization.Command.CancelBandwidthSettingsCommand();
                ApplyNotificationCommand = new Dalnotix.Synchronization.Command.ApplyNotificationSettingsCommand();
                CancelNotificationCommand = new Dalnotix.Synchronization.Command.CancelNotificationSettingsCommand();
                NotificationSettingsChangedCommand = new Dalnotix.Synchronization.Command.NotificationSettingsChangedCommand();
                NotificationSettingsAllCommand = new Dalnotix.Synchronization.Command.NotificationSettingsAllCommand();
                NotificationSettingsConflictsCommand = new Dalnotix.Synchronization.Command.NotificationSettingsConflictsCommand();
                NotificationSettingsConflicts0Command = new Dalnotix.Synchronization.Command.NotificationSettingsConflictOption0Command();
                NotificationSettingsConflicts1Command = new Dalnotix.Synchronization.Command.NotificationSettingsConflictOption1Command();
                NotificationSettingsConflicts2Command = new Dalnotix.Synchronization.Command.NotificationSettingsConflictOption2Command();
                DownloadSettingsDownloadOnlyCommand = new Dalnotix.Synchronization.Command.DownloadSettingsDownloadOnlyCommand();
                DownloadSettingsUploadOnlyCommand = new Dalnotix.Synchronization.Command.DownloadSettingsUploadOnlyCommand();
                DownloadSettingsDownloadAndUploadCommand = new Dalnotix.Synchronization.Command.DownloadSettingsDownloadAndUploadCommand();
                MarkupSettingsCommand = new Dalnotix.Synchronization.Command.MarkupSettingsCommand();
                FilePublishOptionCommand = new Dalnotix.Synchronization.Command.FilePublishOptionCommand();
                SSOToggleCommand = new Dalnotix.Synchronization.Command.ToggleSsoStatusCommand();
                // Assigns the backing field directly instead of LoginWithSSOCommand, so no
                // PropertyChanged is raised for that property at this point.
                loginWithSSOCommand = new Dalnotix.Synchronization.Command.LogUserWithSsoCommand();
                LoginCommand = new Dalnotix.Synchronization.Command.LoginUserCommand();
                LogoutCommand = new Dalnotix.Synchronization.Command.LogoutUserCommand();
                VerifyPINCommand = new Dalnotix.Synchronization.Command.VerifyPINCommand();
                AddContainerCommand = new Dalnotix.Synchronization.Command.InvokeAddContainerCommand();
                // The container names are read before Reset, so they are set even when Reset skips
                // its authenticated block. Reset reads them again when that block runs.
                this.ContainerName = new Dalnotix.Synchronization.Framework.Helpers.SyncContainerHelper().ContainerName;
                this.ContainerNamePlural = new Dalnotix.Synchronization.Framework.Helpers.SyncContainerHelper().ContainerNamePlural;
                Reset();
                // Built after Reset from the plural name as it stands then, for example plural
                // "Projects" gives "ADD PROJECTS". It is not rebuilt when ContainerNamePlural
                // changes later.
                this.AddContainerHeading = "ADD " + ContainerNamePlural.ToUpper();
                // Writes the field rather than IsSSO, so SignInText and SSOText are not
                // re-notified. They already read as the non-SSO texts.
                this.isSSO = false;
                EventManager.UserStatusChanged += new EventHandler<UserStatusChangedEventArgs>(onUserStatusChanged);
                // Each container status change re-queries the helper rather than reading anything
                // from the event arguments.
                EventManager.ContainerStatusChanged += (o, e) =>
                {
                    this.IsAnyContainerSyncing = new ContainerHelper().IsAnyContainerSyncing();
                };
            }
        }

        /// <summary>
        /// Handles UserStatusChanged. Arguments of any other type are ignored. The handler does not
        /// use the new status itself; it only decides how many times Reset is called.
        /// </summary>
        private void onUserStatusChanged(object sender, EventArgs e)
        {
            UserStatusChangedEventArgs args = e as UserStatusChangedEventArgs;
            if (args == null) return;
            bool reset = args.Status == LoginState.LoggedIn || args.Status == LoginState.PinVerified;
            if (reset)
                Reset();
            Reset();
        }

        /// <summary>
        /// Recomputes all login-dependent state from the active user setting and the framework's
        /// LoginStatus. It then reloads the proxy fields, and the other stored settings only when
        /// the user is logged in and PIN-verified. It is called from the constructor and from the
        /// user status handler.
        /// </summary>
        private void Reset()
        {
            UserSettingHelper helper = new UserSettingHelper();
            UserSettingsProxy userSetting = helper.GetActiveUserSetting();
            // Logged in means exactly that an active user setting exists.
            IsLoggedIn = userSetting == null ? false : true;
            // A logout in progress overrides the stored setting, forcing IsLoggedIn to false and
            // clearing any failure text.
            if (SyncFrameworkInitializer.Framework.IsLoggingOut)
            {
                IsLoggedIn = false;
                AuthenticationFailureReason = string.Empty;
            }
            else
            {
                // The framework's failure reason is shown only while LoginStatus is LoginFailed.
                // Every other status clears it.
                if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.LoginFailed)
                {
                    AuthenticationFailureReason = SyncFrameworkInitializer.Framework.AuthenticationFailureReason;
                }
                else
                {
                    AuthenticationFailureReason = string.Empty;
                }
            }
            UserName = IsLoggedIn ? new UserHelper().GetUserNameById((int)userSetting.UserId) : null;
            LoginEmail = IsLoggedIn ? new UserHelper().GetUserLoginById((int)userSetting.UserId) : null;
            // PIN verification comes only from the framework status, never from the stored user
            // setting.
            IsPINVerified = SyncFrameworkInitializer.Framework.LoginStatus == LoginState.PinVerified;
            IsLoggedINAndPINVerified = IsLoggedIn && IsPINVerified;
            // Index 0 only for a logged-in, PIN-verified user; 1 otherwise. It is computed before
            // the LoggedIn override below, so that override does not change it.
            SelectedIndex = IsLoggedIn && IsPINVerified ? 0 : 1;
            if (SyncFrameworkInitializer.Framework.LoginStatus == LoginState.LoggedIn)
            {
                IsLoggedINAndPINVerified = true;
                this.isPINVerified = true;
                this.ShowPIN = false;
            }
            else
            {
                // The PIN prompt shows only for a logged-in user whose PIN is not yet verified.
                if (IsLoggedIn && !IsPINVerified)
                    ShowPIN = true;
                else
                    ShowPIN = false;
            }
            // Proxy fields are reloaded for every login state, including logged out.
            ResetProxy();
            if ((IsLoggedIn && IsPINVerified))
            {
                // Raised before any setter below runs, and lowered only after ResetNotification,
                // so that loading SystemStart and ExcludeList does not persist them back.
                noSave = true;
                // An empty or missing stored path falls back to Management.DefaultLocalPath, and
                // LocalPathAvailable records whether a stored path existed.
                LocalPathAvailable = !string.IsNullOrEmpty(userSetting.LocalPath);
                LocalPath = this.LocalPathAvailable ? userSetting.LocalPath : Synchronization.Common.Management.DefaultLocalPath;
                ExcludeList = userSetting.ExcludeList;
                OtherSettings = userSetting.OtherSettings;
                SystemStart = helper.GetStartup();
                ContainerName = new Dalnotix.Synchronization.Framework.Helpers.SyncContainerHelper().ContainerName;
                ContainerNamePlural = new Dalnotix.Synchronization.Framework.Helpers.SyncContainerHelper().ContainerNamePlural;
                // The count is turned into a string here and parsed back into an int by the
                // ContainersCountHeading setter.
                ContainersCountHeading = new Dalnotix.Synchronization.Framework.Helpers.SyncContainerHelper().GetContainerCount().ToString();
                ResetBandwidth();
                ResetNotification();
                noSave = false;
            }
            else
            {
                // IsBusy is cleared only on this branch; the authenticated branch leaves it as it
                // was.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the notification, conflict, download-direction, markup and publish options from
        /// the active user setting. It dereferences that setting without a null check, so callers
        /// need an active user. Reset calls it only for an authenticated user.
        /// </summary>
        internal void ResetNotification()
        {
            UserSettingHelper helper = new UserSettingHelper();
            UserSettingsProxy userSetting = helper.GetActiveUserSetting();
            // Example: a stored Notification of 2 gives ShowNotification true and
            // ShowConflictsOnly true. A value of 4 or more turns both off, and 0, 1 or 3 shows
            // notifications without the conflicts-only mode.
            ShowNotification = userSetting.Notification < 4;
            ShowConflictsOnly = userSetting.Notification == 2;
            ConflictOption = userSetting.Conflict;
            DownloadSettingOption = userSetting.DownloadSetting;
            MarkupSetting = userSetting.MarkupSetting;
            // The helper's numeric option maps to a bool: 100 is on and any other value is off.
            // The FilePublishOption setter maps back to 100 or 99.
            FilePublishOption = helper.GetFilePublishOption() == 100;
        }

        /// <summary>
        /// A negative stored limit means unlimited and becomes null, which makes NoUploadLimit or
        /// NoDownloadLimit true. Example: -1 gives null, while 0 stays a limit of 0. This also
        /// requires an active user setting.
        /// </summary>
        internal void ResetBandwidth()
        {
            UserSettingsProxy userSetting = new UserSettingHelper().GetActiveUserSetting();
            UploadLimit = userSetting.UploadLimit >= 0 ? userSetting.UploadLimit : (long?)null;
            DownloadLimit = userSetting.DownloadLimit >= 0 ? userSetting.DownloadLimit : (long?)null;
        }

        /// <summary>
        /// Loads the stored proxy settings. ProxyUseDefault holds the negation of the stored
        /// UseDefault flag, so true means manual settings (see ManualSettings), and null means
        /// nothing is stored.
        /// </summary>
        internal void ResetProxy()
        {
            ProxySettingsProxy proxySettings = new UserSettingHelper().GetProxySetting();
            this.ProxyUseDefault = proxySettings == null ? (bool?)null : !proxySettings.UseDefault;
            if (proxySettings != null && ProxyUseDefault != null)
            {
                if (ProxyUseDefault.Value)
                {
                    this.ProxyType = proxySettings.ProxyType.ToLower().Equals("http://") ? 0 : 1;
                    this.ProxyServer = proxySettings.ProxyServer;
                    this.ProxyPort = proxySettings.ProxyPort;
                    this.ProxyBypassLocal = proxySettings.ProxyBypassLocal;
                    this.ProxyUsername = proxySettings.ProxyUsername;
                    this.ProxyPassword = proxySettings.ProxyPassword;
                    this.ProxyDomain = proxySettings.ProxyDomain;
                    // The return skips the clearing below, which therefore runs only when no
                    // settings are stored or the stored UseDefault flag is true.
                    return;
                }
            }
            // Both the no-settings case and the use-default case leave the manual fields at these
            // blank defaults.
            this.ProxyType = 0;
            this.ProxyServer = null;
            this.ProxyPort = null;
            this.ProxyBypassLocal = false;
            this.ProxyUsername = null;
            this.ProxyPassword = null;
            this.ProxyDomain = null;
        }


        #region Properties
        /// <summary>
        /// Raises notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsAnyContainerSyncing
        {
            get { return isAnyContainerSyncing; }
            set
            {
                isAnyContainerSyncing = value;
                OnPropertyChanged("IsAnyContainerSyncing");
            }
        }
        private string localpath;
        public string LocalPath
        {
            get
            {
                return localpath;
            }
            set
            {
                localpath = value;
                OnPropertyChanged("LocalPath");
            }
        }

        /// <summary>
        /// False when the user has no stored path, in which case LocalPath shows the default path
        /// instead.
        /// </summary>
        private bool localPathAvailable;
        public bool LocalPathAvailable
        {
            get
            {
                return localPathAvailable;
            }
            set
            {
                localPathAvailable = value;
                OnPropertyChanged("LocalPathAvailable");
            }
        }

        private bool systemStart;
        /// <summary>
        /// Only a real change does anything. Outside a Reset load it registers or unregisters
        /// startup at once through SetStartup, under StringTable.ApplicationNameShort.
        /// </summary>
        public bool SystemStart
        {
            get { return systemStart; }
            set
            {
                if (systemStart != value)
                {
                    systemStart = value;
                    OnPropertyChanged("SystemStart");
                    if (!noSave)
                    {
                        new UserSettingHelper().SetStartup(systemStart, StringTable.ApplicationNameShort);
                    }
                }
            }
        }

        private bool shownotification;
        /// <summary>
        /// True when the stored Notification value is below 4. It is set by ResetNotification.
        /// </summary>
        public bool ShowNotification
        {
            get { return shownotification; }
            set
            {
                shownotification = value;
                OnPropertyChanged("ShowNotification");
            }
        }

        private bool showconflictsonly;
        /// <summary>
        /// True only when the stored Notification value is exactly 2.
        /// </summary>
        public bool ShowConflictsOnly
        {
            get { return showconflictsonly; }
            set
            {
                showconflictsonly = value;
                OnPropertyChanged("ShowConflictsOnly");
            }
        }

        private long conflictOption;
        /// <summary>
        /// Values 0, 1 and 2 select AlwaysAskOption, OverrideServerOption and OverrideLocalOption.
        /// Any other value leaves all three false. Setting it re-notifies all three radio states.
        /// </summary>
        public long ConflictOption
        {
            get { return conflictOption; }
            set
            {
                conflictOption = value;
                OnPropertyChanged("ConflictOption");
                OnPropertyChanged("AlwaysAskOption");
                OnPropertyChanged("OverrideServerOption");
                OnPropertyChanged("OverrideLocalOption");
            }
        }

        private long? downloadSettingOption = null;
        /// <summary>
        /// Nullable stored direction compared against DownloadSetting values. A null value makes
        /// DownloadOnly, UploadOnly and DownloadAndUpload all false.
        /// </summary>
        public long? DownloadSettingOption
        {
            get { return downloadSettingOption; }
            set
            {
                downloadSettingOption = value;
                OnPropertyChanged("DownloadSettingOption");
                OnPropertyChanged("DownloadOnly");
                OnPropertyChanged("UploadOnly");
                OnPropertyChanged("DownloadAndUpload");
            }
        }

        private long? markupSetting = null;
        /// <summary>
        /// Stored markup value passed through unchanged, with no dependent properties.
        /// </summary>
        public long? MarkupSetting
        {
            get { return markupSetting; }
            set
            {
                markupSetting = value;
                OnPropertyChanged("MarkupSetting");
            }
        }
        /// <summary>
        /// enabled state of the 'Download Only' Radio button
        /// </summary>
        public bool DownloadOnly
        {
            // The long? is compared with the enum cast to int, so a null option yields false here
            // rather than throwing.
            get { return downloadSettingOption == (int)DownloadSetting.DownloadOnly; }
        }
        /// <summary>
        /// enabled state of the 'Upload Only' Radio button
        /// </summary>
        public bool UploadOnly
        {
            get { return downloadSettingOption == (int)DownloadSetting.UploadOnly; }
        }
        /// <summary>
        /// enabled state of the 'Sync Files Both Ways' Radio button
        /// </summary>
        public bool DownloadAndUpload
        {
            get { return downloadSettingOption == (int)DownloadSetting.Both; }
        }

        /// <summary>
        /// enabled state of the 'Always Ask' Radio button
        /// </summary>
        public bool AlwaysAskOption
        {
            // Compares the backing field, so it is current as soon as ConflictOption is set. The
            // ConflictOption setter raises the notification.
            get { return conflictOption == 0; }
        }
        /// <summary>
        /// enabled state of the 'override with server version' Radio button
        /// </summary>
        public bool OverrideServerOption
        {
            get { return conflictOption == 1; }
        }
        /// <summary>
        /// enabled state of the 'override with local version' Radio button
        /// </summary>
        public bool OverrideLocalOption
        {
            get { return conflictOption == 2; }
        }

        /// <summary>
        /// After the setter has run it is 100 or 99. Its initial 0 reads as false.
        /// </summary>
        private int filePublishOption;
        public bool FilePublishOption
        {
            get { return filePublishOption == 100; }
            set
            {
                if (value)
                    filePublishOption = 100;
                else
                    filePublishOption = 99;
                OnPropertyChanged("FilePublishOption");
            }
        }
        /// <summary>
        /// enabled state of the 'no upload limit' Radio button
        /// </summary>
        public bool NoUploadLimit
        {
            // True exactly when UploadLimit is null, the unlimited state ResetBandwidth produces
            // from a negative stored limit.
            get { return uploadLimit.HasValue ? false : true; }
        }
        /// <summary>
        /// Null means no limit. A value, including 0, is a limit.
        /// </summary>
        private long? uploadLimit = null;
        /// <summary>
        /// the upload limit selected
        /// </summary>
        public long? UploadLimit
        {
            get { return uploadLimit; }
            set
            {
                uploadLimit = value;
                OnPropertyChanged("UploadLimit");
                OnPropertyChanged("NoUploadLimit");
            }
        }
        /// <summary>
        /// enabled state of the 'no download limit' Radio button
        /// </summary>
        public bool NoDownloadLimit
        {
            // True exactly when DownloadLimit is null.
            get { return downloadLimit.HasValue ? false : true; }
        }
        private long? downloadLimit = null;
        /// <summary>
        /// the download limit selected
        /// </summary>
        public long? DownloadLimit
        {
            get { return downloadLimit; }
            set
            {
                downloadLimit = value;
                OnPropertyChanged("DownloadLimit");
                OnPropertyChanged("NoDownloadLimit");
            }
        }

        /// <summary>
        /// Parsed count behind ContainersCountHeading. The heading's setter takes a numeric string
        /// and its getter returns a sentence.
        /// </summary>
        private int containerCount;
        public string ContainersCountHeading
        {
            get
            {
                // Uses the raw containerName field, not the lower-casing ContainerName property.
                // Example: with names "Project" and "Projects", a count of 1 reads "1 Project
                // syncing" and a count of 0 or 3 reads "0 Projects syncing" or "3 Projects
                // syncing". Changing the names does not re-notify this heading.
                return containerCount + " " + (containerCount == 1 ? containerName : containerNamePlural) + " syncing";
            }
            set
            {
                // Null or empty gives 0. Non-numeric text also ends at 0, because TryParse leaves
                // c at 0 when it fails.
                if (string.IsNullOrEmpty(value))
                    containerCount = 0;
                else
                {
                    int c = 0;
                    int.TryParse(value, out c);
                    containerCount = c;
                }
                OnPropertyChanged("ContainersCountHeading");
            }
        }

        public string containerName;
        /// <summary>
        /// The getter lower-cases a non-empty name and returns null or empty unchanged. The setter
        /// stores the value as given.
        /// </summary>
        public string ContainerName
        {
            get
            {
                return !string.IsNullOrEmpty(containerName) ? containerName.ToLower() : containerName;
            }
            set
            {
                this.containerName = value;
                OnPropertyChanged("ContainerName");
            }
        }

        public string containerNamePlural;
        /// <summary>
        /// Returned exactly as stored, with no case change, unlike ContainerName.
        /// </summary>
        public string ContainerNamePlural
        {
            get
            {
                return containerNamePlural;
            }
            set
            {
                this.containerNamePlural = value;
                OnPropertyChanged("ContainerNamePlural");
            }
        }

        public string addContainerHeading;
        public string AddContainerHeading
        {
            get { return addContainerHeading; }
            set
            {
                addContainerHeading = value;
                OnPropertyChanged("AddContainerHeading");
            }
        }
        private int selectedIndex = 0;
        /// <summary>
        /// Notifies only on an actual change. Reset sets it to 0 for a fully authenticated user and
        /// 1 otherwise.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }
        private string excludeList;
        /// <summary>
        /// The stored value has every "." removed, so ".tmp,.bak" becomes "tmp,bak". The change
        /// check compares the raw incoming value with that stripped value, so ".tmp" over a stored
        /// "tmp" still counts as a change. Outside a Reset load, the stripped list is saved at once
        /// through ChangeExcludeList.
        /// </summary>
        public string ExcludeList
        {
            get { return excludeList; }
            set
            {
                if (excludeList != value)
                {
                    this.excludeList = value.Replace(".", "");
                    OnPropertyChanged("ExcludeList");
                    if (!noSave)
                    {
                        new UserSettingHelper().ChangeExcludeList(this.excludeList);
                    }
                }
            }
        }

        private string otherSettings;
        public string OtherSettings
        {
            get
            {
                return otherSettings;
            }
            set
            {
                otherSettings = value;
                OnPropertyChanged("OtherSettings");
            }
        }

        private int proxyType;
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

        private string proxyServer;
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

        /// <summary>
        /// Kept as a string exactly as stored; it is not parsed or range-checked here.
        /// </summary>
        private string proxyPort;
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

        private string proxyUsername;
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

        private string proxyPassword;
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

        private string proxyDomain;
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

        private bool? proxyUseDefault;
        /// <summary>
        /// Three states: null when no proxy settings are stored, true for manual settings, false
        /// for system defaults. Setting it also re-notifies ManualSettings.
        /// </summary>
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
                OnPropertyChanged("ManualSettings");
            }
        }

        public bool ManualSettings
        {
            get
            {
                // Both null and false give false, so the manual fields count as active only for an
                // explicit true.
                return proxyUseDefault.HasValue && proxyUseDefault.Value;
            }
        }

        private bool proxyBypassLocal;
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

        /// <summary>
        /// Reads the file version of the assembly that contains this view model from disk on every
        /// access. It raises no change notification and yields text such as "Version: " followed by
        /// that file version.
        /// </summary>
        public string ApplicationVersionText
        {
            get
            {
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                return string.Format("Version: {0}", versionInfo.FileVersion);
            }
        }

        private bool isLoggedIn = false;
        /// <summary>
        /// Set only by Reset: true when an active user setting exists and no logout is in progress.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return isLoggedIn; }
            set
            {
                isLoggedIn = value;
                OnPropertyChanged("IsLoggedIn");
            }
        }

        private string authenticationFailureReason;
        /// <summary>
        /// Non-empty only while the framework's LoginStatus is LoginFailed and no logout is in
        /// progress.
        /// </summary>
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

        private bool showPIN = false;
        /// <summary>
        /// Set by Reset for a logged-in user whose PIN is not yet verified, and cleared for
        /// LoggedIn or fully verified states.
        /// </summary>
        public bool ShowPIN
        {
            get { return showPIN; }
            set
            {
                showPIN = value;
                OnPropertyChanged("ShowPIN");
            }
        }

        private bool isPINVerified = false;
        /// <summary>
        /// Reset sets it from the framework status, but the LoggedIn branch writes the field
        /// directly, so that change is not notified.
        /// </summary>
        public bool IsPINVerified
        {
            get { return isPINVerified; }
            set
            {
                isPINVerified = value;
                OnPropertyChanged("IsPINVerified");
            }
        }

        private bool isLoggedINAndPINVerified;
        /// <summary>
        /// Reset sets it to IsLoggedIn &amp;&amp; IsPINVerified, then forces it true when the
        /// framework status is LoggedIn.
        /// </summary>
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

        private string username;
        /// <summary>
        /// Looked up from the active user's id while logged in; null otherwise.
        /// </summary>
        public string UserName
        {
            get { return username; }
            set
            {
                username = value;
                OnPropertyChanged("UserName");
            }
        }

        private string machineName;
        /// <summary>
        /// Set once in the constructor from System.Environment.MachineName.
        /// </summary>
        public string MachineName
        {
            get
            {
                return machineName;
            }
            set
            {
                machineName = value;
                OnPropertyChanged("MachineName");
            }
        }

        private bool isSSO;
        /// <summary>
        /// Also re-notifies SignInText and SSOText, which are computed from it. SSOSignInText is
        /// constant and is not re-notified.
        /// </summary>
        public bool IsSSO
        {
            get { return isSSO; }
            set
            {
                isSSO = value;
                OnPropertyChanged("IsSSO");
                OnPropertyChanged("SignInText");
                OnPropertyChanged("SSOText");
            }
        }

        /// <summary>
        /// Computed from IsSSO on each read; the IsSSO setter raises its notification.
        /// </summary>
        public string SignInText
        {
            get
            {
                return IsSSO ? "SINGLE SIGN ON" : "SIGN IN";
            }
        }
        public string SSOSignInText
        {
            get
            {
                return "Please enter your email address";
            }
        }
        /// <summary>
        /// The text offers the sign-in method not currently selected by IsSSO.
        /// </summary>
        public string SSOText
        {
            get
            {
                return IsSSO ? "Sign in with MELLATIA credentials" : "Sign in with SSO";
            }
        }

        private string loginEmail;
        /// <summary>
        /// Besides its own notification it re-raises IsSSO, though the IsSSO value itself does not
        /// change here. Reset sets it from the active user's login, or null when logged out.
        /// </summary>
        public string LoginEmail
        {
            get { return loginEmail; }
            set
            {
                loginEmail = value;
                OnPropertyChanged("LoginEmail");
                OnPropertyChanged("IsSSO");
            }
        }
        private string password;
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private string pin;
        public string PIN
        {
            get { return pin; }
            set
            {
                pin = value;
                OnPropertyChanged("PIN");
            }
        }

        /// <summary>
        /// Exposes pinBoxMaxLength, which starts at 4.
        /// </summary>
        public int PINBoxMaxLength
        {
            get { return pinBoxMaxLength; }
            set
            {
                pinBoxMaxLength = value;
                OnPropertyChanged("PINBoxMaxLength");
            }
        }
        private string errormessage;
        /// <summary>
        /// Also re-notifies IsError, which is derived from this text.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errormessage;
            }
            set
            {
                errormessage = value;
                OnPropertyChanged("ErrorMessage");
                OnPropertyChanged("IsError");
            }
        }

        /// <summary>
        /// True for any non-null, non-empty message.
        /// </summary>
        public bool IsError
        {
            get
            {
                return !string.IsNullOrEmpty(this.ErrorMessage);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command property below is a plain holder with change notification. The constructor
        /// assigns them, except ChangePathCommand, and LoginWithSSOCommand gets its value through
        /// the backing field.
        /// </summary>
        private ICommand markupSettingsCommand;
        public ICommand MarkupSettingsCommand
        {
            get { return markupSettingsCommand; }
            set
            {
                markupSettingsCommand = value;
                OnPropertyChanged("MarkupSettingsCommand");
            }
        }

        private ICommand filePublishOptionCommand;
        public ICommand FilePublishOptionCommand
        {
            get { return filePublishOptionCommand; }
            set
            {
                filePublishOptionCommand = value;
                OnPropertyChanged("FilePublishOptionCommand");
            }
        }
        private ICommand downloadSettingsDownloadOnlyCommand;
        public ICommand DownloadSettingsDownloadOnlyCommand
        {
            get { return downloadSettingsDownloadOnlyCommand; }
            set
            {
                downloadSettingsDownloadOnlyCommand = value;
                OnPropertyChanged("DownloadSettingsDownloadOnlyCommand");
            }
        }

        private ICommand downloadSettingsUploadOnlyCommand;
        public ICommand DownloadSettingsUploadOnlyCommand
        {
            get { return downloadSettingsUploadOnlyCommand; }
            set
            {
                downloadSettingsUploadOnlyCommand = value;
                OnPropertyChanged("DownloadSettingsUploadOnlyCommand");
            }
        }

        private ICommand downloadSettingsDownloadAndUploadCommand;
        public ICommand DownloadSettingsDownloadAndUploadCommand
        {
            get { return downloadSettingsDownloadAndUploadCommand; }
            set
            {
                downloadSettingsDownloadAndUploadCommand = value;
                OnPropertyChanged("DownloadSettingsDownloadAndUploadCommand");
            }
        }

        private ICommand notificationSettingsConflicts2Command;
        public ICommand NotificationSettingsConflicts2Command
        {
            get { return notificationSettingsConflicts2Command; }
            set
            {
                notificationSettingsConflicts2Command = value;
                OnPropertyChanged("NotificationSettingsConflicts2Command");
            }
        }

        private ICommand notificationSettingsConflicts1Command;
        public ICommand NotificationSettingsConflicts1Command
        {
            get { return notificationSettingsConflicts1Command; }
            set
            {
                notificationSettingsConflicts1Command = value;
                OnPropertyChanged("NotificationSettingsConflicts1Command");
            }
        }

        private ICommand notificationSettingsConflicts0Command;
        public ICommand NotificationSettingsConflicts0Command
        {
            get { return notificationSettingsConflicts0Command; }
            set
            {
                notificationSettingsConflicts0Command = value;
                OnPropertyChanged("NotificationSettingsConflicts0Command");
            }
        }

        private ICommand notificationSettingsConflictsCommand;
        public ICommand NotificationSettingsConflictsCommand
        {
            get { return notificationSettingsConflictsCommand; }
            set
            {
                notificationSettingsConflictsCommand = value;
                OnPropertyChanged("NotificationSettingsConflictsCommand");
            }
        }

        private ICommand notificationSettingsChangedCommand;
        public ICommand NotificationSettingsChangedCommand
        {
            get { return notificationSettingsChangedCommand; }
            set
            {
                notificationSettingsChangedCommand = value;
                OnPropertyChanged("NotificationSettingsChangedCommand");
            }
        }

        private ICommand notificationSettingsAllCommand;
        public ICommand NotificationSettingsAllCommand
        {
            get { return notificationSettingsAllCommand; }
            set
            {
                notificationSettingsAllCommand = value;
                OnPropertyChanged("NotificationSettingsAllCommand");
            }
        }

        private bool settingsChanged;
        /// <summary>
        /// Plain flag with change notification; nothing in this class sets it apart from the
        /// property itself.
        /// </summary>
        public bool SettingsChanged
        {
            get { return settingsChanged; }
            set
            {
                settingsChanged = value;
                OnPropertyChanged("SettingsChanged");
            }
        }

        private bool proxySettingsChanged;
        /// <summary>
        /// Plain flag with change notification, separate from SettingsChanged.
        /// </summary>
        public bool ProxySettingsChanged
        {
            get { return proxySettingsChanged; }
            set
            {
                proxySettingsChanged = value;
                OnPropertyChanged("ProxySettingsChanged");
            }
        }

        private ICommand downloadBandwidthSettings;
        public ICommand DownloadBandwidthSettings
        {
            get { return downloadBandwidthSettings; }
            set
            {
                downloadBandwidthSettings = value;
                OnPropertyChanged("DownloadBandwidthSettings");
            }
        }

        private ICommand uploadBandwidthSettings;
        public ICommand UploadBandwidthSettings
        {
            get { return uploadBandwidthSettings; }
            set
            {
                uploadBandwidthSettings = value;
                OnPropertyChanged("UploadBandwidthSettings");
            }
        }

        private ICommand applyNotificationCommand;
        public ICommand ApplyNotificationCommand
        {
            get { return applyNotificationCommand; }
            set
            {
                applyNotificationCommand = value;
                OnPropertyChanged("ApplyNotificationCommand");
            }
        }

        private ICommand cancelNotificationCommand;
        public ICommand CancelNotificationCommand
        {
            get { return cancelNotificationCommand; }
            set
            {
                cancelNotificationCommand = value;
                OnPropertyChanged("CancelNotificationCommand");
            }
        }

        private ICommand applyBandwidthCommand;
        public ICommand ApplyBandwidthCommand
        {
            get { return applyBandwidthCommand; }
            set
            {
                applyBandwidthCommand = value;
                OnPropertyChanged("ApplyBandwidthCommand");
            }
        }

        private ICommand cancelBandwidthCommand;
        public ICommand CancelBandwidthCommand
        {
            get { return cancelBandwidthCommand; }
            set
            {
                cancelBandwidthCommand = value;
                OnPropertyChanged("CancelBandwidthCommand");
            }
        }

        private ICommand applyProxyCommand;
        public ICommand ApplyProxyCommand
        {
            get { return applyProxyCommand; }
            set
            {
                applyProxyCommand = value;
                OnPropertyChanged("ApplyProxyCommand");
            }
        }

        private ICommand cancelProxyCommand;
        public ICommand CancelProxyCommand
        {
            get { return cancelProxyCommand; }
            set
            {
                cancelProxyCommand = value;
                OnPropertyChanged("CancelProxyCommand");
            }
        }

        private ICommand changePathCommand;
        /// <summary>
        /// Unlike the other commands, the constructor does not assign this one, so it stays null
        /// unless set through the property.
        /// </summary>
        public ICommand ChangePathCommand
        {
            get { return changePathCommand; }
            set
            {
                changePathCommand = value;
                OnPropertyChanged("ChangePathCommand");
            }
        }
        private ICommand movePathCommand;
        public ICommand MovePathCommand
        {
            get { return movePathCommand; }
            set
            {
                movePathCommand = value;
                OnPropertyChanged("MovePathCommand");
            }
        }
        private ICommand localPathCommand;
        public ICommand LocalPathCommand
        {
            get { return localPathCommand; }
            set
            {
                localPathCommand = value;
                OnPropertyChanged("LocalPathCommand");
            }
        }

        private ICommand syncWindowCommand;
        public ICommand SyncWindowCommand
        {
            get { return syncWindowCommand; }
            set
            {
                syncWindowCommand = value;
                OnPropertyChanged("SyncWindowCommand");
            }
        }

        private ICommand sSOToggleCommand;
        public ICommand SSOToggleCommand
        {
            get { return sSOToggleCommand; }
            set
            {
                sSOToggleCommand = value;
                OnPropertyChanged("SSOToggleCommand");
            }
        }

        private ICommand loginWithSSOCommand;
        /// <summary>
        /// The constructor writes loginWithSSOCommand directly, so this setter's notification does
        /// not fire at construction.
        /// </summary>
        public ICommand LoginWithSSOCommand
        {
            get { return loginWithSSOCommand; }
            set
            {
                loginWithSSOCommand = value;
                OnPropertyChanged("LoginWithSSOCommand");
            }
        }

        private ICommand loginCommand;
        public ICommand LoginCommand
        {
            get { return loginCommand; }
            set
            {
                loginCommand = value;
                OnPropertyChanged("LoginCommand");
            }
        }

        private ICommand logoutCommand;
        public ICommand LogoutCommand
        {
            get { return logoutCommand; }
            set
            {
                logoutCommand = value;
                OnPropertyChanged("LogoutCommand");
            }
        }

        private ICommand verifyPINCommand;
        public ICommand VerifyPINCommand
        {
            get { return verifyPINCommand; }
            set
            {
                verifyPINCommand = value;
                OnPropertyChanged("VerifyPINCommand");
            }
        }

        private ICommand addContainerCommand;
        /// <summary>
        /// Set once in the constructor to an InvokeAddContainerCommand.
        /// </summary>
        public ICommand AddContainerCommand
        {
            get
            {
                return addContainerCommand;
            }
            set
            {
                addContainerCommand = value;
                OnPropertyChanged("AddContainerCommand");
            }
        }
        #endregion
    }
}

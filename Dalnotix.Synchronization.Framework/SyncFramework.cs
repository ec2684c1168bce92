/*
 * Coordinates synchronization for one application. The constructor locates the storage provider,
 * creates the local database schema and subscribes to network, sync-root, container and
 * login-status events. Login, LoginViaSSO and VerifyPIN authenticate through the provider, write
 * the user and setting rows, load the container-to-account/bucket mapping and requeue jobs, moving
 * _loginState to FullyAuthenticated, UnAuthorized, NetworkUnAvailable, AnotherAccount or Failed.
 * Event handlers then start or stop the background services (file, feed and job watchers, the
 * worker queue and the local change detector) according to login state, network, sync-root
 * availability and the user's download setting. The mapping dictionary is shared state, kept in
 * memory and persisted as JSON under one application-settings key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using Dalnotix.Synchronization.AutoUpdater;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.SharedMemory;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL.Common;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.Monitor;
using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Framework.StorageProviders;

namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    ///     Main FFS Sync Framework class, implements ISyncFramework
    /// </summary>
    public sealed class SyncFramework : Disposable, ISyncFramework
    {
        /// <summary>
        /// Project Concurency i.e. no.of project jobs can run in parallel
        /// </summary>
        static int m_projectConcurrencyThreshold = 4;
        #region Constructors

        /// <summary>
        ///     Internal Constructor
        /// </summary>
        internal SyncFramework()
        {
            // The steps run in a fixed order. The provider is found before its callbacks are
            // attached. The schema exists before the active user setting is read. The root-path
            // check runs after the handlers are attached, so a change raised through
            // IsRootPathAvailable happens with onSyncRootAvailabilityChanged already subscribed. A
            // missing provider ends construction with ApplicationException after the error is
            // logged.
            Trace.TraceInformation("Starting initialization process for FFS-Framework...");
            // The notifier starts null. That null lets resetAbortedJobsToPendingState requeue jobs
            // and create the notifier on the first login that reaches it.
            _iconOverlayUpdateNotifier = null;
            _usersMappedToAcccounts = new Dictionary<long, AccountBucketInfo>();
            _loginState = LoginState.NotLoggedIn;
            _isInitialized = false;
            _isDbInitialized = false;
            // The network flag is seeded once from ChangeSetProxy.Internet. Afterwards only
            // onNetworkAvailabilityChanged updates it. Every login path reads it to choose between
            // the offline credential check and the provider call.
            _isNetworkAvailable = ChangeSetProxy.Internet;
            // The provider is chosen by Metadata.CurrentApplication. Every login, logout and
            // bucket lookup goes through this one instance, which is why a null result ends
            // construction below.
            _provider = StorageProviderFactory.FindProvider(Metadata.CurrentApplication);
            EventManager.NotifyFrameWorkInitProgressChange(this, 10, "Getting provider...");
            #region Connect client to the WCF service provided by the Storage Provider for FFS communication

            if (_provider == null)
            {
                Log.WriteLog(string.Format("Storage Provider not found for AppId:{0}!", Metadata.CurrentApplication),
                             Severity.Error);
                throw new ApplicationException("Provider not found for AppId=" + Metadata.CurrentApplication);
            }
            // These delegates let the provider report a revoked login or a blocked IP.
            // onUserAuthenticationFailed marks the session Failed or NotLoggedIn. onUserOutOfIP
            // logs out without unlinking and records the provider's message.
            _provider.LoginFailed = onUserAuthenticationFailed;
            _provider.RestrictedIP = onUserOutOfIP;

            #endregion

            // Create the database schema if not already present
            createDatabaseSchema();

            // The closure reads DbHelper on each call, so SyncStatusHelper gets a new DataBaseIO
            // for every status query instead of sharing one instance.
            Func<IDataBaseIO> getDbHelper = () => DbHelper;

            //Instantiate SyncStatusHelper that will be used by IconOverlayCacheServer to get file status
            
            SyncStatusHelper syncStatusHelper = new SyncStatusHelper(getDbHelper);
            // The cache server answers status queries through syncStatusHelper.GetStatus. It is
            // held in a readonly field for the lifetime of the framework.
            _iconOverlayCacheServer = new IconOverlayCacheServer(syncStatusHelper.GetStatus);

            // No local change detector exists until initializeLocalFSChangeDetector creates one
            // for an existing sync root. Every stop and dispose site checks this field for null
            // first.
            _localFSChangeDetectionMonitor = null;

            // Hook up important events
            NetworkChange.NetworkAvailabilityChanged += onNetworkAvailabilityChanged;
            // Login-status changes drive onUserStatusChanged. It starts background services only
            // for NetworkUnAvailable or FullyAuthenticated and stops them for most other statuses.
            EventManager.UserStatusChanged += onUserStatusChanged;
            EventManager.OnSyncRootFolderChanged += onSyncRootFolderChanged;
            EventManager.OnSyncRootFolderResetFailed += onSyncRootFolderResetFailed;
            EventManager.onAutoUpdateUrlChanged += onAutoUpdateUrlChanged;
            EventManager.OnSyncRootAvailabilityChanged += onSyncRootAvailabilityChanged;
            EventManager.ContainerStatusChanged += onContainerStatusChanged;

            //Only after init event hookup
            UserSetting userSettings = DbHelper.UserSettingRepository.GetActiveUserSetting();
            // With no active setting, or an empty LocalPath, _isRootNetworkPath stays false and
            // IsRootPathAvailable keeps its initial true, so the monitor block below is skipped.
            // That block is therefore only entered with a non-null setting and a non-empty path.
            if (userSettings != null)
            {
                if (!string.IsNullOrEmpty(userSettings.LocalPath))
                {
                    // Network shares and removable drives are both treated as roots that can come
                    // and go. Either one puts the path under the availability monitor.
                    _isRootNetworkPath = UserSettingHelper.PathIsNetworkPath(userSettings.LocalPath) ||
                                         UserSettingHelper.PathIsRemovableDrive(userSettings.LocalPath);
                    // Assigning through the property raises the availability event only on a
                    // change. A saved folder that no longer exists turns true into false and fires
                    // the event. An existing folder leaves the value at true and fires nothing.
                    IsRootPathAvailable = Alphaleonis.Win32.Filesystem.Directory.Exists(userSettings.LocalPath);
                }
            }

            //Start monitoring network path if one is found available at init time
            if (_isRootNetworkPath || !IsRootPathAvailable)
            {
                // The monitor is created lazily and reused. Observing starts with the availability
                // just measured.
                if (_networkPathAvailabilityMonitor == null)
                {
                    _networkPathAvailabilityMonitor = new NetworkPathAvailabilityMonitor();
                }

                if (_networkPathAvailabilityMonitor != null)
                {
                    _networkPathAvailabilityMonitor.StartObserving(userSettings.LocalPath, _isRootPathAvailable);
                }
            }
        }

        #endregion

        #region ISyncFramework Properties

        /// <summary>
        /// Returns the live dictionary, not a copy. GetandUpdatesS3Infos and getAccountId can
        /// replace the field with a freshly deserialized instance. A reference taken earlier may
        /// then no longer be the one being updated.
        /// </summary>
        public Dictionary<long, AccountBucketInfo> UsersMappedToAccounts
        {
            get { return this._usersMappedToAcccounts; }
        }

        /// <summary>
        /// The mapping is stored as one JSON value under this key. Most writers delete any existing
        /// row for the key before adding the new one. getAccountId adds only when no row was found.
        /// </summary>
        public string DBKeyForUsersMappedToAcccounts
        {
            get { return "UsersMappedToAcccounts"; }
        }

        /// <summary>
        /// Set by Login, LoginViaSSO, VerifyPIN and the provider failure callbacks. Read by
        /// startBackgroundServices and the failure callbacks to decide what runs.
        /// </summary>
        public LoginState LoginStatus
        {
            get { return _loginState; }
        }

        /// <summary>
        /// Holds the provider's failure message from the last attempt, or a fixed PIN message.
        /// Every login method clears it at the start.
        /// </summary>
        public string AuthenticationFailureReason
        {
            get { return _AuthenticationFailureReason; }
        }

        /// <summary>
        /// True only after the provider reports UserIndefinitelyLockedOut to Login or VerifyPIN.
        /// Reset at the start of each of those attempts and of LoginViaSSO.
        /// </summary>
        public bool IsAccountLocked
        {
            get { return _IsAccountLocked; }
        }

        /// <summary>
        /// True while Logout runs, and the finally block in Logout always clears it. The failure
        /// callbacks use it to tell a logout in progress from a real failure.
        /// </summary>
        public bool IsLoggingOut
        {
            get { return _isLoggingOut; }
        }

        /// <summary>
        /// Set only by onUserOutOfIP, after its inner Logout call. Cleared by each login, SSO-info
        /// request and logout.
        /// </summary>
        public bool IsIPFailure
        {
            get { return _isIPFailure; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Starts true, so a root checked for the first time only raises an availability event when
        /// it is found absent.
        /// </summary>
        bool _isRootPathAvailable = true;

        /// <summary>
        /// Gets the StorageProvider that is providing FFS-Sync function to connect to particular cloud service
        /// </summary>
        internal IStorageProvider Provider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Gets the Local FS change detection moitor instance
        /// </summary>
        internal ILocalFSChangeDetectionMonitor LocalFSChangeDetectionMonitor
        {
            get { return _localFSChangeDetectionMonitor; }
        }

        /// <summary>
        /// Gets a new DbHelper, cant rely on it being null or initialized for multi user usage
        /// </summary>
        internal IDataBaseIO DbHelper
        {
            // Each read constructs a new DataBaseIO on Metadata.ApplicationDB. Two uses of
            // DbHelper in one method, as in createDatabaseSchema, therefore talk to the database
            // through separate instances.
            get { return new DataBaseIO(Metadata.ApplicationDB); }
        }

        /// <summary>
        /// Flag to represent if network is available
        /// </summary>
        internal bool IsNetworkAvailable
        {
            get { return _isNetworkAvailable; }
        }

        /// <summary>
        /// Flag to represent if network drive is available
        /// </summary>
        internal bool IsRootNetworkPath
        {
            get { return _isRootNetworkPath; }
        }

        /// <summary>
        /// Flag to represent if root path is available.
        /// If it is mapped to network path or external disk, it may not be available
        /// </summary>
        internal bool IsRootPathAvailable
        {
            get
            {
                return _isRootPathAvailable;
            }
            set
            {
                // The event fires only on a real change. onSyncRootAvailabilityChanged writes the
                // backing field directly instead, so handling the event does not raise it again.
                if (_isRootPathAvailable != value)
                {
                    _isRootPathAvailable = value;

                    EventManager.NotifySyncRootAvailabilityChange(value);
                }
            }
        }

        /// <summary>
        /// Flag to represent if system is initialized
        /// </summary>
        public bool IsInitialized
        {
            // Becomes true at the end of startBackgroundServices and false in
            // stopBackgroundServices, which returns early while it is false.
            get { return _isInitialized; }
        }
        #endregion

        #region ISyncFramework Public Methods

        /// <summary>
        /// Gets Or Sets Auto Update URL
        /// </summary>
        public string AutoUpdateUrl
        {
            get
            {
                // Read straight from the settings table on every access; nothing is cached in this
                // class.
                var db = DbHelper;
                return db.ApplicationSettingsRepository.GetAutoUpdateUrl();
            }
            set
            {
                var db = DbHelper;
                // The change event is raised only when the repository reports success.
                // onAutoUpdateUrlChanged then passes the new URL to the updater, if
                // ScheduleAutoUpdate has created one.
                var ok = db.ApplicationSettingsRepository.SetAutoUpdateUrl(value);
                if (ok)
                {
                    // fire the event that URL is changed
                    EventManager.NotifyAutoUpdateUrlChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Automatically logs the sync framework in
        /// </summary>
        public LoginState AutoLogin()
        {
            // Replays the stored credentials of the active user. A password user goes through
            // Login and, if that ends in UnAuthorized, through VerifyPIN with the stored PIN. An
            // SSO user goes through LoginViaSSO. Both branches raise UserChanged with the final
            // state. With no active user, or after an exception, the method returns NotLoggedIn.
            LoginState loginState = LoginState.NotLoggedIn;
            try
            {
                _isIPFailure = false;
                // Reads the active user through SyncFrameworkInitializer.DbHelper rather than this
                // instance's DbHelper property.
                User user = SyncFrameworkInitializer.DbHelper.UserRepository.GetActiveUser();
                if (user != null)
                {
                    if (user.IsSSOUser == 0) // Not SSO User
                    {
                        // The stored password is decrypted with Management.PassKey and passed with
                        // isCacheEnabled set to false.
                        loginState = Login(user.Login,
                            Cryptography.Decrypt(user.Password, Management.PassKey), false);
                        //If PIN is saved, enable Pin on Load
                        if (loginState == LoginState.UnAuthorized)
                        {
                            // Login returns UnAuthorized when the provider accepts the password
                            // with security status 2, and the session then needs a PIN. Without a
                            // saved PIN the attempt becomes Failed with a fixed reason. With a
                            // saved PIN, VerifyPIN finishes the login.
                            if (string.IsNullOrEmpty(user.PIN))
                            {
                                _AuthenticationFailureReason =
                                    "New security settings require login with PIN.";
                                loginState = _loginState = LoginState.Failed;
                                EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                            }
                            else
                                loginState =
                                    VerifyPIN(Cryptography.Decrypt(user.PIN,
                                        Management.PassKey));
                        }
                        EventManager.UserChanged(this, user.UserId, loginState);
                        return loginState;
                    }
                    else // SSO User
                    {
                        
                        // For SSO users the Password column holds the credentials that LoginViaSSO
                        // stored from the provider. They are replayed here with isAutoLogin set to
                        // true.
                        LoginState stateAfterSSO = LoginViaSSO(user.Login, user.Password, true);
                        
                        EventManager.UserChanged(this, user.UserId, stateAfterSSO);
                        return stateAfterSSO;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from decrypting the stored values, is logged as a
                // warning. The method then falls through to NotLoggedIn.
                Log.WriteLog(ex, Severity.Warning);
            }
            // Reached when there is no active user or an exception was caught. Progress 100 is
            // reported with the sign-in-window message before NotLoggedIn is returned.
            EventManager.NotifyFrameWorkInitProgressChange(this, 100, "Loading Sign in window...");
            return LoginState.NotLoggedIn;
        }

        /// <summary>
        ///     Implementation of Login method
        /// </summary>
        /// <param name="login">User login</param>
        /// <param name="password">User password</param>
        /// <returns>Returns the Login state</returns>
        public LoginState Login(string login, string password, bool isCacheEnabled)
        {
            // Each attempt clears the IP, lockout and reason fields and resets _loginState to
            // NotLoggedIn, so an earlier session's state does not leak into this result. An empty
            // login or password returns at once without calling the provider.
            try
            {
                _isIPFailure = false;
                _IsAccountLocked = false;
                _AuthenticationFailureReason = string.Empty;
                EventManager.NotifyFrameWorkInitProgressChange(this, 20, "Signing in...");
                _loginState = LoginState.NotLoggedIn;
                if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password))
                {
                    return _loginState;
                }
                IDataBaseIO db = DbHelper;
                // _isDbInitialized is false after Logout(true) clears the database. The first
                // login after an unlink therefore recreates the schema before any repository is
                // used.
                if (!_isDbInitialized)
                {
                    if (!createDatabaseSchema())
                    {
                        Log.WriteLog("Unable to create db schema...", Severity.Critical);
                        return LoginState.NotLoggedIn;
                    }
                }

                // Get the user
                User user = db.UserRepository.GetActiveUser();

                //Check network
                if (!IsNetworkAvailable)
                {
                    // Offline, the only check is against the local row. The login is compared
                    // case-insensitively, and the password is encrypted and compared ordinally
                    // with the stored value. A match gives NetworkUnAvailable; anything else gives
                    // AnotherAccount.
                    if (user != null && string.Compare(user.Login, login, true) == 0 &&
                        string.CompareOrdinal(user.Password, Cryptography.Encrypt(password, Management.PassKey)) == 0)
                    {
                        _loginState = LoginState.NetworkUnAvailable;
                        return _loginState;
                    }
                    _loginState = LoginState.AnotherAccount;
                    EventManager.UserChanged(this, user.UserId, LoginState.AnotherAccount);
                    return _loginState;
                }

                // Login to the storage service
                EventManager.NotifyFrameWorkInitProgressChange(this, 30, "Signing in...");
                string authenticationFailureMessage ="";
                int securityStatus;
                // The provider returns the response, a numeric security status and a failure
                // message through out parameters. isCacheEnabled is passed through unchanged.
                LoginResponse loginResp = _provider.LoginUser(login, password, out securityStatus, out authenticationFailureMessage, isCacheEnabled);
                // Only LoginSuccessfull with status 0 or 1 takes the full path, and status 2 takes
                // the next branch. For example, LoginSuccessfull with status 3 matches neither. It
                // falls into the failure branch, matches none of its cases and returns
                // NotLoggedIn.
                if (loginResp == LoginResponse.LoginSuccessfull && (securityStatus == 0 || securityStatus == 1))
                {
                    // LinkUser runs before _provider.User.UserId is read. The bucket mapping must
                    // load before the session counts as authenticated. If it fails, the result is
                    // Failed and UserChanged is raised.
                    _provider.LinkUser();
                    int userId = _provider.User.UserId;
                    if (!initializeS3InfoForAccount(userId))
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        _loginState = LoginState.Failed;
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        return _loginState;
                    }
                    EventManager.NotifyPreferenceSettingsChange(this);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 40, "Sign in successful...");
                    // Loads the container-to-account mapping, from the saved JSON when present and
                    // otherwise from the provider.
                    getAccountId(db);

                    // A missing local user, or a different login (compared case-insensitively),
                    // creates a setting row with an empty LocalPath and download setting Both. It
                    // then creates a user row with the encrypted password and IsSSOUser 0.
                    if (user == null || string.Compare(user.Login, login, true) != 0)
                    {
                        // Save user
                        db.UserSettingRepository.Create(
                            new UserSetting
                                {
                                    UserId = userId,
                                    LocalPath = "",
                                    DownloadLimit = -1,
                                    UploadLimit = -1,
                                    ExcludeList = string.Empty,
                                    OtherSettings = string.Empty,
                                    Notification = (long)NotificationSetting.Notify,
                                    Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode()
                                });
                        
                        db.UserRepository.Create(new User
                                                     {
                                                         IsActive = true,
                                                         UserId = userId,
                                                         UserName = _provider.User.UserName,
                                                         UserLastSyncContext = string.Empty,
                                                         Login = login,
                                                         Password = Cryptography.Encrypt(password, Management.PassKey),
                                                         IsSSOUser = 0
                                                     });
                    }
                    else
                    {
                        UserSetting userSetting = db.UserSettingRepository.GetActiveUserSetting();
                        // Rows saved without Ext_Number_1 are given Both here, so later
                        // download-setting comparisons find a value.
                        if (!userSetting.Ext_Number_1.HasValue)
                        {
                            // update setting to keep all offline
                            userSetting.Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode();
                            db.UserSettingRepository.Update(userSetting);
                        }
                        // The encrypted form of the entered password is compared with the stored
                        // one and written only when they differ. This keeps the offline check in
                        // step with the server.
                        if (user.Password != Cryptography.Encrypt(password, Management.PassKey))
                        {
                            // Update password locally
                            user.Password = Cryptography.Encrypt(password, Management.PassKey);
                            db.UserRepository.Update(user);
                        }
                    }

                    // The state is set before the flush, job reset and database upgrade. None of
                    // those steps changes it, so FullyAuthenticated is returned even if they log
                    // problems.
                    _loginState = LoginState.FullyAuthenticated;
                    
                    db.ContainerRepository.Flush(userId);

                    // ContainerNamePlural gives the provider's own word for containers. It is used
                    // only in the progress messages.
                    var account = _provider.ContainerNamePlural;
                    EventManager.NotifyFrameWorkInitProgressChange(this, 50, string.Format("Loading {0}...", account));
                    
                    // Only the first call per framework instance requeues jobs and starts the icon
                    // overlay notifier. Later logins return from it at once because the notifier
                    // already exists.
                    resetAbortedJobsToPendingState(db, userId);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 100, string.Format("Finished Loading {0}...", account));

                    // Runs after every full login. The version row is written only once, and
                    // patches come from DatabasePatchIdentifier.
                    upgradeDatabse();
                    return _loginState;
                }
                else if (loginResp == LoginResponse.LoginSuccessfull && securityStatus == 2)
                {
                    // Status 2 saves the user and settings the same way as the full path. It skips
                    // LinkUser, the bucket mapping, the container flush, the job reset and the
                    // database upgrade, and ends in UnAuthorized, which AutoLogin answers with
                    // VerifyPIN.
                    int userId = _provider.User.UserId;
                    EventManager.NotifyPreferenceSettingsChange(this);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 40, "Sign in successful...");
                   
                    if (user == null || string.Compare(user.Login, login, true) != 0)
                    {
                        // Save user
                        db.UserSettingRepository.Create(
                            new UserSetting
                            {
                                UserId = userId,
                                LocalPath = "",
                                DownloadLimit = -1,
                                UploadLimit = -1,
                                ExcludeList = string.Empty,
                                OtherSettings = string.Empty,
                                Notification = (long)NotificationSetting.Notify,
                                Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode()
                            });
                        db.UserRepository.Create(new User
                        {
                            IsActive = true,
                            UserId = userId,
                            UserName = _provider.User.UserName,
                            UserLastSyncContext = string.Empty,
                            Login = login,
                            Password = Cryptography.Encrypt(password, Management.PassKey),
                            IsSSOUser = 0
                        });
                    }
                    else
                    {
                        UserSetting userSetting = db.UserSettingRepository.GetActiveUserSetting();
                        if (!userSetting.Ext_Number_1.HasValue)
                        {
                            // update setting to keep all offline
                            userSetting.Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode();
                            db.UserSettingRepository.Update(userSetting);
                        }
                        if (user.Password != Cryptography.Encrypt(password, Management.PassKey))
                        {
                            // Update password locally
                            user.Password = Cryptography.Encrypt(password, Management.PassKey);
                            db.UserRepository.Update(user);
                        }
                    }

                    // No UserChanged is raised here; AutoLogin raises it after the PIN step.
                    _loginState = LoginState.UnAuthorized;
                    return _loginState;                   
                }

                else
                {
                    // Set the state for login failure
                    if (loginResp == LoginResponse.UserUnAuthorized)
                    {
                        // On rejected credentials the active user id is read without the cache. If
                        // that lookup throws, the method returns NotLoggedIn without marking
                        // Failed or touching any jobs.
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");

                        // Try to get the active user and reset the processing jobs before returning
                        int userId = 0;
                        try
                        {
                            userId = (int)db.UserRepository.GetActiveUserIdNoCache();
                        }
                        catch (Exception)
                        {
                            return LoginState.NotLoggedIn;
                        }
                        
                        // Failed is recorded with the provider's message. The containers and jobs
                        // are handled before UserChanged reports the failure.
                        _loginState = LoginState.Failed;
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        db.ContainerRepository.Flush(userId);

                        resetAbortedJobsToPendingState(db, userId);
                        
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        
                        return _loginState;
                    }
                    // Handled the same way as rejected credentials, except that IsAccountLocked
                    // also becomes true for the caller to show.
                    if (loginResp == LoginResponse.UserIndefinitelyLockedOut)
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        _IsAccountLocked = true;

                        // Try to get the active user and reset the processing jobs before returning
                        int userId = 0;
                        try
                        {
                            userId = (int)db.UserRepository.GetActiveUserIdNoCache();
                        }
                        catch (Exception)
                        {
                            return LoginState.NotLoggedIn;
                        }
                     
                        _loginState = LoginState.Failed;
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        db.ContainerRepository.Flush(userId);

                        resetAbortedJobsToPendingState(db, userId);
                        
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        
                        
                        return _loginState;
                    }
                    // A failed request keeps _loginState at NotLoggedIn but still records the
                    // message, so callers can tell it apart from Failed by the state.
                    if (loginResp == LoginResponse.RESTReqFailed)
                    {
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        return _loginState;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged as critical. The method then returns whatever state was
                // reached, which is NotLoggedIn unless a later assignment ran first.
                Log.WriteLog(ex, Severity.Critical);
            }

            return _loginState;
        }

        /// <summary>
        /// SSO counterpart of Login. Only the login must be non-empty, the offline check compares
        /// the login alone, and the provider returns credentials to store in place of a password.
        /// There is no security status. Success ends in FullyAuthenticated, or in Failed when the
        /// bucket mapping cannot be loaded. There is no lockout branch.
        /// </summary>
        public LoginState LoginViaSSO(string login, string samlResponseOrTokenKey, bool isAutoLogin)
        {
            try
            {
                _isIPFailure = false;
                _IsAccountLocked = false;
                _AuthenticationFailureReason = string.Empty;
                EventManager.NotifyFrameWorkInitProgressChange(this, 20, "Signing in...");
                _loginState = LoginState.NotLoggedIn;
                if (string.IsNullOrEmpty(login))
                {
                    return _loginState;
                }
                IDataBaseIO db = DbHelper;
                if (!_isDbInitialized)
                {
                    if (!createDatabaseSchema())
                    {
                        Log.WriteLog("Unable to create db schema...", Severity.Critical);
                        return LoginState.NotLoggedIn;
                    }
                }

                // Get the user
                User user = db.UserRepository.GetActiveUser();

                // Check network
                if (!IsNetworkAvailable)
                {
                    // Offline, a matching login alone is enough for NetworkUnAvailable; there is
                    // no password comparison in this path.
                    if (user != null && string.Compare(user.Login, login, true) == 0)
                    {
                        _loginState = LoginState.NetworkUnAvailable;
                        return _loginState;
                    }
                    _loginState = LoginState.AnotherAccount;
                    EventManager.UserChanged(this, user.UserId, LoginState.AnotherAccount);
                    return _loginState;
                }

                // Login to the storage service
                EventManager.NotifyFrameWorkInitProgressChange(this, 30, "Signing in...");
                string authenticationFailureMessage;
                string modifiedPasswordCrdentials;
                // isAutoLogin is forwarded. modifiedPasswordCrdentials receives the value saved in
                // the user's Password column for the next AutoLogin.
                LoginResponse loginResp = _provider.LoginViaSSO(login, samlResponseOrTokenKey, isAutoLogin, out authenticationFailureMessage, out modifiedPasswordCrdentials);
                if (loginResp == LoginResponse.LoginSuccessfull)
                {
                    _provider.LinkUser();
                    int userId = _provider.User.UserId;
                    if (!initializeS3InfoForAccount(userId))
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        _loginState = LoginState.Failed;
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        return _loginState;
                    }
                    EventManager.NotifyPreferenceSettingsChange(this);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 40, "Sign in successful...");
                    getAccountId(db);

                    if (user == null || string.Compare(user.Login, login, true) != 0)
                    {
                        // Save user
                        db.UserSettingRepository.Create(
                            new UserSetting
                                {
                                    UserId = userId,
                                    LocalPath = "",
                                    DownloadLimit = -1,
                                    UploadLimit = -1,
                                    ExcludeList = string.Empty,
                                    OtherSettings = string.Empty,
                                    Notification = (long)NotificationSetting.Notify,
                                    Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode()
                                });

                        // New SSO users are saved with IsSSOUser 1, which makes AutoLogin take the
                        // SSO branch, and with Ext_Number_1 set to 1.
                        db.UserRepository.Create(new User
                                                     {
                                                         IsActive = true,
                                                         UserId = userId,
                                                         UserName = _provider.User.UserName,
                                                         UserLastSyncContext = string.Empty,
                                                         Login = login,
                                                         Password = modifiedPasswordCrdentials,
                                                         IsSSOUser = 1,
                                                         Ext_Number_1 = 1                                                 
                                                     });
                    }
                    else
                    {
                        UserSetting userSetting = db.UserSettingRepository.GetActiveUserSetting();
                        if (!userSetting.Ext_Number_1.HasValue)
                        {
                            // update setting to keep all offline
                            userSetting.Ext_Number_1 = (long)DownloadSetting.Both.GetHashCode();
                            db.UserSettingRepository.Update(userSetting);
                        }
                        //check if SSO credentials changed
                        //Only setting modified password since SSO login might go from IDP-Initiated to SP-Initiated
                        if(user.Password != modifiedPasswordCrdentials)
                        {
                            // Update password locally
                            user.Password = modifiedPasswordCrdentials;
                            // Only the stored credentials are rewritten when they differ; the rest
                            // of the saved user row stays as it was.
                            db.UserRepository.Update(user);
                        }
                    }

                    _loginState = LoginState.FullyAuthenticated;
                 
                    db.ContainerRepository.Flush(userId);
                    // Unlike Login, the progress messages here and in VerifyPIN use the fixed word
                    // Collections rather than the provider's ContainerNamePlural.
                    EventManager.NotifyFrameWorkInitProgressChange(this, 50, "Loading Collections...");
                    resetAbortedJobsToPendingState(db, userId);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 100, "Finished Loading Collections...");
                    upgradeDatabse();
                    return _loginState;
                }
                else
                {
                    // Set the state for login failure
                    if (loginResp == LoginResponse.UserUnAuthorized)
                    {
                        // Handled as in Login: if the no-cache user id lookup throws, NotLoggedIn
                        // is returned.
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");

                        // Try to get the active user and reset the processing jobs before returning
                        int userId = 0;
                        try
                        {
                            userId = (int)db.UserRepository.GetActiveUserIdNoCache();
                        }
                        catch (Exception)
                        {
                            return LoginState.NotLoggedIn;
                        }

                        _loginState = LoginState.Failed;
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        db.ContainerRepository.Flush(userId);

                        resetAbortedJobsToPendingState(db, userId);
                       
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        
                        return _loginState;
                    }
                    
                    // Every other response records the provider's message and returns NotLoggedIn.
                    // IsAccountLocked stays false because it was cleared at the start.
                    _AuthenticationFailureReason = authenticationFailureMessage;

                    EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");

                    return _loginState;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Critical);
            }

            return _loginState;
        }

        /// <summary>
        /// Gets SSO Related information like Login URL, Logout URL etc
        /// Should not be called before establishing communication with server i.e. after logging in
        /// </summary>
        /// <returns></returns>
        public ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage)
        {
            // Only clears the IP-failure flag before delegating; the provider fills
            // authenticationFailureMessage.
            _isIPFailure = false;
            return _provider.GetSSOInfo(login, out authenticationFailureMessage);
        }

        /// <summary>
        /// Verifies PIN
        /// </summary>
        /// <returns>Returns the Login state</returns>
        public LoginState VerifyPIN(string pin)
        {
            // This is the second step after a password login that ended in UnAuthorized. An empty
            // PIN fails at once with the fixed PIN message. Offline, the encrypted PIN is compared
            // ordinally with the stored one. Online, the provider validates the PIN, and success
            // follows the same path as a full login.
            try
            {
                _isIPFailure = false;
                _IsAccountLocked = false;
                _AuthenticationFailureReason = string.Empty;
                EventManager.NotifyFrameWorkInitProgressChange(this, 50, "Verifying PIN...");
                _loginState = LoginState.NotLoggedIn;
                if (string.IsNullOrEmpty(pin))
                {
                    _AuthenticationFailureReason = "New security settings require login with PIN.";
                    _loginState = LoginState.Failed;
                    EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                    return _loginState;
                }
                IDataBaseIO db = DbHelper;

                // Get the user
                User user = db.UserRepository.GetActiveUser();

                // Check network
                if (!IsNetworkAvailable)
                {
                    if (user != null && string.CompareOrdinal(user.PIN, Cryptography.Encrypt(pin, Management.PassKey)) == 0)
                    {
                        _loginState = LoginState.NetworkUnAvailable;
                        // Unlike Login's offline path, both offline outcomes here raise
                        // UserChanged.
                        EventManager.UserChanged(this, user.UserId, LoginState.NetworkUnAvailable);
                        return _loginState;
                    }
                    _loginState = LoginState.AnotherAccount;
                    EventManager.UserChanged(this, user.UserId, LoginState.AnotherAccount);
                    return _loginState;
                }

                // Login to the storage service
                EventManager.NotifyFrameWorkInitProgressChange(this, 60, "Verifying PIN...");
                string authenticationFailureMessage;
                // The provider validates the plain PIN; only its encrypted form is written locally
                // after success.
                LoginResponse loginResp = _provider.ValidatePIN(pin, out authenticationFailureMessage);
                if (loginResp == LoginResponse.LoginSuccessfull)
                {
                    _provider.LinkUser();
                    int userId = _provider.User.UserId;
                    if (!initializeS3InfoForAccount(userId))
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        _loginState = LoginState.Failed;
                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        return _loginState;
                    }
                    EventManager.NotifyPreferenceSettingsChange(this);
                    EventManager.NotifyFrameWorkInitProgressChange(this, 70, "Sign in successful...");
                    getAccountId(db); 
                    // The encrypted PIN is saved for the provider's current user. A later
                    // AutoLogin can then answer the PIN step, and the offline check has a value to
                    // compare.
                    db.UserRepository.UpdatePIN(Cryptography.Encrypt(pin, Management.PassKey),
                                                _provider.User.UserId);
                    _loginState = LoginState.FullyAuthenticated;

                    db.ContainerRepository.Flush(userId);
                    EventManager.NotifyFrameWorkInitProgressChange(this, 80, "Loading Collections...");
                    resetAbortedJobsToPendingState(db, userId);

                    EventManager.NotifyFrameWorkInitProgressChange(this, 100, "Finished Loading Collections...");
                    upgradeDatabse();
                    return _loginState;
                }
                else
                {
                    // Set the state for login failure
                    if (loginResp == LoginResponse.UserUnAuthorized)
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                   
                        // Try to get the active user and reset the processing jobs before returning
                        int userId = 0;
                        try
                        {
                            userId = (int)db.UserRepository.GetActiveUserIdNoCache();
                        }
                        catch (Exception)
                        {
                            return LoginState.NotLoggedIn;
                        }

                        _loginState = LoginState.Failed;
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        db.ContainerRepository.Flush(userId);

                        resetAbortedJobsToPendingState(db, userId);

                        EventManager.UserChanged(this, userId, LoginState.Failed);
                   
                        return _loginState;
                    }
                    if (loginResp == LoginResponse.UserIndefinitelyLockedOut)
                    {
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        _IsAccountLocked = true;

                        // Try to get the active user and reset the processing jobs before returning
                        int userId = 0;
                        try
                        {
                            userId = (int)db.UserRepository.GetActiveUserIdNoCache();
                        }
                        catch (Exception)
                        {
                            return LoginState.NotLoggedIn;
                        }
                     
                        _loginState = LoginState.Failed;
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        db.ContainerRepository.Flush(userId);

                        resetAbortedJobsToPendingState(db, userId);

                        EventManager.UserChanged(this, userId, LoginState.Failed);
                        
                        return _loginState;
                    }
                    if (loginResp == LoginResponse.RESTReqFailed)
                    {
                        _AuthenticationFailureReason = authenticationFailureMessage;
                        EventManager.NotifyFrameWorkInitProgressChange(this, -100, "Sign in Failed!");
                        return _loginState;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Critical);
            }

            return _loginState;
        }

        /// <summary>
        ///     Sets the local path for user
        /// </summary>
        /// <param name="localPath"></param>
        public void setLocalPath(string localPath)
        {
            // Requires a logged-in provider user. The path is written only when the active setting
            // exists and has no LocalPath yet, so an existing sync root is never replaced by this
            // call. UserChanged with FullyAuthenticated is raised either way.
            IDataBaseIO db = DbHelper;
            var userId = _provider.User.UserId;

            // Set the sync path for user
            UserSetting userSetting = db.UserSettingRepository.GetActiveUserSetting();
            if (userSetting != null && string.IsNullOrEmpty(userSetting.LocalPath))
            {
                db.UserSettingRepository.SetSyncPathForActiveUser(userId, localPath);
            }

            EventManager.UserChanged(this, userId, LoginState.FullyAuthenticated);
        }

        /// <summary>
        ///     Invokes Fully Authenticated
        /// </summary>
        public void InvokeFullyAuthenticated()
        {
            // Requires _provider.User to be set. It only re-raises UserChanged with
            // FullyAuthenticated for that user.
            IDataBaseIO db = DbHelper;
            var userId = _provider.User.UserId;

            EventManager.UserChanged(this, userId, LoginState.FullyAuthenticated);
        }

        private bool initializeS3InfoForAccount(int userId)
        {
            // On success any previous refresh loop is cancelled and a new one is started. Each
            // loop captures its own token source, so cancelling the old source cannot stop the new
            // loop.
            bool result = false;

            //Fetch the Account and Respective S3 Credentials and Bucket information and save in the Database
            result = GetandUpdatesS3Infos(userId);

            //Update the Acount and its respective Bucket Infromation once in a while by creating a
            //thread which runs continously for every 24 hours if Sync App is running on the client

            if (result)
            {
                if (_s3InfoRefreshCts != null)
                    _s3InfoRefreshCts.Cancel();
                var cts = new CancellationTokenSource();
                _s3InfoRefreshCts = cts;
                Task.Factory.StartNew(() =>
                {
                    // WaitOne returns false after 24 hours, which triggers a refresh. It returns
                    // true as soon as the token is cancelled, which ends the loop. The refresh
                    // result is ignored here.
                    while (!cts.Token.WaitHandle.WaitOne(new TimeSpan(24, 0, 0)))
                    {
                        GetandUpdatesS3Infos(userId);
                    }
                });
            }
            return result;
        }

        private bool GetandUpdatesS3Infos(int userId)
        {
            // Rebuilds the container-to-account mapping in three passes. The first loads the saved
            // JSON and drops incomplete entries. The second adds entries for local containers not
            // yet mapped. The third refetches bucket info for every entry and saves the result.
            // The method returns false only when a container's account id is non-positive without
            // the unauthorized flag; otherwise, if no exception escapes, it returns true.
            bool result = false;
            bool isUnAuthorizedToGetAccountIdForContainer = false;

            IDataBaseIO db = DbHelper;
            Settings settingsResult = db.ApplicationSettingsRepository.GetByKey(DBKeyForUsersMappedToAcccounts);

            if (settingsResult != null)
                _usersMappedToAcccounts = JsonConvert.DeserializeObject<Dictionary<long, AccountBucketInfo>>(settingsResult.Value);


            if (_usersMappedToAcccounts.Any())
            {
                // Entries are copied first because removing from _usersMappedToAcccounts while
                // enumerating it would throw. The copy holds the same unique keys, so the
                // ContainsKey test never skips anything.
                Dictionary<long, AccountBucketInfo> duplicateItems = new Dictionary<long, AccountBucketInfo>();

                foreach (KeyValuePair<long, AccountBucketInfo> pair in _usersMappedToAcccounts)
                {
                    if (!duplicateItems.ContainsKey(pair.Key))
                    {
                        duplicateItems.Add(pair.Key, pair.Value);
                    }
                }

                foreach (KeyValuePair<long, AccountBucketInfo> pair in duplicateItems)
                {
                    // An entry with account id 0 or less, or with no bucket name, is dropped so
                    // that a later pass can add it again.
                    if (pair.Value.AccountId <= 0 || string.IsNullOrEmpty(pair.Value.S3BucketName))
                    {
                        _usersMappedToAcccounts.Remove(pair.Key);
                    }
                }
            }


            IEnumerable<Container> userContainers = db.ContainerRepository.GetAllLocalContainers();

            if (userContainers != null && userContainers.Count() > 0)
            {
                foreach (Container container in userContainers)
                {
                    #region Get S3 Information For Account If it does not Exist

                    // The flag is passed by ref and set by the provider when the account of this
                    // container cannot be read.
                    int accountId = Provider.GetProjectAccountId((int)container.ContainerId, ref isUnAuthorizedToGetAccountIdForContainer);


                    // To preven to throw duplicate error message.
                    if (isUnAuthorizedToGetAccountIdForContainer)
                    {
                        // The flag is reset so the next container is checked on its own. This
                        // container is skipped without failing the whole refresh.
                        isUnAuthorizedToGetAccountIdForContainer = false;
                        continue;
                    }
                    // A non-positive id ends the refresh with false before anything is saved.
                    // Entries already added in memory during this call stay there.
                    if (accountId <= 0)
                    {
                        return false;
                    }
                    // Only containers without an entry are fetched here; existing ones are
                    // refreshed in the next pass.
                    if (!_usersMappedToAcccounts.ContainsKey(container.ContainerId))
                    {
                        string regionUrl = string.Empty;
                        string bucketName = string.Empty;
                        var s3Infos = Provider.GetS3InfoForAccount(accountId);

                        // The first pair is read as the bucket name and the second as the region
                        // URL. An empty list leaves both empty, and the entry is still added.
                        if (s3Infos.Any())
                        {
                            bucketName = s3Infos[0].Value;
                            regionUrl = s3Infos[1].Value;
                        }

                        var fullInfo = new AccountBucketInfo(accountId, bucketName, regionUrl);
                        _usersMappedToAcccounts.Add(container.ContainerId, fullInfo);
                    }

                    #endregion //Get S3 Information For Account If it does not Exist

                }
            }

            #region Get S3 Information and Update
            if (_usersMappedToAcccounts.Any())
            {
                // Uses the same copy-then-modify pattern as the first pass, since each entry is
                // replaced inside the loop.
                Dictionary<long, AccountBucketInfo> duplicateDictionary = new Dictionary<long, AccountBucketInfo>();

                foreach (KeyValuePair<long, AccountBucketInfo> pair in _usersMappedToAcccounts)
                {
                    if (!duplicateDictionary.ContainsKey(pair.Key))
                    {
                        duplicateDictionary.Add(pair.Key, pair.Value);
                    }
                }

                foreach (KeyValuePair<long, AccountBucketInfo> pair in duplicateDictionary)
                {
                    // Every entry, including ones just added, is fetched again and replaced by
                    // remove-then-add. The saved mapping therefore carries the bucket name and
                    // region the provider returned last.
                    var s3Infos = Provider.GetS3InfoForAccount(pair.Value.AccountId);
                    var fullInfo = new AccountBucketInfo(pair.Value.AccountId, s3Infos[0].Value,
                                                         s3Infos[1].Value);

                    _usersMappedToAcccounts.Remove(pair.Key);
                    _usersMappedToAcccounts.Add(pair.Key, fullInfo);
                }


                // The row is deleted before adding, keeping a single value under the key. Saving
                // only happens when the mapping is not empty.
                Settings accountBucketExistingResult =
                    db.ApplicationSettingsRepository.GetByKey(DBKeyForUsersMappedToAcccounts);

                if (accountBucketExistingResult != null)
                    db.ApplicationSettingsRepository.DeleteByKey(DBKeyForUsersMappedToAcccounts);


                db.ApplicationSettingsRepository.Add(DBKeyForUsersMappedToAcccounts,
                                                     JsonConvert.SerializeObject(_usersMappedToAcccounts));
            }
            // Also reached with no local containers and an empty mapping. In that case nothing is
            // saved and the result is still true.
            result = true;
            #endregion //Get S3 Information and Update

            return result;
        }


        /// <summary>
        ///     Logs out user from the application
        /// </summary>
        /// <returns></returns>
        public bool Logout(bool unlink)
        {
            // Stops background services and the refresh loop, logs the provider out if it has a
            // user, and with unlink wipes every local table. _isLoggingOut is true while this
            // runs, so a failure callback raised during the provider logout produces NotLoggedIn
            // rather than Failed. The method returns false only when an exception escapes.
            try
            {
                _isIPFailure = false;
                _isLoggingOut = true;

                // Stop Background Services
                stopBackgroundServices();
                if (_s3InfoRefreshCts != null)
                    _s3InfoRefreshCts.Cancel();

                // Logout the provider
                if (_provider.User != null)
                {
                    _provider.LogOut(unlink);
                }

                // Clear out the database
                if (unlink)
                {
                    // Without unlink, the local rows and _loginState are left as they are. The
                    // active user stays available to AutoLogin.
                    IDataBaseIO db = DbHelper;

                    // Get the user
                    User user = db.UserRepository.GetActiveUser();

                    // Deletion only happens when an active user row exists. The mapping is also
                    // cleared in memory, and _isDbInitialized is reset so the next login recreates
                    // the schema.
                    if (user != null)
                    {
                        // Delete
                        db.UserRepository.DeleteAll();
                        db.UserSettingRepository.DeleteAll();
                        db.ContainerRepository.DeleteAll();
                        db.FolderRepository.DeleteAll();
                        db.DocumentRepository.DeleteAll();
                        db.JobRepository.DeleteAll();
                        db.NotificationRepository.DeleteAll();
                        db.ApplicationSettingsRepository.DeleteAll();
                        _usersMappedToAcccounts.Clear();
                        db.ClearDataBase();
                        _isDbInitialized = false;

                        _isLoggingOut = false;

                        //Reset login state after clearing DB
                        _loginState = LoginState.NotLoggedIn;
                        // UserChanged is raised with user id 0, as the user rows are already gone.
                        EventManager.UserChanged(this, 0, LoginState.NotLoggedIn);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, Severity.Critical);
                return false;
            }
            finally
            {
                _isLoggingOut = false;
            }
        }

        /// <summary>
        /// Schedules auto update
        /// </summary>
        public void ScheduleAutoUpdate()
        {
            // Can be called only once per instance; a second call throws. Scheduling happens only
            // when EnableUpdates is exactly "1". UpdateCheckInterval stays -1 when it is absent or
            // not a valid Int32, because Convert.ToInt32 throws on such text and the exception is
            // only traced. The updater receives that value as is.
            string enableUpdateChecks = ConfigurationManager.AppSettings["EnableUpdates"];

            if (_autoUpdater != null)
            {
                throw new InvalidOperationException("Already scheduled the update, can't schedule again.");
            }

            if (enableUpdateChecks != null && enableUpdateChecks == "1")
            {
                int interval = -1;

                string intervalString = ConfigurationManager.AppSettings["UpdateCheckInterval"];

                try
                {
                    if (intervalString != null)
                    { interval = Convert.ToInt32(intervalString); }
                }
                catch (Exception)
                {
                    Trace.TraceError("The key UpdateCheckInterval is in invalid format");
                }

                // The updater is built with the URL read from the settings table at this moment.
                // Later URL changes reach it through onAutoUpdateUrlChanged.
                _autoUpdater = new AutoUpdater.AutoUpdater(Management.ApplicationNameFull, AutoUpdateUrl, interval);

                if (_autoUpdater != null)
                {
                    _autoUpdater.ScheduleUpdate();
                }
            }
        }

        /// <summary>
        /// Applies the proxy settings
        /// </summary>
        public void ApplyProxySettings()
        {
            IDataBaseIO db = DbHelper;
            // Reads the proxy row stored with id 0 and broadcasts all its fields through
            // EventManager.ProxySettingsChanged. With no row, nothing is raised.
            ProxySetting setting = db.ProxySettingRepository.GetById( 0);
            if (setting != null)
            {
                EventManager.ProxySettingsChanged(this, setting.UseDefault, setting.ProxyType,
                    setting.ProxyServer, setting.ProxyPort, setting.ProxyBypassLocal,
                    setting.ProxyUsername, setting.ProxyPassword, setting.ProxyDomain);
            }
        }

        /// <summary>
        /// Initializes or Removes monitors depending upon the download setting they configured
        /// </summary>
        public void UpdateMonitorsOnDownloadSettingChange(User user, UserSetting setting, long? downloadSetting)
        {
            // Does nothing when the new value equals the current one; a null current value counts
            // as different from any number. Otherwise the value is saved and monitors are
            // switched. OnlineOnly runs only the feed watcher, DownloadLocally runs only the local
            // watchers and detector, and Both runs all of them. Any other value is saved with no
            // monitor change.
            if (setting.Ext_Number_1 != downloadSetting)
            {
                setting.Ext_Number_1 = downloadSetting;
                SyncFrameworkInitializer.DbHelper.UserSettingRepository.Update(setting);
                if (downloadSetting == (long)DownloadSetting.OnlineOnly.GetHashCode())
                {
                    if (user != null)
                    {
                        // The feed watcher starts from the user's last sync context, or from the
                        // application's changeset log file name when no user is passed.
                        FeedSystemWatcher.Instance.StartObserving(user.UserLastSyncContext);
                    }
                    else
                    {
                        FeedSystemWatcher.Instance.StartObserving(Management.ApplicationChangesetLogFileName);
                    }
                    // Local change handling is shut down: the comparer is blocked, the file
                    // watcher is stopped, and the detector is stopped and disposed, leaving the
                    // field null.
                    FileComparerMonitor.Instance.Block();
                    FileWatcherMonitor.Instance.StopObserving();
                    if (_localFSChangeDetectionMonitor != null)
                    {
                        _localFSChangeDetectionMonitor.Stop();
                        SafeDispose(ref _localFSChangeDetectionMonitor);
                    }
                }
                else if (downloadSetting == (long)DownloadSetting.DownloadLocally.GetHashCode())
                {
                    FileWatcherMonitor.Instance.StartObserving(setting.LocalPath);
                    // The detector is restarted for the current LocalPath using user.UserId, so
                    // this branch needs a user.
                    initializeLocalFSChangeDetector(user.UserId, setting.LocalPath);
                    FileComparerMonitor.Instance.UnBlock();
                    FeedSystemWatcher.Instance.StopObserving();
                }
                else if (downloadSetting == (long)DownloadSetting.Both.GetHashCode())
                {
                    if (user != null)
                    {
                        FeedSystemWatcher.Instance.StartObserving(user.UserLastSyncContext);
                    }
                    else
                    {
                        FeedSystemWatcher.Instance.StartObserving(Management.ApplicationChangesetLogFileName);
                    }
                    FileWatcherMonitor.Instance.StartObserving(setting.LocalPath);
                    FileComparerMonitor.Instance.UnBlock();
                    initializeLocalFSChangeDetector(user.UserId, setting.LocalPath);
                }
            }
        }

        /// <summary>
        /// Get Account ID and Project ID
        /// </summary>
        /// <returns></returns>
        public ILogZipInfo GetLogZipInfo()
        {
            
            // The provider supplies the account and project ids that SendAsyncLogFile later uses.
            return  _provider.GetLogZipInfo();
        }

        public void SendAsyncLogFile(ILogZipInfo AccountIdandProjectId,string output)
        {
            // The user id sent is 0 when there is no active setting or a logout is under way. The
            // bucket is the first entry the provider returns for the given account.
            UserSettingsProxy objUser = new UserSettingHelper().GetActiveUserSetting();
            bool isnotloggedout = (objUser != null);
            if (SyncFrameworkInitializer.Framework.IsLoggingOut == true)
                isnotloggedout = false;

            int userId = isnotloggedout == true ? Convert.ToInt32(objUser.UserId) : 0;
            string s3Bucket = string.Empty;

            var s3Infos = _provider.GetS3InfoForAccount(Convert.ToInt32(AccountIdandProjectId.AccountId));
            s3Bucket = s3Infos[0].Value;

            _provider.SendAsyncLogFile(AccountIdandProjectId.ProjectId, userId, output,
                                                    AccountIdandProjectId.AccountId, s3Bucket);
        }
        #endregion

        #region SyncFramework Private Event Handler Methods

        private void onNetworkAvailabilityChanged(object o, NetworkAvailabilityEventArgs e)
        {
            // The new state is logged and stored, then drives the services. When the network
            // returns and the provider has no user, AutoLogin runs first and services start
            // afterwards. Losing the network stops them.
            Log.WriteLog(string.Format("Network connection availability changed to:{0}.", e.IsAvailable),
                         Severity.Info);

            _isNetworkAvailable = e.IsAvailable;

            //we are testing for user null condition because when we get auto login event
            //we are doing login by validating from the database, if we go through below code
            //we will get networt available and user is null, and IsAutologin always return
            //false which inturn will show login page.

            if (_provider.User == null && _isNetworkAvailable)
            {
                AutoLogin();
            }

            // Start or Stop the synchronization server
            if (_isNetworkAvailable)
            {
                // startBackgroundServices calls stopBackgroundServices first, so a repeated
                // availability event restarts the services rather than starting them a second
                // time.
                startBackgroundServices(m_projectConcurrencyThreshold);
            }
            else
            {
                stopBackgroundServices();
            }
        }


        private void onSyncRootFolderChanged(object sender, SyncRootFolderChangeEventArgs e)
        {
            // Recomputes the root flags for the new folder and starts or stops the availability
            // monitor. It then restarts the local change detector unless the download setting is
            // OnlineOnly. Unlike the constructor, the monitor here follows only the
            // network-or-removable test, not an absent folder.
            IDataBaseIO db = DbHelper;
            User user = db.UserRepository.GetActiveUser();

            _isRootNetworkPath = UserSettingHelper.PathIsNetworkPath(e.NewlySetSyncRootFolder) ||
                                 UserSettingHelper.PathIsRemovableDrive(e.NewlySetSyncRootFolder);

            // Setting the property may raise the availability event for the new folder, for
            // example false when the folder does not exist yet.
            IsRootPathAvailable = Alphaleonis.Win32.Filesystem.Directory.Exists(e.NewlySetSyncRootFolder);

            if (_isRootNetworkPath)
            {
                if (_networkPathAvailabilityMonitor == null)
                {
                    _networkPathAvailabilityMonitor = new NetworkPathAvailabilityMonitor();
                }

                if (_networkPathAvailabilityMonitor != null)
                {
                    // Observing restarts with the new folder and its current availability.
                    _networkPathAvailabilityMonitor.StartObserving(e.NewlySetSyncRootFolder, _isRootPathAvailable);
                }
            }
            else
            {
                if (_networkPathAvailabilityMonitor != null)
                {
                    _networkPathAvailabilityMonitor.StopObserving();
                }
            }

            UserSettingsProxy userSetting = new UserSettingHelper().GetActiveUserSetting();
            // OnlineOnly keeps the detector off. Every other setting restarts it on the new
            // folder, which also stops and disposes the previous detector.
            if (userSetting.DownloadSetting != (long)DownloadSetting.OnlineOnly.GetHashCode() && userSetting != null)
            {
                initializeLocalFSChangeDetector(user.UserId, e.NewlySetSyncRootFolder);
            }
            else
            {
                Log.WriteLog(string.Format("Did not start local file system change detection monitor because Download Settings are : {0}", userSetting.DownloadSetting), Severity.Critical);
            }
        }

        private void onContainerStatusChanged(object sender, ContainerStatusChangedEventArgs e)
        {
            // Keeps the mapping in step with container changes. An added container that is not yet
            // mapped gets its owner account from the provider's container details, plus its bucket
            // info, and the whole mapping is saved again. A deleted container is removed (a no-op
            // when absent) and the mapping is saved again. An event with neither flag changes
            // nothing.
            IDataBaseIO db = DbHelper;
            long containerId = e.ContainerId;

            if (e.IsContainerAdded)
            {
                Container container = DbHelper.ContainerRepository.GetById(containerId);
                if (!_usersMappedToAcccounts.ContainsKey(e.ContainerId))
                {
                    // The account comes from the container's owner info, whereas
                    // GetandUpdatesS3Infos asks GetProjectAccountId.
                    int accountId = Provider.GetContainerDetails((int)container.ContainerId, (int)container.ContainerType).OwnerInfo.OwnerAccountID;
                    List<KeyValuePair<string, string>> s3Infos = Provider.GetS3InfoForAccount(accountId);
                    var fullInfo = new AccountBucketInfo(accountId, s3Infos[0].Value, s3Infos[1].Value);
                    _usersMappedToAcccounts.Add(e.ContainerId, fullInfo);

                    Settings accountBucketExistingResult = db.ApplicationSettingsRepository.GetByKey(DBKeyForUsersMappedToAcccounts);

                    if (accountBucketExistingResult != null)
                        db.ApplicationSettingsRepository.DeleteByKey(DBKeyForUsersMappedToAcccounts);

                    db.ApplicationSettingsRepository.Add(DBKeyForUsersMappedToAcccounts, JsonConvert.SerializeObject(_usersMappedToAcccounts));
                }
            }
            else if (e.IsContainerDeleted)
            {
                _usersMappedToAcccounts.Remove(e.ContainerId);
                
                Settings accountBucketExistingResult = db.ApplicationSettingsRepository.GetByKey(DBKeyForUsersMappedToAcccounts);

                if (accountBucketExistingResult != null)
                    db.ApplicationSettingsRepository.DeleteByKey(DBKeyForUsersMappedToAcccounts);

                db.ApplicationSettingsRepository.Add(DBKeyForUsersMappedToAcccounts, JsonConvert.SerializeObject(_usersMappedToAcccounts));
                
            }
        }

        private void onSyncRootAvailabilityChanged(object sender, SyncRootAvailabilityChangedEventArgs e)
        {
            // An available root starts the services with the same threshold as the network
            // handler. Loss of the root is logged at Info and stops them.
            if (e.IsAvailable)
            {
                _isRootPathAvailable = true;

                startBackgroundServices(m_projectConcurrencyThreshold);
            }
            else
            {
                _isRootPathAvailable = false;

                Log.WriteLog(string.Format("Network root path is not available."), Severity.Info);

                stopBackgroundServices();
            }
        }

        private void onSyncRootFolderResetFailed(object sender, SyncRootFolderResetFailedEventArgs e)
        {
            // Falls back to the last working folder: the detector is restarted there unless the
            // download setting is OnlineOnly.
            IDataBaseIO db = DbHelper;
            User user = db.UserRepository.GetActiveUser();
            UserSettingsProxy userSetting = new UserSettingHelper().GetActiveUserSetting();
            if (userSetting.DownloadSetting != (long)DownloadSetting.OnlineOnly.GetHashCode() && userSetting != null)
            {
                initializeLocalFSChangeDetector(user.UserId, e.LastSyncRootFolder);
            }
            else
            { 
                Log.WriteLog(string.Format("Did not start local file system change detection monitor because Download Settings are : {0}", userSetting.DownloadSetting), Severity.Critical);
            }
        }

        private void onAutoUpdateUrlChanged(object sender, AutoUpdateUrlChangedEventArgs e)
        {
            // Nothing happens before ScheduleAutoUpdate has created the updater. The new URL is
            // still in the settings table and is read when the updater is built.
            if (_autoUpdater != null)
                _autoUpdater.ChangeAutoUpdateUrl(e.NewUrl);
        }


        private void onUserStatusChanged(object o, EventArgs e)
        {
            // Only NetworkUnAvailable and FullyAuthenticated can start services, and only while
            // the network is up. Every other status, or arguments of another type, stop them. For
            // example, NetworkUnAvailable while offline neither starts nor stops anything.
            UserStatusChangedEventArgs eventsArgs = e as UserStatusChangedEventArgs;

            if ((eventsArgs != null) && ((eventsArgs.Status == LoginState.NetworkUnAvailable) || (eventsArgs.Status == LoginState.FullyAuthenticated)))
            {
                // Start or Stop the background services
                if (_isNetworkAvailable)
                {
                    startBackgroundServices(m_projectConcurrencyThreshold);
                }
            }
            else
            {
                stopBackgroundServices();
            }
        }

        #endregion

        #region SyncFramework Private Methods

        /// <summary>
        ///     Initializes database schema
        /// </summary>
        /// <returns></returns>
        private bool createDatabaseSchema()
        {
            // Each DbHelper use is a separate DataBaseIO. The cache is initialized and
            // _isDbInitialized is set only when schema creation succeeds, so a failure leaves the
            // flag false and the next login tries again.
            Trace.TraceInformation("Initializing database Schema...");
            // Try to create/initialize the schema
            if (DbHelper.CreateDataBaseSchema())
            {
                DbHelper.initializeDataCache();
                _isDbInitialized = true;
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Logs out user in case the framework gets notified that
        ///     the credentials are revoked / changed from another location.
        /// </summary>
        private void onUserAuthenticationFailed()
        {
            // Once the state is Failed, repeated callbacks are ignored unless a logout is running.
            // With an active user, only the feed watcher is stopped here. The state becomes
            // NotLoggedIn during a logout and Failed otherwise, and UserChanged reports it.
            if (_loginState == LoginState.Failed && !_isLoggingOut)
                return;

            IDataBaseIO db = DbHelper;

            // Get the user
            User user = db.UserRepository.GetActiveUser();

            if (user != null)
            {
                // Stop Background Services
                FeedSystemWatcher.Instance.StopObserving();

                _loginState = _isLoggingOut ? LoginState.NotLoggedIn : LoginState.Failed;
                EventManager.UserChanged(this, user.UserId, _loginState);
            }
        }

        private void onUserOutOfIP(string displayMessage)
        {
            // Ignored once Failed unless a logout is running. Logout(false) runs first because it
            // clears _isIPFailure at its start, so the flag, message and Failed state set
            // afterwards survive. The user rows are kept, since unlink is false.
            if (_loginState == LoginState.Failed && !_isLoggingOut)
                return;

            IDataBaseIO db = DbHelper;

            // Get the user
            User user = db.UserRepository.GetActiveUser();

            if (user != null && !_isLoggingOut)
            {
                // Stop Background Services
                Logout(false);

                _AuthenticationFailureReason = displayMessage;
                _loginState = LoginState.Failed;
                _isIPFailure = true;
                EventManager.UserChanged(this, user.UserId, _loginState);
            }
        }

        private bool resetAbortedJobsToPendingState(IDataBaseIO db, long userId)
        {
            // Requeue all the jobs so that framework gets a chance to execute them
            if (_iconOverlayUpdateNotifier == null)
            {
                // Does its work only while no notifier exists, which is once per framework
                // instance. It flushes the jobs of the user's local containers, then creates and
                // starts the notifier and returns the result of Start. Later calls return true
                // with no work.
                IEnumerable<Container> containers = db.ContainerRepository.GetLocalContainersByUserId( userId);
                if (containers != null && containers.Count() > 0)
                {
                    db.JobRepository.FlushJobs(containers.Select(c => (int)c.ContainerId), (int)userId);
                }
                _iconOverlayUpdateNotifier = new IconOverlayUpdateNotifier(() => DbHelper);

                return _iconOverlayUpdateNotifier.Start();
            }
            return true;
        } 

        /// <summary>
        /// Loads the account and bucket information of the local containers,
        /// from the settings if already saved, otherwise from the provider
        /// </summary>
        /// <param name="db"></param>
        private void getAccountId(IDataBaseIO db)
        {
            // With a saved mapping, it only deserializes it and never contacts the provider.
            // Otherwise each local container's owner account and bucket info are fetched, and a
            // container whose lookup throws is logged and left out. The result is added without a
            // delete because no row exists under the key at this point.
            Settings settingsResult = db.ApplicationSettingsRepository.GetByKey(DBKeyForUsersMappedToAcccounts);
            if (settingsResult != null)
            {
                _usersMappedToAcccounts = JsonConvert.DeserializeObject<Dictionary<long, AccountBucketInfo>>(settingsResult.Value);
                return;
            }

            IEnumerable<Container> userContainers = db.ContainerRepository.GetAllLocalContainers();
            foreach (Container container in userContainers)
            {
                try
                {
                    var containerDetails = Provider.GetContainerDetails((int)container.ContainerId, (int)container.ContainerType);
                    int accountId = containerDetails.OwnerInfo.OwnerAccountID;
                    // Containers whose owner account id is 0 or less are left out of the mapping.
                    if (accountId > 0)
                    {
                        // Replace any existing entry with fresh information
                        if (_usersMappedToAcccounts.ContainsKey(container.ContainerId))
                        {
                            _usersMappedToAcccounts.Remove(container.ContainerId);
                        }

                        List<KeyValuePair<string, string>> s3Infos = Provider.GetS3InfoForAccount(accountId);
                        var fullInfo = new AccountBucketInfo(accountId, s3Infos[0].Value, s3Infos[1].Value);
                        _usersMappedToAcccounts.Add(container.ContainerId, fullInfo);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("Not able to get Owner information for container: {0} with containerID: {1}", container.ContainerName, container.ContainerId), Severity.Critical);
                    Log.WriteLog(ex, Severity.Error);
                }
            }

            db.ApplicationSettingsRepository.Add(DBKeyForUsersMappedToAcccounts, JsonConvert.SerializeObject(_usersMappedToAcccounts));
        }

        /// <summary>
        /// Records the database version and applies the applicable database patches
        /// </summary>
        private void upgradeDatabse()
        {
            IDataBaseIO db = DbHelper;
            // The version row is written only when absent, using the executing assembly's file
            // version. An existing row is not changed here.
            Settings dbVersion = db.ApplicationSettingsRepository.GetByKey("DbVersion");
            string fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            if (dbVersion == null)
            {
                db.ApplicationSettingsRepository.Add("DbVersion", fileVersion);
            }

            Log.WriteLog("Initializing database udgrade process...", Severity.Critical);
            // Patches are applied only when the identifier returns some. A failed upgrade raises
            // DatabaseUpgrdationFailure with false.
            DatabasePatch[] patches = new DatabasePatchIdentifier().IdentifyApplicablePatch();
            if (patches.Count() > 0)
            {
                bool isUpgraded = db.UpgradeDatabase(patches);
                if (isUpgraded)
                {
                    Log.WriteLog("Database upgrade successfully completed!!", Severity.Critical);
                }
                else
                {
                    Log.WriteLog("Database upgraded failed", Severity.Critical);
                    EventManager.DatabaseUpgrdationFailure(this, isUpgraded);
                }
            }
            else
            {
                Log.WriteLog("Already latest version of Database present!!", Severity.Critical);
            }
        }

        /// <summary>
        /// Initializes Local FS change dection for containers.
        /// Note: this method should not be called from multiple thread. It is 
        /// supposed to be called only from Main STA Ui thread
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="absolutePathSyncRoot"></param>
        private void initializeLocalFSChangeDetector(long userId, string absolutePathSyncRoot)
        {
            // An empty path returns before anything is touched, leaving any current detector
            // running. Otherwise the current detector is stopped and disposed. A new one is kept
            // only when the directory exists and Start succeeds; when the directory is absent, the
            // field ends up null.
            if (string.IsNullOrEmpty(absolutePathSyncRoot))
            {
                return;
            }

            if (_localFSChangeDetectionMonitor != null)
            {
                _localFSChangeDetectionMonitor.Stop();
            }

            //Start/Stop local FS Change detection monitor only from STA. Do not change outside STA Thread.
            SafeDispose(ref _localFSChangeDetectionMonitor);

            Trace.TraceInformation("Initializing Local FS Change Detection Trigger...");

            if (Alphaleonis.Win32.Filesystem.Directory.Exists(absolutePathSyncRoot))
            {
                // The detector gets a factory that yields a fresh DataBaseIO per call rather than
                // one shared instance.
                _localFSChangeDetectionMonitor = new LocalFSChangeDetectionMonitor(absolutePathSyncRoot, () => DbHelper);

                if (!_localFSChangeDetectionMonitor.Start())
                {
                    _localFSChangeDetectionMonitor.Dispose();

                    _localFSChangeDetectionMonitor = null;

                    Trace.TraceError("Failed to Initialize Local FS Change Detection Monitor, FS change detection will take maxmim 180s time to detect fs changes. Please restart application to enable this.");
                }
            }
            else
            {
                Trace.TraceError("{0}", "Failed to set sync root path.");
                return;
            }

            if (_localFSChangeDetectionMonitor != null)
            {
                IDataBaseIO db = DbHelper;
                // Only containers whose IsJobExecPaused is 0 are monitored. For example,
                // containers 5 (0) and 7 (1) give ids [5]. When none qualify, the detector runs
                // but monitors no container.
                var containers = db.ContainerRepository.GetLocalContainersByUserId(userId);
                if (containers.Count() > 0)
                {
                    // not pausing for owned containers
                    var except = containers.Where(x => x.IsJobExecPaused == 0);
                    if (except.Count() > 0)
                    {
                        long[] ids = except.Select(x => x.ContainerId).ToArray();

                        _localFSChangeDetectionMonitor.StartMonitoring(ids);
                    }
                }
            }
        }

        /// <summary>
        ///     Starts the background services i.e. file monitor etc.
        /// </summary>
        private void startBackgroundServices(int projectConcurrencyThreshold)
        {
            // Needs an active user, an active setting with a positive UserId, and a state of
            // NetworkUnAvailable, UnAuthorized or FullyAuthenticated; otherwise nothing changes.
            // Running services are stopped first. The file watcher and detector start unless the
            // setting is OnlineOnly, and the feed watcher starts unless it is DownloadLocally. The
            // job monitor and worker queue start in every case that gets this far.
            IDataBaseIO db = DbHelper;
            User user = db.UserRepository.GetActiveUser();
            UserSetting setting = db.UserSettingRepository.GetActiveUserSetting();
            if (user != null && setting != null && setting.UserId > 0)
            {
                if (_loginState == LoginState.NetworkUnAvailable || _loginState == LoginState.UnAuthorized ||
                    _loginState == LoginState.FullyAuthenticated)
                {
                    stopBackgroundServices();

                    Trace.TraceInformation("Initializing FFS-Framework, starting FileWatcherMonitor, FeedSystemWatcher & JobQueueMonitor...");

                    // With Both, every watcher starts. OnlineOnly skips only the file watcher and
                    // detector, and DownloadLocally skips only the feed watcher. A null value
                    // compares unequal to both codes, so it behaves like Both.
                    if (setting.Ext_Number_1 != (long)DownloadSetting.OnlineOnly.GetHashCode() && setting != null)
                    {
                        FileWatcherMonitor.Instance.StartObserving(setting.LocalPath);
                        FileComparerMonitor.Instance.UnBlock(); // blocked by a download-only setting of an earlier session
                    }
                    else
                    {
                        Log.WriteLog(string.Format("Did not start File watcher monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Critical);
                    }
                    if (setting.Ext_Number_1 != (long)DownloadSetting.DownloadLocally.GetHashCode())
                    {
                        FeedSystemWatcher.Instance.StartObserving(user.UserLastSyncContext);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("Did not start Feed watcher monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Critical);
                    }
                    JobQueueMonitor.Instance.StartObserving();
                    Trace.TraceInformation("Initializing WorkerQueueManager...");
                    WorkerQueueManager.Instance.Start();

                    if (setting.Ext_Number_1 != (long)DownloadSetting.OnlineOnly.GetHashCode() && setting != null)
                    {
                        initializeLocalFSChangeDetector(user.UserId, setting.LocalPath);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("Did not start local file system change detection monitor because Download Settings are : {0}", setting.Ext_Number_1), Severity.Critical);
                    }
                    // The flag is set before the initial scans finish. Those scans run on a
                    // separate task, so the caller does not wait for them.
                    _isInitialized = true;
                    Trace.TraceInformation("Initialization of FFS-Framework completed.");
                    // The first pass compares the sync root, pulls the change set and retries
                    // failed jobs. It skips the local and feed parts by the same download-setting
                    // rules as above.
                    Task.Factory.StartNew(() =>
                        {
                            Trace.TraceInformation("Executing FileComparerMonitor, FeedSystemWatcher & JobQueueMonitor...");
                            if (setting.Ext_Number_1 != (long)DownloadSetting.OnlineOnly.GetHashCode() && setting != null)
                            {
                                FileComparerMonitor.Instance.GetChanges(setting.LocalPath);
                            }
                            if (setting.Ext_Number_1 != (long)DownloadSetting.DownloadLocally.GetHashCode())
                            {
                                FeedSystemWatcher.Instance.GetChangeSet();
                            }
                            JobQueueMonitor.Instance.RetryFailedJobs();
                        });
                }
            }
        }

        /// <summary>
        ///     Stops the background services
        /// </summary>
        private void stopBackgroundServices()
        {
            // Does nothing unless startBackgroundServices has completed. Otherwise it stops the
            // feed watcher, job monitor and worker queue, then stops and disposes the detector,
            // and clears _isInitialized.
            if (!_isInitialized)
            {
                return;
            }
            Trace.TraceInformation("De-Initializing FFS-Framework...");
            // Stop the file watcher
            FeedSystemWatcher.Instance.StopObserving();

            // Stop the job queue monitor
            JobQueueMonitor.Instance.StopObserving();

            WorkerQueueManager.Instance.Stop();

            //Stop Local FS Change Monitoring
            if (_localFSChangeDetectionMonitor != null)
            {
                _localFSChangeDetectionMonitor.Stop();
                SafeDispose(ref _localFSChangeDetectionMonitor);
            }
            _isInitialized = false;
            Trace.TraceInformation("De-Initialization of FFS-Framework completed.");
        }

        protected override void doCleanup()
        {
            // Services and the refresh loop are stopped before the event handlers are detached.
            // The notifier is disposed last.
            stopBackgroundServices();
            if (_s3InfoRefreshCts != null)
                _s3InfoRefreshCts.Cancel();

            EventManager.UserStatusChanged -= onUserStatusChanged;

            EventManager.OnSyncRootFolderChanged -= onSyncRootFolderChanged;

            EventManager.OnSyncRootFolderResetFailed -= onSyncRootFolderResetFailed;

            EventManager.onAutoUpdateUrlChanged -= onAutoUpdateUrlChanged;

            SafeDispose(ref _iconOverlayUpdateNotifier);
        }
        #endregion

        #region SyncFramework Private Members

        /// <summary>
        /// Created once by resetAbortedJobsToPendingState; being non-null is what stops later calls
        /// from requeuing jobs. Disposed in doCleanup.
        /// </summary>
        private IIconOverlayUpdateNotifier _iconOverlayUpdateNotifier;

        /// <summary>
        /// _provider is the details for the Provider for cloud service like S3
        /// </summary>
        private readonly IStorageProvider _provider;

        /// <summary>
        /// _iconOverlayCacheServer is WCF service for icon overlay service
        /// </summary>
        private readonly IconOverlayCacheServer _iconOverlayCacheServer;

        /// <summary>
        /// _localFSChangeDetectionMonitor is the monitor for local file system change detection
        /// </summary>
        private ILocalFSChangeDetectionMonitor _localFSChangeDetectionMonitor;

        /// <summary>
        /// _networkPathAvailabilityMonitor monitors if FFS Root path is availabile.
        /// User may configure root path to some network host or external hard disk because 
        /// of which we may not be able to hit those periodically, this monitor checks that.
        /// </summary>
        private NetworkPathAvailabilityMonitor _networkPathAvailabilityMonitor;

        /// <summary>
        /// _autoUpdater is the automatic updater of the application, scheduled
        /// if updates are enabled in app.config
        /// </summary>
        private IAutoUpdater _autoUpdater;

        /// <summary>
        /// Guards stopBackgroundServices. True only between a completed start and the next stop.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// False until createDatabaseSchema succeeds, and false again after Logout(true) clears the
        /// database. The login methods recreate the schema while it is false.
        /// </summary>
        private bool _isDbInitialized;

        /// <summary>
        /// _isNetworkAvailable is the network availability check flag
        /// </summary>
        private bool _isNetworkAvailable;

        /// <summary>
        /// _isRootNetworkPath flag that represents if root path is network path;
        /// </summary>
        private bool _isRootNetworkPath;

        /// <summary>
        ///     Login State
        /// </summary>
        private LoginState _loginState;

        /// <summary>
        ///     Fail Reason
        /// </summary>
        private string _AuthenticationFailureReason;

        /// <summary>
        /// Set only when the provider reports UserIndefinitelyLockedOut.
        /// </summary>
        private bool _IsAccountLocked;

        private bool _isLoggingOut;

        /// <summary>
        /// Set only by onUserOutOfIP, after its inner logout has run.
        /// </summary>
        private bool _isIPFailure;

        /// <summary>
        /// Keyed by container id. Each value holds the owning account id, bucket name and region
        /// URL. The whole dictionary is replaced when loaded from the saved JSON.
        /// </summary>
        private Dictionary<long, AccountBucketInfo> _usersMappedToAcccounts;

        /// <summary>
        /// Controls the 24-hour refresh loop started by initializeS3InfoForAccount. Cancelled by
        /// the next successful mapping load, by Logout and by doCleanup.
        /// </summary>
        private CancellationTokenSource _s3InfoRefreshCts;

        #endregion
    }
}

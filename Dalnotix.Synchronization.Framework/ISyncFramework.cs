/*
 * Declares the application's sync framework contract. Sign-in comes by password, single sign-on,
 * automatic login or PIN check, and each returns a LoginState. Further members set the local sync
 * root, log out, schedule auto-update, apply proxy settings, update monitors after a download
 * setting change and send log files. Properties expose the login state and failure flags for
 * callers to read.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    ///     FFS Sync Framework: sign in, sync root, background services and settings of the application
    /// </summary>
    public interface ISyncFramework
    {
        #region Properties

        Dictionary<long, AccountBucketInfo> UsersMappedToAccounts { get; }

        string DBKeyForUsersMappedToAcccounts { get; }

        LoginState LoginStatus { get; }

        string AuthenticationFailureReason { get; }

        bool IsAccountLocked { get; }

        bool IsLoggingOut { get; }

        bool IsIPFailure { get; }

        bool IsInitialized { get; }

        string AutoUpdateUrl { get; set; }

        #endregion

        #region Methods

        LoginState AutoLogin();

        LoginState Login(string login, string password, bool isCacheEnabled);

        LoginState LoginViaSSO(string login, string samlResponseOrTokenKey, bool isAutoLogin);

        /// <summary>
        /// The failure message comes back through the out parameter, alongside the returned SSO
        /// info.
        /// </summary>
        ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage);

        LoginState VerifyPIN(string pin);

        void setLocalPath(string localPath);

        void InvokeFullyAuthenticated();

        bool Logout(bool unlink);

        void ScheduleAutoUpdate();

        void ApplyProxySettings();

        void UpdateMonitorsOnDownloadSettingChange(User user, UserSetting setting, long? downloadSetting);

        ILogZipInfo GetLogZipInfo();

        void SendAsyncLogFile(ILogZipInfo AccountIdandProjectId, string output);

        #endregion
    }
}

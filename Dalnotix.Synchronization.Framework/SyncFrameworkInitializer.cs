/*
 * Keeps a single SyncFramework in a static field, created lazily by Start under a lock, and
 * forwards calls to it. The read-only members fall back when no framework exists: DbHelper builds
 * a new DataBaseIO on Metadata.ApplicationDB, Provider yields null, and the two flags yield false.
 * The login, SSO, PIN, local path, authentication and download-setting methods dereference the
 * field directly, so Start must have succeeded before they are called.
 */
using System;
using System.Diagnostics;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.DAL.Common;

namespace Dalnotix.Synchronization.Framework
{
    /// <summary>
    ///     Starts the one FFS Sync Framework of the application and gives access to it
    /// </summary>
    public static class SyncFrameworkInitializer
    {
        /// <summary>
        /// Guards only the creation in Start; the properties and forwarding methods read _framework
        /// without taking it.
        /// </summary>
        private static readonly object _lock = new object();

        private static SyncFramework _framework;

        /// <summary>
        ///     Creates the framework on the first call; later calls return the same framework.
        ///     Returns null if the framework could not be initialized.
        /// </summary>
        public static ISyncFramework Start()
        {
            lock (_lock)
            {
                if (_framework == null)
                {
                    try
                    {
                        _framework = new SyncFramework();
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Failed to initialize FFS-Framework! Error:{0}", ex.Message);
                        Log.WriteLog(ex, Severity.Critical);
                        // _framework stays null after a failed constructor, so a later Start call
                        // tries the construction again.
                        return null;
                    }
                }
                return _framework;
            }
        }

        /// <summary>
        ///     The framework started by Start()
        /// </summary>
        public static ISyncFramework Framework
        {
            get { return _framework; }
        }

        /// <summary>
        ///     Gets a new DbHelper for the application database
        /// </summary>
        public static IDataBaseIO DbHelper
        {
            // Without a framework, each read builds a new DataBaseIO, so JobQueueMonitor and
            // WorkerQueueManager still reach the database before Start.
            get { return _framework != null ? _framework.DbHelper : new DataBaseIO(Metadata.ApplicationDB); }
        }

        /// <summary>
        ///     The storage provider of the framework
        /// </summary>
        public static IStorageProvider Provider
        {
            // WorkerQueueManager.Start hands this value to ProjectQueueManager, so starting it
            // before the framework passes null.
            get { return _framework != null ? _framework.Provider : null; }
        }

        public static bool IsNetworkAvailable
        {
            get { return _framework != null && _framework.IsNetworkAvailable; }
        }

        public static bool IsRootPathAvailable
        {
            get { return _framework != null && _framework.IsRootPathAvailable; }
        }

        public static LoginState Login(string login, string password, bool isCacheEnabled)
        {
            // Unlike Logout, there is no null check: calling this before a successful Start throws
            // NullReferenceException.
            return _framework.Login(login, password, isCacheEnabled);
        }

        public static LoginState LoginViaSSO(string login, string samlResponseOrTokenKey)
        {
            // The framework's LoginViaSSO is always called with false as its third argument.
            return _framework.LoginViaSSO(login, samlResponseOrTokenKey, false);
        }

        public static ISSOClientInfo GetSSOInfo(string login, out string authenticationFailureMessage)
        {
            return _framework.GetSSOInfo(login, out authenticationFailureMessage);
        }

        public static LoginState VerifyPIN(string pin)
        {
            return _framework.VerifyPIN(pin);
        }

        public static void setLocalPath(string localPath)
        {
            _framework.setLocalPath(localPath);
        }

        public static void InvokeFullyAuthenticated()
        {
            _framework.InvokeFullyAuthenticated();
        }

        public static bool Logout(bool unlink)
        {
            // Returns false when no framework exists instead of throwing.
            return _framework != null && _framework.Logout(unlink);
        }

        public static void UpdateMonitorsOnDownloadSettingChange(User user, UserSetting setting, long? downloadSetting)
        {
            _framework.UpdateMonitorsOnDownloadSettingChange(user, setting, downloadSetting);
        }
    }
}

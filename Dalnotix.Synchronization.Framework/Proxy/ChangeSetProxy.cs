using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.Synchronization.Framework.Proxy
{
    /// <summary>
    /// Synchronization Framework proxy for 'changeset' operations.
    /// </summary>
    public class ChangeSetProxy
    {
        /// <summary>
        /// wininet.dll exists only on Windows. Internet calls it only when
        /// OperatingSystem.IsWindows() is true.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(
            out int description,
            int reservedValue);

        /// <summary>
        /// Gets changeset from 'IStorageProvider' for given container and 'lastSyncContext'.
        /// </summary>
        /// <param name="containers">ID(s) for container(s) for which changeset needs to be parsed.</param>
        /// <param name="lastSyncContext">Encrypted value for the latest context value.</param>
        /// <returns>'IChangeSet' instance on successful retrieval of changeset data.</returns>
        public IChangeSet GetChanges(IEnumerable<int> containers, string lastSyncContext)
        {
            try
            {
                // Defaults to 1. Any value other than "1" or "2", including a missing key, keeps
                // 1.
                int activeDBforChangeset = 1;
                if (ConfigurationManager.AppSettings["activeDBforChangeset"] == "1")
                {
                    activeDBforChangeset = 1;
                }
                else if (ConfigurationManager.AppSettings["activeDBforChangeset"] == "2")
                {
                    activeDBforChangeset = 2;
                }

                // The context is decrypted only for this trace line; the provider receives it
                // still encrypted. If decryption throws, the whole call returns null.
                Log.WriteLog(string.Format("Requesting changes for containers ({0}) with context ({1})", string.Join(",", containers), EncryptionHelper.AesDecryption(lastSyncContext, EncryptionKey.SyncContext)), Severity.Trace, true);
                return SyncFrameworkInitializer.Provider.GetChanges(containers, null, lastSyncContext, activeDBforChangeset);
            }
            catch (Exception ex)
            {
                // Every failure is traced and turned into null, so callers must read null as "no
                // changeset".
                Trace.TraceError("Error occured while getting changes in remote fs for containers:{0}! Error Message:{1}", containers == null ? "N/A" : string.Join(",", containers), ex.Message);
                Trace.TraceError(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating the network connectivity
        /// </summary>
        public static bool Internet
        {
            get
            {
                bool isConnected = false;

                try
                {
                    int desc;
                    // Any exception, such as wininet.dll not loading, is swallowed and reported as
                    // not connected.
                    isConnected = OperatingSystem.IsWindows() ? InternetGetConnectedState(out desc, 0) : NetworkInterface.GetIsNetworkAvailable();
                }
                catch{}        

                return isConnected;
            }
        }

    }

}

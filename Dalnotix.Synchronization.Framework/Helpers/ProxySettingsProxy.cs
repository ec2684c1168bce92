/*
 * Copies a saved proxy setting into read-only properties once, at construction, so the user
 * interface reads a snapshot that later changes to the setting object do not alter.
 */
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    /// <summary>
    /// The saved proxy settings as the UI reads them
    /// </summary>
    public sealed class ProxySettingsProxy
    {
        /// <summary>
        /// The setting must not be null; reading its first member would throw a
        /// NullReferenceException.
        /// </summary>
        public ProxySettingsProxy(ProxySetting setting)
        {
            UseDefault = setting.UseDefault;
            ProxyType = setting.ProxyType;
            ProxyServer = setting.ProxyServer;
            ProxyPort = setting.ProxyPort;
            ProxyBypassLocal = setting.ProxyBypassLocal;
            ProxyUsername = setting.ProxyUsername;
            ProxyPassword = setting.ProxyPassword;
            ProxyDomain = setting.ProxyDomain;
        }

        public bool UseDefault { get; private set; }

        public string ProxyType { get; private set; }

        public string ProxyServer { get; private set; }

        /// <summary>
        /// The port stays the string the setting holds; nothing here parses or checks it.
        /// </summary>
        public string ProxyPort { get; private set; }

        public bool ProxyBypassLocal { get; private set; }

        public string ProxyUsername { get; private set; }

        public string ProxyPassword { get; private set; }

        public string ProxyDomain { get; private set; }
    }
}

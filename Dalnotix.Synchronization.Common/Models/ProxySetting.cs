/*
 * Plain holder for outbound proxy settings: whether to use the default proxy, the proxy type,
 * server and port (both as strings), whether to bypass local addresses, and credentials with a
 * domain.
 */
namespace Dalnotix.Synchronization.Common.Models
{
    public class ProxySetting
    {
        public bool UseDefault { get; set; }
        public string ProxyType { get; set; }
        public string ProxyServer { get; set; }
        public string ProxyPort { get; set; }
        public bool ProxyBypassLocal { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
        public string ProxyDomain { get; set; }
    }
}

/*
 * Carries one proxy configuration to EventManager.ProxyAdded handlers, set once in the constructor
 * and read-only afterwards.
 */
using System;

namespace Dalnotix.Synchronization.Common.Eventing
{
  /// <summary>
  /// Data of EventManager.ProxyAdded: the proxy to use (no ProxyType: no proxy)
  /// </summary>
  public class ProxyEventArgs : EventArgs
  {
    /// <summary>
    /// Values are stored as given, with no check: the port stays text and is not parsed here, and
    /// useDefault is kept alongside the explicit server and credential fields.
    /// </summary>
    public ProxyEventArgs(bool useDefault, string proxyType, string proxyServer, string proxyPort, bool proxyBypassLocal, string proxyUsername, string proxyPassword, string proxyDomain)
    {
      UseDefault = useDefault;
      ProxyType = proxyType;
      ProxyServer = proxyServer;
      ProxyPort = proxyPort;
      ProxyBypassLocal = proxyBypassLocal;
      ProxyUsername = proxyUsername;
      ProxyPassword = proxyPassword;
      ProxyDomain = proxyDomain;
    }

    public bool UseDefault { get; private set; }
    public string ProxyType { get; private set; }
    public string ProxyServer { get; private set; }
    public string ProxyPort { get; private set; }
    public bool ProxyBypassLocal { get; private set; }
    public string ProxyUsername { get; private set; }
    public string ProxyPassword { get; private set; }
    public string ProxyDomain { get; private set; }
  }
}

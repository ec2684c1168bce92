using System.ComponentModel;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// The Description strings are the pass keys, so changing one leaves earlier values unreadable.
  /// </summary>
  public enum EncryptionKey
  {
    [Description("LOG")]
    LOG = 1, //used for log files, passwords if any, etc.
    [Description("REG")]
    REG = 2, //used for encrypting user credentials
    [Description("None")]
    None = 3, //means no encryption
    [Description("SyncContext")]
    SyncContext = 4, //used for the sync context given by the server
  }
}

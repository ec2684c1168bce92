namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Members take implicit values from 0 in declaration order, so reordering changes their numbers.
  /// </summary>
  public enum AuthSecurityMode
  {
    Normal,//as is: username/password
    Strong,//normal, but endure encrypted PIN for every request
    TwoStep,//introduce PIN for user credentials
    TwoFactor,//introduce Fingerprint for user credentials
  }
}

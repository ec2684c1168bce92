namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// UserSetting.Ext_Number_1 (the download setting) seen as the mode of synchronization
  /// </summary>
  public enum SynchronizationMode
  {
    /// <summary>
    /// Takes DownloadAndUpload's value, 2, so the two compare equal as numbers.
    /// </summary>
    Auto = DownloadSetting.DownloadAndUpload,//both ways, without asking
  }
}

/*
 * Serializable transfer setting with three values; aliases such as OnlineOnly and
 * DownloadAndFileWatch reuse them.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum DownloadSetting
  {
    DownloadOnly,
    UploadOnly,
    DownloadAndUpload,

    OnlineOnly = DownloadOnly,
    OnlyForDownload = DownloadOnly,
    DownloadLocally = UploadOnly,
    DownloadAndFileWatch = UploadOnly,
    Both = DownloadAndUpload
  }
}

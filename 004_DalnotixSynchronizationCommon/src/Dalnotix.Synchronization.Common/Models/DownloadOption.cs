using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum DownloadSetting
  {
    DownloadOnly,
    UploadOnly,
    DownloadAndUpload
  }
}

using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum ConflictAction
  {
    /// <summary>
    /// Use as a default for controversial scenario
    /// </summary>
    NoAction, 

    UploadLocalVersion,
    DownloadSeverVersion,
    Resubmit,
    Skip,

    /// <summary>
    /// Unset is the same value as NoAction, the default zero.
    /// </summary>
    Unset = NoAction,
  }
}

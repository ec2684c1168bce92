/*
 * Serializable notification outcome; aliases share values, so one switch cannot list both Failed
 * and Retried.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum NotificationStatus
  {
    Success,
    Failed,
    Conflict,
    Ignored,
    PermissionDenied,
    Pending,
    JobCancelledByUser,

    Succeeded = Success,
    Retried = Failed,//a failed job is retried
    Conflicted = Conflict,
    Dismissed = Ignored,
  }
}

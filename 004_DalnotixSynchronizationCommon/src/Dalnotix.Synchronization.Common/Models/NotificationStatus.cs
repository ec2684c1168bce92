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
    PermissionDenied
  }
}

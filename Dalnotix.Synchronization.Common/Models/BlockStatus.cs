/*
 * Serializable two-state flag marking an item as open or blocked.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum BlockStatus
  {
    Open,
    Blocked,
  }
}

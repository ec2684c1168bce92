/*
 * Serializable sync action; Selective aliases SelectiveSyncCreate, value 1.
 */
using System;

namespace Dalnotix.Synchronization.Common.Models
{
  [Serializable]
  public enum SyncAction
  {
    None, 
    SelectiveSyncCreate, 

    Selective = SelectiveSyncCreate,
  }
}

/*
 * A batch of change items, the sync context string returned with them, and a link flag.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IChangeSet
  {
    IEnumerable<IChangeItem> ChangeSet { get; }

    string LastSyncContext { get; }

    bool IsLinked { get; } //both container
  }
}

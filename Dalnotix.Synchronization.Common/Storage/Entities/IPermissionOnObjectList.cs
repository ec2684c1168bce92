/*
 * Wraps a settable sequence of per-object permission entries.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IPermissionOnObjectList
  {
    IEnumerable<IPermissionOnObject> Permissions { get; set; }
  }
}

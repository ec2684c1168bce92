/*
 * Root folders of one container with an error slot; every member is settable.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerFolderTree
  {
    IErrorDetails Error { get; set; }
    int ContainerId { get; set; }
    IEnumerable<IContainerFolder> RootFolders { get; set; }
  }
}

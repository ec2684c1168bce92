/*
 * One page of folders and the number of the next page.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerFolderList
  {
    IEnumerable<IContainerFolder> Folders { get; }
    int NextPage { get; }
  }
}

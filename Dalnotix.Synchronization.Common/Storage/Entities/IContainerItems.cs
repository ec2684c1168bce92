/*
 * One page of a container's folders and documents together, with the next page number.
 */
using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IContainerItems
  {
    IEnumerable<IContainerFolder> Folders { get; }
    IEnumerable<IContainerDocument> Documents { get; }

    int NextPage { get; }    
  }
}

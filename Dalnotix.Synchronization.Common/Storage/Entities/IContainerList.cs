using System.Collections.Generic;

namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  /// <summary>
  /// Container list object which have container objects and total number of containers
  /// </summary>
  public interface IContainerList
  {
    /// <summary>
    /// Containers list
    /// </summary>
    IEnumerable<IContainer> Containers { get; }

    /// <summary>
    /// 0 for no more pages, else returns the next page number
    /// </summary>
    int NextPage { get; }    
  }
}

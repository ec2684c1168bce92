/*
 * Carries one page of containers plus the next page number, filled only from within this assembly.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainerList : IContainerList
	{
		public IEnumerable<IContainer> Containers { get; internal set; }
		public int NextPage { get; internal set; }
	}
}

/*
 * Carries one page of folders and documents together with the next page number, with setters
 * limited to this assembly.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using System.Collections.Generic;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainerItems : IContainerItems
	{
		public IEnumerable<IContainerFolder> Folders { get; internal set; }
		public IEnumerable<IContainerDocument> Documents { get; internal set; }
		public int NextPage { get; internal set; }
	}
}

/*
 * Carries one page of folders and the number of the next page to request.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaContainerFolderList : IContainerFolderList
	{
		public IEnumerable<IContainerFolder> Folders { get; internal set; }
		public int NextPage { get; internal set; }
	}
}

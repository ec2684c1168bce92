/*
 * Holds one batch of change items with its sync context string and link flag, filled only inside
 * this assembly.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using System.Collections.Generic;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaChangeSet : IChangeSet
	{
		public IEnumerable<IChangeItem> ChangeSet { get; internal set; }
		public string LastSyncContext { get; internal set; }
		public bool IsLinked { get; internal set; }
	}
}

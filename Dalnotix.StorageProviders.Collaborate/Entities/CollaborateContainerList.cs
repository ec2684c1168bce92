/*
 * One page of containers plus a NextPage value. Both are set only from this assembly and are read
 * through IContainerList.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainerList : IContainerList
    {
        #region IContainerList Members

        public IEnumerable<IContainer> Containers
        {
            get;
            internal set;
        }

        public int NextPage
        {
            get;
            internal set;
        }

        #endregion

    }
}

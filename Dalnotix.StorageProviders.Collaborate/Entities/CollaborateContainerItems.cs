/*
 * One page of a container's contents, with folders and documents in separate sequences plus a
 * NextPage value. The setters are internal, so only this assembly fills it.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainerItems : IContainerItems
    {

        #region IContainerItems Members

        public IEnumerable<IContainerFolder> Folders
        {
            get;
            internal set;
        }

        public IEnumerable<IContainerDocument> Documents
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

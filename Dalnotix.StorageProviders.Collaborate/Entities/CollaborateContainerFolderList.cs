/*
 * One page of folders for the sync layer, holding the folder sequence and the NextPage value; both
 * are filled only from inside this assembly.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateContainerFolderList : IContainerFolderList 
    {

        #region IContainerFolderList Members

        public IEnumerable<IContainerFolder> Folders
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

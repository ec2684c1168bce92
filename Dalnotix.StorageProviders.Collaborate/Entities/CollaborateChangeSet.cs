/*
 * Result of a change query, holding the changed items, the sync context string and the link flag.
 * All three can be set only from inside this assembly and are read through IChangeSet.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;
using System.Xml.Serialization;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateChangeSet : IChangeSet
    {


        #region IChangeSet members
        public IEnumerable<IChangeItem> ChangeSet
        {
            get;
            internal set;
        }


        public string LastSyncContext
        {
            get;
            internal set;
        }



        public bool IsLinked
        {
            get;
            internal set;
        }
        #endregion
    }
}

/*
 * Holds a sequence of permission entries for IPermissionOnObjectList. The property is publicly
 * settable and starts as null.
 */
using System.Collections.Generic;
using Dalnotix.Synchronization.Common.Storage.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaboratePermissionOnObjectList : IPermissionOnObjectList
    {
        #region IPermissionOnObjectList Members

        public IEnumerable<IPermissionOnObject> Permissions
        {
            get;
            set;
        }

        #endregion



    }
}

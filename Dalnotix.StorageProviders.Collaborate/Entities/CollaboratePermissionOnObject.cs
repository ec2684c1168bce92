/*
 * Converts an SDK permission entry into the sync layer's IPermissionOnObject. The object ID is
 * copied and the permission flags are rebuilt in the common Permission type.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaboratePermissionOnObject : IPermissionOnObject
    {
        #region Private methods

        internal CollaboratePermissionOnObject(PermissionOnObject permissionOnObject)
        {
            ObjectID = permissionOnObject.ObjectID;
            // The seven SDK flags are copied by name into a new common Permission object. Both
            // permissionOnObject and its permission member must be non-null.
            permission = new Dalnotix.Synchronization.Common.Storage.Entities.Permission()
            {
                Read = permissionOnObject.permission.Read,
                Download = permissionOnObject.permission.Download,
                Upload = permissionOnObject.permission.Upload,
                Modify = permissionOnObject.permission.Modify,
                Delete = permissionOnObject.permission.Delete,
                CheckOut = permissionOnObject.permission.CheckOut,
                ChangeTask = permissionOnObject.permission.ChangeTask
            };
        }
        #endregion

        #region Implementation of IPermissionOnObject

        public int ObjectID
        {
            get;
            set;
        }

        public Dalnotix.Synchronization.Common.Storage.Entities.Permission permission
        {
            get;
            set;
        }
        #endregion
    }
}

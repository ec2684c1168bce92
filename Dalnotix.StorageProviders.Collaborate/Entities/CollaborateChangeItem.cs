/*
 * Wraps an SDK ChangeItem from the web API as the synchronization layer's IChangeItem by copying
 * each of its twelve values into a settable property.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using JaldeRio.WebApi.sdk.Entities;
using System.Xml.Serialization;

namespace Dalnotix.StorageProviders.Collaborate.Entities
{
    public class CollaborateChangeItem:IChangeItem
    {
        /// <summary>
        /// Copies the values one by one with no conversion or checks. The item must not be null,
        /// because reading item.ParentID would throw a NullReferenceException.
        /// </summary>
        public CollaborateChangeItem(ChangeItem item)
        {
            ParentID = item.ParentID;
            RootFolderId = item.RootFolderId;
            ParentFolderID = item.ParentFolderID;
            ParentType = item.ParentType;
            ItemId = item.ItemId;
            ItemType = item.ItemType;
            ActivityType = item.ActivityType;
            // The source's LastSyncContext is stored in the lowercase lastsynccontext property, so
            // readers of this object must use that name.
            lastsynccontext = item.LastSyncContext;
            ActionDescription = item.ActionDescription;
            ModifyDateUTCString = item.ModifyDateUTCString;
            HasPermission = item.HasPermission;
            UserId = item.UserId;
        }


        public int ParentID
        {
            get;
            set;
        }

        public int RootFolderId
        {
            get;
            set;
        }

        public int ParentFolderID
        {
            get;
            set;
        }

        public int ParentType
        {
            get;
            set;
        }

        public int ItemId
        {
            get;
            set;
        }

        public int ItemType
        {
            get;
            set;
        }

        public int ActivityType
        {
            get;
            set;
        }

        public string ActionDescription
        {
            get;
            set;
        }

        public string lastsynccontext
        {
            get;
            set;
        }

        /// <summary>
        /// The modification time is kept as the string it arrived as; it is not parsed into a date
        /// here.
        /// </summary>
        public string ModifyDateUTCString
        {
            get;
            set;
        }

        public bool HasPermission
        {
            get;
            set;
        }

        public int UserId
        {
            get;
            set;
        }
    }
}

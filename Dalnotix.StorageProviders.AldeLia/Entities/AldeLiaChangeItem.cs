/*
 * Converts a change record from the JaldeRio SDK into the synchronization layer's IChangeItem. Two
 * source item types are remapped to other item type codes and get rewritten descriptions and a
 * fixed revision; every other record is copied field by field.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;

namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaChangeItem : IChangeItem
	{
		public AldeLiaChangeItem(sdkentities.ChangeItem item)
		{
			// Item type 5 is reported as item type 2 with revision ID 1, and ParentFolderID is
			// taken from RootFolderId. When ActivityType is 1, the description gets an "Album|"
			// prefix, so "X" becomes "Album|X".
			if (item.ItemType == 5)
			{
				ParentID = item.ParentID;
				RootFolderId = item.RootFolderId;
				ParentFolderID = item.RootFolderId;
				ParentType = item.ParentType;
				ItemId = item.ItemId;
				ItemType = 2;
				ActivityType = item.ActivityType;
				UserId = item.UserId;
				ActionDescription = item.ActivityType == 1 ? ("Album|" + item.ActionDescription) : item.ActionDescription;
				ModifyDateUTCString = item.ModifyDateUTCString;
				HasPermission = item.HasPermission;
				ItemRevisionID = 1;
			}
			else if (item.ItemType == 6)
			{
				// Item type 6 is reported as item type 3. Its description is wrapped as "Image|" +
				// description + "|0", ActivityType 3 is rewritten to 2 and other activity values
				// pass through.
				ParentID = item.ParentID;
				RootFolderId = item.RootFolderId;
				ParentFolderID = item.ParentFolderID;
				ParentType = item.ParentType;
				ItemId = item.ItemId;
				ItemType = 3;
				ActivityType = item.ActivityType == 3 ? 2 : item.ActivityType;
				UserId = item.UserId;
				ActionDescription = "Image|" + item.ActionDescription + "|0";
				ModifyDateUTCString = item.ModifyDateUTCString;
				HasPermission = item.HasPermission;
				ItemRevisionID = 1;
			}
			else
			{
				// Only this branch copies IsLatestSet and takes the revision from
				// DocumentRevisionID, so the two remapped branches leave IsLatestSet at 0.
				ParentID = item.ParentID;
				RootFolderId = item.RootFolderId;
				ParentFolderID = item.ParentFolderID;
				ParentType = item.ParentType;
				ItemId = item.ItemId;
				ItemType = item.ItemType;
				ActivityType = item.ActivityType;
				UserId = item.UserId;
				ActionDescription = item.ActionDescription;
				ModifyDateUTCString = item.ModifyDateUTCString;
				HasPermission = item.HasPermission;
				ItemRevisionID = item.DocumentRevisionID;
				IsLatestSet = item.IsLatestSet;
			}
		}
		public int ParentID { get; set; }
		public int RootFolderId { get; set; }
		public int ParentFolderID { get; set; }
		public int ParentType { get; set; }
		public int ItemId { get; set; }
		public int ItemType { get; set; }
		public int ActivityType { get; set; }
		public int UserId { get; set; }
		public string ActionDescription { get; set; }
		public string ModifyDateUTCString { get; set; }
		/// <summary>
		/// The constructor never assigns this, so it stays null until a caller sets it.
		/// </summary>
		public string lastsynccontext { get; set; }
		public bool HasPermission { get; set; }
		public int IsLatestSet { get; set; }
		public int ItemRevisionID { get; set; }
	}
}

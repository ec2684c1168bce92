/*
 * Data shapes for syncing changes. ChangeItem describes one changed item with its parent, folder,
 * revision, activity and user, and it can nest more ChangeItem records through ChangeSet.
 * ChangeRequestItem carries a parent id, an item type and a last sync context. SyncData pairs a
 * PostChanges with a GetChanges, and each of those holds a sequence of BigdataChangeset records
 * and a numeric lastSyncTime.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
	[Serializable]
	public class ChangeItem
	{
	   public int ParentID { get; set; }
	   public int ParentType { get; set; }
	   public int RootFolderId { get; set; }
	   public int ParentFolderID { get; set; }
	   public int ItemId { get; set; }
	   public int ItemType { get; set; }
	   public int DocumentRevisionID { get; set; }
	   public int ActivityType { get; set; }
	   public int FolderType { get; set; }
	   public int UserId { get; set; }
	   /// <summary>
	   /// IsLatestSet is an int here, not a bool; BigdataChangeset holds the same name as a
	   /// nullable int.
	   /// </summary>
	   public int IsLatestSet { get; set; }
	   public string ActionDescription { get; set; }
	   /// <summary>
	   /// The modify time is kept as text rather than a DateTime, so its format is whatever the
	   /// producer writes.
	   /// </summary>
	   public String ModifyDateUTCString { get; set; }
	   public Boolean HasPermission { get; set; }
	   public string LastSyncContext { get; set; }
		/// <summary>
		/// Child records of the same type, so changes can form a tree; the array is null until
		/// assigned.
		/// </summary>
		public ChangeItem[] ChangeSet { get; set; }

        public Album RENTANOAlbum { get; set; }
        
        public Image RENTANOImage { get; set; }
	}

    [Serializable]
    public class ChangeRequestItem
    {
        public int ParentID { get; set; }
	    public int ItemType { get; set; }
	    public string LastSyncContext { get; set; }
    }

    [Serializable]
    public class SyncData
    {
        public PostChanges PostChanges { get; set; }
        public GetChanges GetChanges { get; set; }
    }

    [Serializable]
    public class PostChanges
    {
        public IEnumerable<BigdataChangeset> Objects { get; set; }
        public long lastSyncTime { get; set; }
    }

    [Serializable]
    public class GetChanges
    {
        public IEnumerable<BigdataChangeset> Objects { get; set; }
        public long lastSyncTime { get; set; }
    }

    /// <summary>
    /// Every value-type field is nullable, so a record can leave any of them unset (null) instead
    /// of defaulting to zero; the strings also start null.
    /// </summary>
    [Serializable]
    public class BigdataChangeset
    {
        public Nullable<int> itemId { get; set; }
        public Nullable<byte> itemType { get; set; }
        public Nullable<int> containerId { get; set; }
        public Nullable<byte> containerType { get; set; }
        public Nullable<short> activityType { get; set; }
        public Nullable<int> parentId { get; set; }
        public Nullable<byte> folderType { get; set; }
        public Nullable<int> rootFolderId { get; set; }
        public string pathFolderId { get; set; }
        public string properties { get; set; }
        public string actionDesc { get; set; }
        public Nullable<int> pwAccountId { get; set; }
        public string modifyTS { get; set; }
        public Nullable<int> userId { get; set; }
        public Nullable<int> parentFolderId { get; set; }
        public Nullable<int> IsLatestSet { get; set; }
    }
}

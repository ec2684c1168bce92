/*
 * Data shapes for shared items: a reply with shared documents and folders, a reply whose folders
 * are share recipient rows, a reply listing collaborative share users, and the row types they use.
 * Only ProjectFolderShared and CollaborativeShareUserRecipient are marked Serializable.
 * Collections are a mix of arrays, Lists and IEnumerables, so callers cannot assume indexing or
 * Length on every one.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class GetSharedProjectItemsResponse : ResponseBase
    {
        public Document[] Documents
        {
            get;
            set;
        }

        public Folder[] Folders
        {
            get;
            set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }

        public ShareUserDetails Users
        {
            get;
            set;
        }

        /// <summary>
        /// This flag and the next are ints, not bools, and this class assigns no meaning to
        /// particular values.
        /// </summary>
        public int isProjectDeleted
        {
            get;
            set;
        }
        public int isFolderDeleted
        {
            get;
            set;
        }
    }

    public class GetProjectFolderSharedResponse : ResponseBase
    {
        public Document[] Documents
        {
            get;
            set;
        }

        /// <summary>
        /// Folders here are RENTANOFolderShareRecipient rows, which mix share, folder and project
        /// fields, rather than the Folder objects used in the class above.
        /// </summary>
        public RENTANOFolderShareRecipient[] Folders
        {
            get;
            set;
        }
        public CollaborativeShareUser[] collaborativeShareUsers
        {
            get;
            set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }

        public ShareUserDetails Users
        {
            get;
            set;
        }

        /// <summary>
        /// A List of folder ids kept apart from the Folders array. Nothing here keeps the two
        /// consistent.
        /// </summary>
        public System.Collections.Generic.List<int> folderIDs { get; set; }
    }


    public class GetCollaborativeShareUserResponse : ResponseBase
    {
        public System.Collections.Generic.IEnumerable<CollaborativeShareUser> collaborativeShareUsers { get; set; }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }


    /// <summary>
    /// One flat record that joins a share recipient's fields with the shared folder's fields, the
    /// project name and the recipient's name. Its DateTime members are not nullable, so a date that
    /// is never set reads as DateTime.MinValue.
    /// </summary>
    public class RENTANOFolderShareRecipient
    {
        public int ProjectItemShareRecipientID { get; set; }
        public int ProjectItemShareID { get; set; }
        public string Email { get; set; }
        public string SenderEmail { get; set; }
        public int PWContactID { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int Status { get; set; }
        public int UploadFileCount { get; set; }
        public DateTime LastUploadDate { get; set; }
        public DateTime CreateDate { get; set; }
        public int PermissionCode { get; set; }
        public string Password { get; set; }
        public int PWAccountID { get; set; }
        public int SharedByPWUserID { get; set; }
        public bool ReadFlag { get; set; }
        public DateTime ReadDate { get; set; }
        public int SharedItemID { get; set; }
        public int ProjectFolderID { get; set; }
        public string FolderName { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids, so a row can carry no parent folder value.
        /// </summary>
        public int? ParentFolderID { get; set; }
        public int LevelID { get; set; }
        public User CreatedBy { get; set; }
        public int ChildFolderCount { get; set; }
        public int ChildDocumentCount { get; set; }
        public int DocumentCount { get; set; }
        public int PINProjectID { get; set; }
        public string PathName { get; set; }
        public string PathFolderID { get; set; }
        public bool IncludeInLatestSet { get; set; }
        public bool IsVirtualFolder { get; set; }
        public short FolderType { get; set; }
        public string ParentFolderName { get; set; }
        /// <summary>
        /// A byte rather than a bool, so it can hold values other than 0 and 1.
        /// </summary>
        public byte IsDeleted { get; set; }
        public string ProjectName { get; set; }
		public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    [System.Serializable]
    public class ProjectFolderShared
    {
        /// <summary>
        /// Uses IEnumerable for folders and documents but an array for collaborative users, so only
        /// the users support indexing and Length.
        /// </summary>
        public System.Collections.Generic.IEnumerable<RENTANOFolderShareRecipient> Folders { get; set; }
        public System.Collections.Generic.IEnumerable<Document> Documents { get; set; }
        public ShareUserDetails ShareUserDetails { get; set; }
        public CollaborativeShareUser[] collaborativeShareUsers { get; set; }

    }
   
    [System.Serializable]
    public class CollaborativeShareUserRecipient
    {
        /// <summary>
        /// Wraps just the collaborative share user array.
        /// </summary>
        public CollaborativeShareUser[] collaborativeShareUsers { get; set; }
    }
    
    /// <summary>
    /// Row describing one share: who shared it, the item and project, who received it, and the
    /// share's ids and dates. It is not marked Serializable.
    /// </summary>
    public class CollaborativeShareUser
    {
        public int SharedByPWUserID { get; set; }
        public int ItemCount { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ProjectName { get; set; }
        public string FolderName { get; set; }
        public DateTime CreateDate { get; set; }
        public int ProjectItemID { get; set; }
        public int PINProjectID { get; set; }
        public int ProjectItemType { get; set; }
        public string RecipientFirstName { get; set; }
        public string RecipientLastName { get; set; }
        public string Email { get; set; }  
        public int PWContactID { get; set; }
        public int ProjectItemShareRecipientID { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int ProjectItemShareID { get; set; }
    }

    /// <summary>
    /// Every member is a string, the id-named ones included, so callers must convert them to
    /// numbers themselves.
    /// </summary>
    public class ShareUserInfo
    {        
         public string SharedByPWUserID { get; set; }      
         public string ProjectItemID { get; set; }      
         public string PINProjectID { get; set; }      
         public string Email { get; set; }       
         public string PWContactID { get; set; }       
       
    }

}

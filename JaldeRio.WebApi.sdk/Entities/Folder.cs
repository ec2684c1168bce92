using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side Folder.cs
    /// </summary>
    [Serializable]
    public class Folder
    {
        /// <summary>
        /// Gets or sets the account id : PayPerUsage
        /// </summary>
        public int PWAccountId { get; set; }

        /// <summary>
        /// Gets or sets the Project Folder id
        /// </summary>
        public int ProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the Project Folder Name
        /// </summary>
        public string FolderName { get; set; }


        /// <summary>
        /// Gets or sets the Parent Folder id
        /// </summary> 
        public int ParentFolderID { get; set; }

        /// <summary>
        /// Gets or sets the Parent Folder Name or null
        /// </summary> 
        public string ParentFolderName { get; set; }


        /// <summary>
        /// Gets or sets the Level id
        /// </summary>
        public int LevelID { get; set; }

        /// <summary>
        /// Gets or sets the auditing information
        /// </summary>
        public CreatedByInfo CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the Project folder create date
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the Child Folder count
        /// </summary>
        public int ChildFolderCount { get; set; }

        /// <summary>
        /// Gets or sets the Document count
        /// </summary>
        public int DocumentCount { get; set; }

        /// <summary>
        /// Gets or sets the project id
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the Project path
        /// </summary>
        public string PathName { get; set; }

        /// <summary>
        /// Gets or sets the Path FolderID
        /// </summary>
        public string PathFolderID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptProjectFolderID
        /// </summary>
        public string EncryptProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptParentFolderID
        /// </summary>
        public string EncryptParentFolderID { get; set; }
        /// <summary>
        /// Gets or sets the Encrypted PINProjectID
        /// </summary>
        public string EncryptedPINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the Include In Latest Set flag information for Bom Manager
        /// </summary>
        public bool IncludeInLatestSet { get; set; }

        /// <summary>
        /// Gets or sets the Id collection for Project Folder Path
        /// </summary>
        public int[] PathIdCollection { get; set; }

        /// <summary>
        /// Gets or sets the Name collection for Project Folder Path
        /// </summary>
        public string[] PathNameCollection { get; set; }

        /// <summary>
        /// Gets or sets the virtual status of the folder
        /// </summary>
        public bool IsVirtualFolder { get; set; }

        /// <summary>
        /// Gets or sets the folder type
        /// </summary>
        public short FolderType { get; set; }

        /// <summary>
        /// Gets or sets the shared status
        /// </summary>
        public int IsShared { get; set; }

        /// <summary>
        /// Gets or sets whether the folder is shared
        /// </summary>
        public bool IsSharedFolder { get; set; }

        /// <summary>
        /// Gets or sets the deleted status of the folder
        /// </summary>
        public byte IsDeleted { get; set; }
        /// <summary>
        /// Gets or sets the project extension information
        /// </summary>
        public ProjectExt ProjectExtension { get; set; }
         
        /// <summary>
        /// Gets or sets the project name
        /// </summary>
        public string ProjectName { get; set; }


        /// <summary>
        /// Gets or sets the Status - whether this item is new or not
        /// </summary>
        public bool? IsNew { get; set; }

        /// <summary>
        /// Holds the list of child folders
        /// </summary>
        public IEnumerable<Folder> ChildFolders { get; set; }

        /// <summary>
        /// Gets or sets the error Info from agent , by default it will be null
        /// </summary>
        public ErrorInfo ErrorInfo { get; set; }


        /// <summary>
        /// Gets or sets the Child Document Count
        /// </summary>
        public int ChildDocumentUnpublishCount { get; set; }

        /// <summary>
        /// Gets or sets the createby
        /// </summary>
        public int CreateBy { get; set; }

        /// <summary>
        /// Gets or sets the string to store old folder name for the RFI section in server side 
        /// </summary>
        public string OldFolderName { get; set; }


        /// <summary>
        /// Gets or sets the ProjectNumber
        /// </summary>
        public string ProjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the OrdinalNum
        /// </summary>
        public int OrdinalNum { get; set; }

        /// <summary>
        /// Share-state fields for a folder. Nothing in this class derives them from IsShared or
        /// IsSharedFolder.
        /// </summary>
        public bool IsExpired { get; set; }
        /// <summary>
        /// Int status code, not an enum, so any integer binds.
        /// </summary>
        public int ShareResponseStatus { get; set; }
        /// <summary>
        /// Non-nullable, so "no response yet" cannot be null and reads as DateTime.MinValue.
        /// </summary>
        public DateTime ShareResponseDate { get; set; }
        /// <summary>
        /// Free text carried with the share state; may be null.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the user role id
        /// </summary>
        public int UserRoleID { get; set; }

        /// <summary>
        /// Gets or sets the requested user role id
        /// </summary>
        public int RequestedUserRoleID { get; set; }

        /// <summary>
        /// Holds all the child document count,not considered for unpublish 
        /// </summary>
        public int AllChidDocCount { get; set; }

        /// <summary>
        /// Holds the parents of the folder
        /// </summary>
        public List<string> parents { get; set; }

        /// <summary>
        /// Holds whether the folder is root folder
        /// </summary>
        public bool IsRootFolder { get; set; }
         
    }
    /// <summary>
    /// Contains the Album Properties, Used for Photos and Images
    /// </summary>
    [Serializable]
    public class Album
    {
        /// <summary>
        /// Gets or sets the Project Album id
        /// </summary>
        public int RENTANOProjectAlbumID { get; set; }
        /// <summary>
        /// Gets or sets the AlbumName Name
        /// </summary>
        public string AlbumName { get; set; }

        /// <summary>
        /// Gets or sets the Parent Album id
        /// </summary>
        public int ParentAlbumID { get; set; }

        /// <summary>
        /// Gets or sets the Level id
        /// </summary>
        public int LevelID { get; set; }

        /// <summary>
        /// Gets or sets the Path FolderID
        /// </summary>
        public string PathFolderID { get; set; }

        /// <summary>
        /// Gets or sets the project id
        /// </summary>
        public int PINProjectID { get; set; }
    }

   
    /// <summary>
    /// Top of a folder hierarchy. RootFolders holds the top-level Folder entries, and each Folder
    /// nests its children in ChildFolders, so a full walk is recursive. ChildFolders can be null or
    /// empty at a leaf, so handle both. A Folder's ChildFolderCount and DocumentCount are plain
    /// fields; nothing ties them to the actual size of ChildFolders. Folder.ParentFolderID is a
    /// non-nullable int, so a root shows a number there (0 when unset).
    /// ProjectFolderOpt.ParentFolderID, by contrast, is Nullable&lt;int&gt; and can be null. Map
    /// between the two with care.
    /// </summary>
    [Serializable]
    public class FolderTree
    {
        /// <summary>
        /// Gets or sets the project Id
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Holds the list of root folders
        /// </summary>
        public IEnumerable<Folder> RootFolders { get; set; }

        /// <summary>
        /// Gets or sets the error Info from agent , by default it will be null
        /// </summary>
        public ErrorInfo ErrorInfo { get; set; }
    }
}

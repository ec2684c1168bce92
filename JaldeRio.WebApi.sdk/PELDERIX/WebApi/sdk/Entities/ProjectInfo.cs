using System;

namespace PELDERIX.WebApi.sdk.Entities
{

    public class GetProjectDetailsResponse : ResponseBase
    {

        public ProjectInfo ProjectInfo
        {
            get;
            internal set;
        }
      
    }

    /// <summary>
    /// Upload details; fileSize is a string here, not a number, so callers must format and parse it
    /// themselves.
    /// </summary>
    public class FileUploadInformation
    {  
         public string projectId { get; set; } 
         public int folderId { get; set; } 
         public int storageId { get; set; } 
         public int UploadStatus { get; set; } 
         public string S3FileName { get; set; } 
         public string fileExtension { get; set; } 
         public string fileSize { get; set; } 
         public int userId { get; set; } 
         public int projectDocumentId { get; set; } 
         public int projectDocumentRevisionId { get; set; } 
         public string sessionId { get; set; } 
         public string fileName { get; set; } 
         public int projectDocumentRevisionNo { get; set; } 
         public string filePath { get; set; } 
}

    /// <summary>
    /// One change-log entry; ChangeSet nests more entries of the same type, so a single item can
    /// carry a tree of changes.
    /// </summary>
    public class ChangeItem
    {
        public int ParentID { get; set; } //Projectid

        public int ParentType { get; set; }  // need to set always 1

        public int RootFolderId { get; set; } // Root folder Id  

        public int ParentFolderID { get; set; }// Immediate parent folder ID

        public int ItemId { get; set; } // ID of the folder or document

        public int ItemType { get; set; } // 0 - folder, 1- document

        public int ActivityType { get; set; }// (1-add,4-delete,16-update)

        public string ActionDescription { get; set; } // Actual Log Message

        /// <summary>
        /// The date is kept as a string, so it has to be parsed as UTC, not local time.
        /// </summary>
        public string ModifyDateUTCString { get; set; } // UTC Time - Date of modification or add

        public bool HasPermission { get; set; } // if there is no read permission set it to false otherwise true

        public string LastSyncContext { get; set; } // -- set always "" for single project mode nor for All project mode

        public int PWUserID { get; set; } // Who modified User id

        public ChangeItem[] ChangeSet { get; set; }
    }

    /// <summary>
    /// Request side of ChangeItem; LastSyncContext follows the same rule as on ChangeItem.
    /// </summary>
    public class ChangeRequestItem
    {
        public int ParentID { get; set; } // This is a folder id
        public int ItemType { get; set; } // 0 - folder, 1- document
        public string LastSyncContext { get; set; } // -- set always "" for single project mode nor for All project mode       
    }

    public class ProjectInfo
    {
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public DateTime ProjectStartDate { get; set; }
        public DateTime ProjectEndDate { get; set; }
        public int PINProjectID { get; set; }
        public string ProjectAddress1 { get; set; }
        public string ProjectAddress2 { get; set; }
        public string CountryName { get; set; }
        public string StateName { get; set; }
        public string city { get; set; }
        public string zip { get; set; }
        public ResponseStatus ResponceStatus { get; set; }
        public UserLicenseType UserLicenseType { get; set; }
        public IsFavorite IsFavorite { get; set; }
        public bool EnableNotifyOnDownload { get; set; }
        public UserInfo ProjectOwner { get; set; }
        public bool IsArchived { get; set; }
        public bool IsCabinet { get; set; }

        /// <summary>
        /// Nullable, so a count that was not sent stays null instead of reading as zero.
        /// </summary>
        public int? FolderCount { get; set; }

        public int? DocumentCount { get; set; }

    }

    /// <summary>
    /// Only this entity here is marked Serializable, so only it can go through runtime
    /// serialization.
    /// </summary>
    [Serializable]
    public class UserSystemMapItem
    {
        public int AppID { get; set; }
        public string SystemName { get; set; }
        public int SystemType { get; set; }
        public string APPVersion { get; set; }
        public int OSType { get; set; }
        public string OSVersion { get; set; }
    }

    /// <summary>
    /// Carries only the ResponseBase fields; a rename returns no payload of its own.
    /// </summary>
    public class RenameFolderResponse : ResponseBase
    {
    }

    public class MoveFolderResponse : ResponseBase
    {
    }
}

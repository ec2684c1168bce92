/*
 * Response types that carry document, revision, permission, download-link and share-link results
 * on top of ResponseBase. Most payload setters are internal, so only this assembly fills them and
 * outside callers only read them.
 */
using System.Collections.Generic;


namespace PELDERIX.WebApi.sdk.Entities
{
    public class GetDocumentListResponse : ResponseBase
    {
 
        public Document[] Documents 
        { 
            get; 
            internal set; 
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }

    public class GetDocumentRevisionListResponse : ResponseBase
    {
        public DocumentRevision[] DocumentRevisions
        {
            get;
            internal set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }

    public class GetDocumentDetailsResponse : ResponseBase
    {
        public Document Document
        {
            get;
            internal set;
        }
    }

    public class GetDownloadURLResponse : ResponseBase
    {
        public string DownloadURL
        {
            get;
            internal set;
        }
       
    }    

    /// <summary>
    /// Plain flag set with one boolean per action, and every flag stays false until it is set.
    /// </summary>
    public class Permission
    {
        public bool Read { get; set; }
        public bool Download { get; set; }
        public bool Upload { get; set; }
        public bool Modify { get; set; }
        public bool Delete { get; set; }
        public bool CheckOut { get; set; }
        public bool ChangeTask { get; set; }
    }

    /// <summary>
    /// Ties one ObjectID to its flag set and is the element type of
    /// GetMultiplePermissionResponse.Permissions.
    /// </summary>
    public class PermissionOnObject
    {
        public int ObjectID { get; set; }
        public Permission permission { get; set; }
    }

    public class GetPermissionResponse : ResponseBase
    {
        public Permission Permission
        {
            get;
            internal set;
        }
    }


    public class GetMultiplePermissionResponse : ResponseBase
    {
        /// <summary>
        /// Unlike the other payloads here, this setter is public, so code outside the assembly can
        /// assign it; it is null until assigned.
        /// </summary>
        public IEnumerable<PermissionOnObject> Permissions { get; set; }
    }

    public class GetShareLinkResponse : ResponseBase
    {
        public Document[] Documents
        {
            get;
            internal set;
        }
    }


    }

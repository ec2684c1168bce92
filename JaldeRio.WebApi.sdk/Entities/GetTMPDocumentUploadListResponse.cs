/*
 * Replies for temporary upload listings: one with uploads and bulk upload statuses, one with a
 * page of upload sessions, and one with a single session. Members are set only within the SDK's
 * assembly, and only the first class is marked Serializable.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetTMPDocumentUploadListResponse : ResponseBase
    {
        public TMPProjectDocumentUpload[] Documents
        {
            get;
            internal set;
        }

        /// <summary>
        /// Holds the same element type as Documents but as a separate IList. This class does not
        /// keep the two in step.
        /// </summary>
        public IList<TMPProjectDocumentUpload> DocumentUploads
        {
            get;
            internal set;
        }

        public IList<KloudlessFileUploads> KloudlessFileUploads
        {
            get;
            internal set;
        }

        public IList<FileUploadBulkStatus> FileUploadBulkStatusList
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

    public class GetTMPDocumentUploadSessionListResponse : ResponseBase
    {
        public TMPProjectDocumentUploadSession[] Documents
        {
            get;
            internal set;
        }
        public PageRange PageRange { get; internal set; }

    }

    public class GetTMPDocumentUploadSessionResponse : ResponseBase
    {
        /// <summary>
        /// Despite the plural name, this property holds one session object, not an array.
        /// </summary>
        public TMPProjectDocumentUploadSession Documents
        {
            get;
            internal set;
        }
    }
}

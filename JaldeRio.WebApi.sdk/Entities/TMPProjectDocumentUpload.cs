/*
 * Describes one file in an upload session before it becomes a temporary document: SessionID groups
 * it with other uploads, TMPDocumentUploadID matches the same field on TMPProjectDocument, and the
 * project, folder and storage IDs say where it goes.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class TMPProjectDocumentUpload
    {
        #region Public Properties

        public Int64 SessionID { get; set; }
        public Int32 TMPDocumentUploadID { get; set; }
        public string DocumentName { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string Discipline { get; set; }
        public int CreateBy { get; set; }
        public Int32 PINProjectID { get; set; }
        public Int32 ProjectFolderID { get; set; }
        public Int32 StorageID { get; set; }
        public Int32 UploadStatus { get; set; }
        public String FileSize { get; set; }

        /// <summary>
        /// PickUpStatus and UpdatedStatus are separate integer states beside UploadStatus; their
        /// codes are not defined in this class.
        /// </summary>
        public int PickUpStatus { get; set; }
        public int UpdatedStatus { get; set; }

        public DateTime CreateDate { get; set; }
        public PublishOptions UserChoice { get; set; }

        public String FolderName { get; set; }
        public String ProjectName { get; set; }
        
        public String ThumbnailUrl { get; set; }
        #endregion
    }
}

/*
 * Holds one temporary project document row, tying an upload session and upload record (SessionID,
 * TMPDocumentUploadID) to project, folder, storage, revision and page data. Its converted outputs
 * sit in convertedDocs as TMPProjectDocumentConverted items, which point back through their own
 * TMPDocumentID. The class is marked [Serializable], so binary serialization walks every field,
 * including CheckedBy, convertedDocs and DocumentDiscipline.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class TMPProjectDocument
    {
        #region Public Properties

        public long SessionID { get; set; }
        public Int32 TMPDocumentID { get; set; }
        public Int32 TMPDocumentUploadID { get; set; }
        public string DocumentName { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string Discipline { get; set; }
        public string RevisionName { get; set; }
        public Int32 IndexCreateBy { get; set; }
        public Int32 CreateBy { get; set; }
        public Int32 IndexType { get; set; }
        public Int32 RevisionNumber { get; set; }
        public Int32 RotationAngle { get; set; }
        public Int32 PINProjectID { get; set; }
        public Int32 ProjectFolderID { get; set; }
        public Int32 StorageID { get; set; }
        public Int32 UploadStatus { get; set; }
        public String FileSize { get; set; }
        
        public int PublishStatus { get; set; }//0-Unpublished 1-Published
        public DateTime CreateDate { get; set; }
        public DateTime RevisionDate { get; set; }
        public string DocumentDesc { get; set; }
        public User CheckedBy { get; set; }
        public int DocumentType { get; set; }
        public int TotalPageCount { get; set; }
        public int CurrentPageNo { get; set; }
        public string CustomSheetName { get; set; }
        
        
        public IList<TMPProjectDocumentConverted> convertedDocs { get; set; }
        public string ThumbNailDownloadURL { get; set; }
        public string CrappedZoomImgURL { get; set; }
        public string ImageServerImgURL { get; set; }
        public string SheetName { get; set; }
        public string ViewableFileName { get; set; }
        public string ExtractedSheetName { get; set; }
        public bool pendingSession { get; set; }
        public DateTime currDate { get; set; }
        public RENTANOViewerType ViewerFlag { get; set; }

        public bool IncludeInLatestSet { get; set; }
        public double OrdinalNum { get; set; }


        /// <summary>
        /// Sets nothing, so both lists and all strings start null and each DateTime field holds
        /// DateTime.MinValue until a caller assigns it; check convertedDocs and DocumentDiscipline
        /// for null before adding to them.
        /// </summary>
        public TMPProjectDocument()
            : base()
        {

        }
        public bool IsDeleted { get; set; }
        public bool IsMultipagedDocument { get; set; }

        public List<DocumentDiscipline> DocumentDiscipline { get; set; }
        public bool IsDisciplineEnabled { get; set; }

        #region File Location Error Details
        /// <summary>
        /// Paired with ErrorMessage to report a file location failure for this document; the
        /// meaning of each flag value is not defined in this class.
        /// </summary>
        public Int32 ErrorFlag { get; set; }
        public string ErrorMessage { get; set; }
        #endregion

        #endregion
    }
}

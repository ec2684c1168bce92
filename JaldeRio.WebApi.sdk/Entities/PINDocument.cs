using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
   
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side PINDocument.cs
    /// </summary>
    [System.Serializable]
    public class PINDocument
    {
        /// <summary>
        /// Ids in this class are strings, while most other entities use int. Convert explicitly
        /// when moving values across.
        /// </summary>
        public bool IsPinned { get; set; }
        public string SheetName { get; set; }
        /// <summary>
        /// A string rather than a bool, so any text binds; compare values as strings.
        /// </summary>
        public string Selected { get; set; }
        /// <summary>
        /// DocumentRevisionId and DocumentRefRevisionId are separate ids; either may be null.
        /// </summary>
        public string DocumentRevisionId { get; set; }
        public string DocumentRefRevisionId { get; set; }
        public string DocumentId { get; set; }
        /// <summary>
        /// Casing "PinProjectId" differs from PINProjectID on other classes; keep it as it stands
        /// for name binding.
        /// </summary>
        public string PinProjectId { get; set; }
        public int RevisionNumber { get; set; }
        public int OrdinalNumber { get; set; }
        /// <summary>
        /// Spelled IsShortCut here but IsShortcut on OtherRevisionInfo; name-based binding treats
        /// them as different members.
        /// </summary>
        public bool IsShortCut { get; set; }
        public int FolderType { get; set; }
        public string FolderPath { get; set; }
        public int RotationAngle { get; set; }
        /// <summary>
        /// IsPasswordProtected and IsAuthenticated are independent flags, and both default to
        /// false.
        /// </summary>
        public bool IsPasswordProtected { get; set; }
        public bool IsAuthenticated { get; set; }
    }

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications. 
    /// Mirrored from server side DocumentPageInfo.cs
    /// </summary>
    [System.Serializable]
    public class DocumentPageInfo
    {
        /// <summary>
        /// Gets or sets the Document Revision Encrypted ProjectDocumentID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the Page Number
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the IsPinned Flag to identify the One Page Doc
        /// </summary>
        public bool IsOnePageDoc { get; set; }

        /// <summary>
        /// A string here, while PINProjectID and DocumentRevisionID beside it are ints.
        /// </summary>
        public string ProjectDocumentID { get; set; }

        public int PINProjectID { get; set; }

        /// <summary>
        /// Int form of the revision id. ID above is a separate string, not derived from this.
        /// </summary>
        public int DocumentRevisionID { get; set; }
    }

    /// <summary>
    /// Mirrored from server side OtherRevisionInfo.cs
    /// </summary>
    [System.Serializable]
    public class OtherRevisionInfo
    {
        /// <summary>
        /// Ids are strings; RowNumber and position are ints filled independently of them.
        /// </summary>
        public string DocumentName { get; set; }
        public string DocumentRevisionId { get; set; }
        public string DocumentId { get; set; }
        public string RefDocumentRevisionId { get; set; }
        public string ProjectFolderId { get; set; }
        public int RowNumber { get; set; }
        public int FolderType { get; set; }
        /// <summary>
        /// Lowercase name must stay as it is for name-based binding.
        /// </summary>
        public int position { get; set; }
        public bool IsShortcut { get; set; }
    }

    /// <summary>
    /// Mirrored from server side DocumentPasswordProcessInfoReturnObject.cs
    /// </summary>
    [System.Serializable]
    public class DocumentPasswordProcessInfoReturnObject
    {
        /// <summary>
        /// ResponseType is an enum of ProtectedDocResponseType. The document and the two flags are
        /// set separately.
        /// </summary>
        public ProtectedDocResponseType ResponseType { get; set; }
        /// <summary>
        /// Null unless the server attaches the document.
        /// </summary>
        public Document objProjectDocument { get; set; }
        /// <summary>
        /// Independent bools, both false by default. One being true does not imply the other.
        /// </summary>
        public bool ProcessDone { get; set; }
        public bool PasswordFoundAndMatched { get; set; }
    }

    /// <summary>
    /// Mirrored from server side ProjectDocumentRevisionExt.cs
    /// </summary>
    [System.Serializable]
    public class ProjectDocumentRevisionsExt
    {
        /// <summary>
        /// Per-revision counts; each reads 0 when not filled.
        /// </summary>
        public int DocumentRevisionID { get; set; }
        public int PINProjectID { get; set; }
        public int PunchCount { get; set; }
        public int RFICount { get; set; }
        public int SubmittalCount { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications. 
    /// Mirrored from server side DocumentAnnotation.cs
    /// </summary>
    public class DocumentAnnotation
    {
        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        public int DocumentAnnotationID { get; set; }

        /// <summary>
        /// Gets or sets the DocumentRevisionID
        /// </summary>
        public int DocumentRevisionID { get; set; }

        /// <summary>
        /// Gets or sets the RefDocumentRevisionID
        /// </summary>
        public int RefDocumentRevisionID { get; set; }

        /// <summary>
        /// Gets or sets the DocumentName
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the PINProjectID
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the ObjectID
        /// </summary>
        public int ObjectID { get; set; }

        /// <summary>
        /// Gets or sets the ObjectType
        /// </summary>
        public int ObjectType { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted DocumentAnnotationID
        /// </summary>
        public string EncryptedDocumentAnnotationID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedDocumentRevisionID
        /// </summary>
        public string EncryptedDocumentRevisionID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedRefDocumentRevisionID
        /// </summary>
        public string EncryptedRefDocumentRevisionID { get; set; }
        /// <summary>
        /// Gets or sets the EncryptedObjectID
        /// </summary>
        public string EncryptedObjectID { get; set; }

        /// <summary>
        /// Gets or sets the Additional Client Data
        /// </summary>
        public string AdditionalData { get; set; }

        /// <summary>
        /// Gets or sets the Annotation Name
        /// </summary>
        public string AnnotationName { get; set; }

        /// <summary>
        /// Gets or sets the Page Number
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// Gets or sets the Is IsDeleted Flag
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the CreateBy
        /// </summary>
        public int CreateBy { get; set; }

        /// <summary>
        /// Gets or sets the CreatedByName
        /// </summary>
        public string CreatedByName { get; set; }

        /// <summary>
        /// Gets or sets the CreateDate
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the ModifyBy
        /// </summary>
        public int ModifyBy { get; set; }

        /// <summary>
        /// Gets or sets the ModifyDate
        /// </summary>
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// Gets or sets the MarkupData
        /// </summary>
        public string MarkupData { get; set; }

        /// <summary>
        /// Gets or sets the Image Count
        /// </summary>
        public int ImageCount { get; set; }


        /// <summary>
        /// Gets or sets the ProjectFolderID#R-5558
        /// </summary>
        public int ProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedProjectFolderID#R-5558
        /// </summary>
        public string EncryptedProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the AssigneePWUserID#R-5558
        /// </summary>
        public int AssigneePWUserID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedAssigneePWUserID#R-5558
        /// </summary>
        public string EncryptedAssigneePWUserID { get; set; }


        /// <summary>
        /// Gets or sets the TitleDescription#R-5558
        /// </summary>
        public string TitleDescription { get; set; }

        /// <summary>
        /// Gets or sets the ShortDescription#R-5558
        /// </summary>
        public string ShortDescription { get; set; }

        /// <summary>
        /// Gets or sets the PunchDescription#R-5558
        /// </summary>
        public string PunchDescription { get; set; }

        /// <summary>
        /// Gets or sets the DueDate#R-5558
        /// </summary>
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Gets or sets the DueDays#R-5558
        /// </summary>
        public int DueDays { get; set; }


        /// <summary>
        /// Gets or sets the RFIID#R-5557
        /// </summary>
        public int RFIID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedRFIID#R-5557
        /// </summary>
        public string EncryptedRFIID { get; set; }



        /// <summary>
        /// Gets or sets the RFIDetailID#R-5557
        /// </summary>
        public int RFIDetailID { get; set; }

        /// <summary>
        /// Gets or sets the EncryptedRFIDetailID#R-5557
        /// </summary>
        public string EncryptedRFIDetailID { get; set; }



        /// <summary>
        /// Gets or sets the RFINumber , #R-5557
        /// </summary>
        public string RFINumber { get; set; }

        /// <summary>
        /// Gets or sets the ContractDueDate#R-5557
        /// </summary>
        public DateTime ContractDueDate { get; set; }

        /// <summary>
        /// Gets or sets the ContractDueDays#R-5557
        /// </summary>
        public int ContractDueDays { get; set; }

        /// <summary>
        /// Gets or sets the LastRFIActivity#R-5557
        /// </summary>
        public int LastRFIActivity { get; set; }


        /// <summary>
        /// Gets or sets the StatusChangedDate#R-5557
        /// </summary>
        public DateTime StatusChangedDate { get; set; }

        /// <summary>
        /// Gets or sets the IsDraft#R-5557
        /// </summary>
        public bool IsDraft { get; set; }

        /// <summary>
        /// Gets or sets the Status #R-5557 0-Draft,1-InProgress ,2-Closed 
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets the Rotation Angle
        /// </summary>
        public int RotationAngle { get; set; }
    }

    /// <summary>
    /// Mirrored from server side SignedUrl.cs
    /// </summary>
    public class SignedUrl
    {
        /// <summary>
        /// Three independent URLs; any one can be null while the others are set.
        /// </summary>
        public string OriginalFileUrl { get; set; }
        public string ThumbnailUrl { get; set; }
        public string StampsizeUrl { get; set; }
    } 

    /// <summary>
    /// Mirrored from server side ProjectDocumentRevisionPageInfo.cs
    /// </summary>
    public class ProjectDocumentRevisionPageInfo
    {
        /// <summary>
        /// One row per page range. Nothing here checks that StartPageRange is not greater than
        /// EndPageRange.
        /// </summary>
        public int PagewiseRotationID { get; set; }
        public int  PINProjectID { get; set; }
        public int  DocumentRevisionID { get; set; }
        public int  StartPageRange { get; set; }
        public int  EndPageRange { get; set; }
        public int  CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public int  VCStatus { get; set; }
        /// <summary>
        /// RotationAngle is an int. Other classes in this file also carry RotationAngle as int.
        /// </summary>
        public int RotationAngle { get; set; }
        /// <summary>
        /// SheetCount is a plain field, not computed from the page range.
        /// </summary>
        public int SheetCount { get; set; }

        /// <summary>
        /// Lowercase decimal names; keep them as they are for name-based binding.
        /// </summary>
        public decimal width { get; set; }
        public decimal height { get; set; }
        public int EnqueStatus { get; set; }
    } 

    /// <summary>
    /// Two independent sequences. Nothing here checks that they are non-null, of equal length, or
    /// paired by position.
    /// </summary>
    [System.Serializable]
    public class PrintCartProjectIDWithFolderID
    {
        /// <summary>
        /// Gets or sets the PIN Project Id
        /// </summary>
        public IEnumerable<int> pinProjectIds { get; set; }
        /// <summary>
        /// Gets or sets the FolderIds
        /// </summary>
        public IEnumerable<int> FolderIds { get; set; }
    }
}

using System;

namespace JaldeRio.WebApi.sdk.Entities
{

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side DocumentMarkup.cs
    /// </summary>
    public class DocumentMarkup
    {
        /// <summary>
        /// Gets or sets the DocumentMarkupID
        /// </summary>
        public int DocumentMarkupID { get; set; }
        /// <summary>
        /// Gets or sets the EncryptedDocumentMarkupID
        /// </summary>
        public string EncryptedDocumentMarkupID { get; set; }
        /// <summary>
        /// Gets or sets the DocumentRevisionID
        /// </summary>
        public int DocumentRevisionID { get; set; }
        /// <summary>
        /// Gets or sets the EncryptedDocumentRevisionID
        /// </summary>
        public string EncryptedDocumentRevisionID { get; set; }
        /// <summary>
        /// Gets or sets the RevisionNumber
        /// </summary>
        public int RevisionNumber { get; set; }
        /// <summary>
        /// Gets or sets the ProjectDocumentID
        /// </summary>
        public int ProjectDocumentID { get; set; }
        /// <summary>
        /// Gets or sets the PINProjectID
        /// </summary>
        public int PINProjectID { get; set; }
        /// <summary>
        /// Gets or sets the EncryptedPINProjectID
        /// </summary>
        public string EncryptedPINProjectID { get; set; }
        /// <summary>
        /// Gets or sets the MarkupTitle
        /// </summary>
        public string MarkupTitle { get; set; }
        /// <summary>
        /// Gets or sets the MarkupData
        /// </summary>
        public string MarkupData { get; set; }
        /// <summary>
        /// Gets or sets the MarkupJsonData
        /// </summary>
        public string MarkupJsonData { get; set; }
        /// <summary>
        /// Gets or sets the HyperlinkExists
        /// </summary>
        public bool HyperlinkExists { get; set; }
        /// <summary>
        /// Gets or sets the HyperlinkCount
        /// </summary>
        public int HyperlinkCount { get; set; }
        /// <summary>
        /// Gets or sets the HyperlinkUIDs
        /// </summary>
        public string HyperlinkUIDs { get; set; }
        /// <summary>
        /// Gets or sets the MarkupUIds
        /// </summary>
        public string MarkupUIds { get; set; }
        /// <summary>
        /// Gets or sets the IsLocked
        /// </summary>
        public bool IsLocked { get; set; }
        /// <summary>
        /// Gets or sets the MarkupPassword
        /// </summary>
        public string MarkupPassword { get; set; }
        /// <summary>
        /// Gets or sets the CreateBy
        /// </summary>
        public int CreateBy { get; set; }
        /// <summary>
        /// Gets or sets the CreateDate
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Gets or sets the ModifyDate
        /// </summary>
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// Gets or sets the CreatedByName
        /// </summary>
        public string CreatedByName { get; set; }
        /// <summary>
        /// Gets or sets the PageNo
        /// </summary>
        public int PageNo { get; set; }
        /// <summary>
        /// Gets or sets the IsPublic
        /// </summary>
        public bool IsPublic { get; set; }
        /// <summary>
        /// Gets or sets the XResolution
        /// </summary>
        public int XResolution { get; set; }
        /// <summary>
        /// Gets or sets the YResolution
        /// </summary>
        public int YResolution { get; set; }
        /// <summary>
        /// Gets or sets the RotationAngle
        /// </summary>
        public int RotationAngle { get; set; }
        /// <summary>
        /// Gets or sets the IsDeleted
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Gets or sets the EncryptedCreateBy
        /// </summary>
        public string EncryptedCreateBy { get; set; }
    }

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side AnnotationAddSave.cs
    /// </summary>

    [Serializable]
    public class AnnotationAddSave
    {
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public string En_ObjectAnnotationID { get; set; }

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int ObjectAnnotationID { get; set; }

        /// <summary>
        /// Gets or sets the En_ObjectID
        /// </summary>
        public string En_ObjectID { get; set; }

        /// <summary>
        /// Gets or sets the En_PINProjectID
        /// </summary>
        public string En_PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the Object Type (Document/Folder)
        /// </summary>
        public int ObjectType { get; set; }

        /// <summary>
        /// Gets or sets the En_SecondaryObjectID
        /// </summary>
        public string En_SecondaryObjectID { get; set; }

         

        /// <summary>
        /// Gets or sets thePage Number
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// Gets or sets the Annotation Counter
        /// </summary>
        public int AnnotationCount { get; set; }

        /// <summary>
        /// Gets or sets the RefObjectId
        /// </summary>
        public int RefObjectId { get; set; }

        /// <summary>
        /// Gets or sets the RefObjectType
        /// </summary>
        public int RefObjectType { get; set; }

        /// <summary>
        /// Gets or sets the ClientRefID
        /// </summary>
        public int ClientRefID { get; set; }


        /// <summary>
        /// Gets or sets the Hyperlink Count
        /// </summary>
        public int HyperlinkCount { get; set; }

        /// <summary>
        /// Gets or sets the Hyperlink Height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the Hyperlink Width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the Hyperlink IsPublic
        /// </summary>
        public int IsPublic { get; set; }

        /// <summary>
        /// Gets or sets the Hyperlink IsLocked
        /// </summary>
        public int IsLocked { get; set; }


        /// <summary>
        /// Gets or sets the Hyperlink IsExist
        /// </summary>
        public int HyperlinkExist { get; set; }

        /// <summary>
        /// Gets or sets the AnnotationName
        /// </summary>
        public string AnnotationName { get; set; }

        /// <summary>
        /// Gets or sets the AnnotationJson
        /// </summary>
        public string AnnotationJson { get; set; }


        /// <summary>
        /// Gets or sets the OriginalFileName
        /// </summary>
        public string OriginalFileName { get; set; }


        /// <summary>
        /// Gets or sets the RotationAngle
        /// </summary>
        public int RotationAngle { get; set; }
    }
}

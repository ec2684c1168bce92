/*
 * Carries one document revision's data between the SDK and its callers as a plain property bag,
 * with no logic of its own. Many numeric IDs have a string twin named Encrypted..., Encrypt... or
 * Encrpted..., and several Is...Changed flags sit beside Prev... values so an edit can carry both
 * old and new state. Only DocumentName carries a validation rule, and only RowNumber is renamed on
 * the JSON wire.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Marks the type for runtime serialization, so class-typed members such as RevisedByInfo,
    /// CheckedByInfo and ProjectExt must be serializable too, or binary serialization of a Document
    /// throws.
    /// </summary>
    [Serializable]
    public class Document
    {
        public int ProjectFolderID { get; set; }
        public int PINProjectID { get; set; }
        public string EncryptedPINProjectID { get; set; }
        public string EncryptedProjectDocumentID { get; set; }
        /// <summary>
        /// Held as an int rather than a bool, like IsLatestSet, DoDocUpdate and DoRevUpdate;
        /// nothing here limits the value to 0 or 1.
        /// </summary>
        public int IsLatestRevision { get; set; }
        public int PWAccountID { get; set; }
        public int ProjectDocumentID { get; set; }
        public int CurrentCheckOutStatus { get; set; }
        public int RotationAngle { get; set; }
        public string Password { get; set; }
        public string DocumentTitle { get; set; }
        public string DocumentDesc { get; set; }

        /// <summary>
        /// Checked only when DataAnnotations validation runs, as in model binding or Validator; by
        /// default null, empty and whitespace-only names fail, while plain construction enforces
        /// nothing.
        /// </summary>
        [Required]
        public string DocumentName { get; set; }

        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string Filesize { get; set; }
        public int UploadStatus { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue; RevisionDateText below is a
        /// separate string that no code here keeps in step with it.
        /// </summary>
        public DateTime RevisionDate { get; set; }
        public string RevisionDateText { get; set; }
        public int RevisionNumber { get; set; }
        public RevisedByInfo RevisedBy { get; set; }
        public CheckedByInfo CheckedBy { get; set; }

        public bool IsMarkupExists { get; set; }
        public int MarkupCount { get; set; }
        public int PrivateMarkupCount { get; set; }

        public string PathName { get; set; }
        public string PathFolderID { get; set; }
        public string ShareLink { get; set; }
        public string DownLoadUrl { get; set; }

        public string ParentFolderName { get; set; }
        /// <summary>
        /// Two separate arrays; nothing here ties their lengths or order together, so code pairing
        /// an ID with a name by index must check both lengths.
        /// </summary>
        public int[] PathIdCollection { get; set; }
        public string[] PathNameCollection { get; set; }
        public int RefDocumentRevisionID { get; set; }
        public int DocumentRevisionID { get; set; }
        public int LastDocumentRevisionID { get; set; }
        public int StorageID { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public int CreateBy { get; set; }
        public int DuplicateAction { get; set; }
        public int HeaderId { get; set; }
        public string RevisionName { get; set; }
        public string Discipline { get; set; }
        public bool IncludeInLatestSet { get; set; }
        public int IsLatestSet { get; set; }
        public int TMPDocumentUploadID { get; set; }
        public int TMPDocumentID { get; set; }
        public int SessionID { get; set; }
        public string EncryptDocumentID { get; set; }
        public string SheetName { get; set; }
        public string ThumbNailDownloadURL { get; set; }
        public string CrappedZoomImgURL { get; set; }
        public string EncryptDocumentRevisionID { get; set; }
        public string EncryptProjectFolderID { get; set; }
        public bool IsDocNameChanged { get; set; }
        public bool IsRevNameChanged { get; set; }
        public bool IsDisciplineChanged { get; set; }
        public bool IsRevDateChanged { get; set; }
        public int DoDocUpdate { get; set; }
        public int DoRevUpdate { get; set; }
        public int UserID { get; set; }

        public string PrevDocumentName { get; set; }

        /// <summary>
        /// Nullable, unlike RevisionDate, so a missing previous date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? PrevRevisionDate { get; set; }

        public bool IsRevisionDateChanged { get; set; }
        public bool IsDescriptionChanged { get; set; }
        public bool IsIncludeInLatestDrawingsChanged { get; set; }
        public bool PrevIncludeInLatestDrawings { get; set; }
        public string SheetDescription { get; set; }
        /// <summary>
        /// A byte here, whereas Photo and PunchAttachment use int and Punch uses bool, so copying
        /// the flag between these types needs a conversion.
        /// </summary>
        public Byte IsDeleted { get; set; }
        public bool pendingSession { get; set; }

        public int TotalPages { get; set; }

        public string EncrptedRefDocumentRevisionID { get; set; }

        public string SolrID { get; set; }
        /// <summary>
        /// Doubles, while Photo.OrdinalNum is an int, so fractional ordinals can be held here but
        /// not on Photo.
        /// </summary>
        public double OrdinalNum { get; set; }
        public double NewOrdinalNum { get; set; }

        public string errorMsg { get; set; }
        /// <summary>
        /// Maps the JSON key RowNum to RowNumber in both directions; renaming the property leaves
        /// the wire unchanged, but removing the attribute would stop RowNum from binding.
        /// </summary>
        [JsonProperty("RowNum")]
        public long RowNumber { get; set; }
        public string OriginalFilesize { get; set; }
        public ProjectExt ProjectExtension { get; set; }

        public string ProjectName { get; set; }


        public int NewDocumentID { get; set; }
        public int NewRevisionNum { get; set; }
        public string ConvertedDocName { get; set; }
        public bool IsLastFile { get; set; }
        public bool IsPublished { get; set; }
        public RENTANOViewerType ViewerFlag { get; set; }

        public string EncrpytedUserID { get; set; }

        public string RevisionRemarks { get; set; }

        public VCStatusType VCStatus { get; set; }

        public int IsPasswordProtectedFile { get; set; }

        public int IsDocPasswordProtected { get; set; }

        public string PdfDimention { get; set; }

        public int OCRStatus { get; set; }

        public int AutohyperlinkCount { get; set; }

        public int CurrentPage { get; set; }

        public string AllPageSizes { get; set; }
        /// <summary>
        /// Width and Height are text, not numbers, so any arithmetic on them needs parsing first.
        /// </summary>
        public string Width { get; set; }

        public String Height { get; set; }

        public int SelectedFolderID { get; set; }

        public int BucketType { get; set; }

        public string BucketAccountId { get; set; }
    }
}

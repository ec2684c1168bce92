/*
 * Carries one punch item with its assignee, recipients, comments, attachments, tracking history
 * and linked document location. Dates are stored as DateTime values, and each ...String property
 * formats one of them on every read: the Date variants use the dd MMM yyyy pattern and the Time
 * variants use Constants.UITimeFormatPST. Those computed properties have no setter, so they cannot
 * be bound from input. Many int IDs have an Encrypted... string twin that no code here derives.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class Punch
    {
        public int PunchID { get; set; }
        public int PINProjectID { get; set; }
        public int ProjectDocumentID { get; set; }
        public int DocumentRevisionID { get; set; }
        public int PunchTitleID { get; set; }
        public string ProjectName { get; set; }
        public string ShortDescription { get; set; }
        public string TitleDescription { get; set; }
        public string PunchDescription { get; set; }
        public string Location { get; set; }
        public int AssigneePWContactID { get; set; }
        public int AssigneePWUserID { get; set; }
        public ContactDetails AssigneeContactDetails { get; set; }
        public string AssigneeRemarks { get; set; }
        public bool ReadFlag { get; set; }
        /// <summary>
        /// An enum here, whereas PunchTrack.Status is a byte and PunchRFi.PunchStatus an int, so
        /// moving a status between them needs a cast.
        /// </summary>
        public PunchStatus Status { get; set; }
        public byte Priority { get; set; }
        public bool IsDeleted { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public int ModifyBy { get; set; }
        public DateTime ModifyDate { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Nullable so a punch can have no due date; CompletionDate below is not nullable and
        /// defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public DateTime CompletionDate { get; set; }
        public bool IsDraft { get; set; }
        /// <summary>
        /// These lists are not initialised here, so they are null until assigned and callers must
        /// check before iterating.
        /// </summary>
        public List<PunchProperties> PunchProperties { get; set; }
        public List<PunchTrack> PunchTrackList { get; set; }
        public List<PunchComment> PunchComments { get; set; }
        public List<PunchRecipient> PunchRecipientList { get; set; }
        public string AssigneeFullName { get; set; }
        public string Email { get; set; }
        public string CreateByFullName { get; set; }
        public string CreateByEmail { get; set; }
        public string CommentByFullName { get; set; }
        public DateTime CommentDate { get; set; }
        public DateTime StatusChangedDate { get; set; }
        public bool SelfAssigned { get; set; }
        /// <summary>
        /// Each read reformats CreateDate using the current culture's month names; no time-zone
        /// conversion is done in these getters.
        /// </summary>
        public string CreateDateString { get { string sCreateDateString = CreateDate.ToString("dd MMM yyyy"); return sCreateDateString; } }
        public string CreateTimeString { get { string sCreateTimeString = CreateDate.ToString(Constants.UITimeFormatPST); return sCreateTimeString; } }
        public string ModifyDateString { get { string sModifyDateString = ModifyDate.ToString("dd MMM yyyy"); return sModifyDateString; } }
        public string ModifyTimeString { get { string sModifyTimeString = ModifyDate.ToString(Constants.UITimeFormatPST); return sModifyTimeString; } }
        /// <summary>
        /// Returns an empty string when DueDate is null instead of formatting a default date; the
        /// Time variant below does the same.
        /// </summary>
        public string DueDateString { get { string sDueDateString = DueDate.HasValue ? DueDate.Value.ToString("dd MMM yyyy") : string.Empty; return sDueDateString; } }
        public string DueTimeString { get { string sDueTimeString = DueDate.HasValue ? DueDate.Value.ToString(Constants.UITimeFormatPST) : string.Empty; return sDueTimeString; } }
        public string CommentDateString { get { string sCommentDateString = CommentDate.ToString("dd MMM yyyy"); return sCommentDateString; } }
        public string CommentTimeString { get { string sCommentTimeString = CommentDate.ToString(Constants.UITimeFormatPST); return sCommentTimeString; } }
        public string StatusChangedDateString { get { string sStatusChangedDateString = StatusChangedDate.ToString("dd MMM yyyy"); return sStatusChangedDateString; } }
        public string StatusChangedTimeString { get { string sStatusChangedTimeString = StatusChangedDate.ToString(Constants.UITimeFormatPST); return sStatusChangedTimeString; } }
        public List<PunchAttachment> PunchAttachments { get; set; }
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Nullable, so null is distinct from zero; code reading these must test HasValue first.
        /// </summary>
        public int? DocumentAnnotationID { get; set; }

        public int? RefDocumentRevisionID { get; set; }
        public string DocumentName { get; set; }
        public int? RevisionNumber { get; set; }
        public int? PageNo { get; set; }
        public int RecipientPWUserID { get; set; }
        public bool CCPunch { get; set; }
        /// <summary>
        /// A stored count, independent of PunchAttachments; nothing here keeps it equal to the
        /// list's length.
        /// </summary>
        public int AttachmentCount { get; set; }
        public int AddressType { get; set; }
        public bool DisableControl { get; set; }

        public string EncryptedPunchID { get; set; }
        public string EncryptedPINProjectID { get; set; }
        public string EncryptedProjectDocumentID { get; set; }
        public string EncryptedDocumentRevisionID { get; set; }
        public string EncryptedPunchTitleID { get; set; }
        public string EncryptedAssigneePWContactID { get; set; }
        public string EncryptedAssigneePWUserID { get; set; }
        public string EncryptedDocumentAnnotationID { get; set; }
        public string EncryptedRefDocumentRevisionID { get; set; }
        /// <summary>
        /// Serialized under exactly this member name, so renaming it changes the JSON key clients
        /// send and receive.
        /// </summary>
        public string EncyptedRecipientPWUserID { get; set; }

        public int PWDeleteStatus { get; set; }
        public VCStatusType VCStatus { get; set; }
        public int IsPasswordProtected { get; set; }

        public int ProjectFolderID { get; set; }
        /// <summary>
        /// A short here, while RENTANOFolderLinkDetails.FolderType is an int.
        /// </summary>
        public short FolderType { get; set; }
        public string EncryptedProjectFolderID { get; set; }
        public string DocumentNameEncoded { get; set; }
        public string ViewerOptions { get; set; }
    }
}

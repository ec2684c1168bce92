/*
 * Object graph for an RFI. An RFIEntity holds the subject, question, dates, status, impact flags
 * and assignee, and it owns lists of detail, discipline, property and track records. Each
 * RFIDetail can point to a parent detail through ParentRFIDetailID and has its own attachments and
 * recipients. An RFIRecipient in turn carries its RFIResponse list and read state. PINProjectID
 * and PWAccountID repeat at every level, and nothing here checks that they match the parent.
 */
using JaldeRio.WebApi.sdk.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RFIEntity
    {
        public int RFIID { get; set; }

        public int AppID { get; set; }

        public int PINProjectID { get; set; }

        public int PWAccountID { get; set; }

        public int CommunicationType { get; set; }

        public string Subject { get; set; }

        public string Reference { get; set; }
        /// <summary>
        /// Drop Down from a list of items
        /// </summary>
        public int CSITradeID { get; set; }

        public DateTime ContractDueDate { get; set; }
        public DateTime RequestedDueDate { get; set; }

        public string Question { get; set; }

        public string Suggestion { get; set; }

        public bool IsDraft { get; set; }

        /// <summary>
        /// Status is a plain int; no enum here limits its values.
        /// </summary>
        public int Status { get; set; }

        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }

        public string StatusComment { get; set; }
        public int Discipline { get; set; }

        public bool HasPotentialCostImpact { get; set; }

        public bool HasPotentialScheduleImpact { get; set; }

        public bool IsDeleted { get; set; }
        public string Specification { get; set; }
        public int DocumentRevisionID { get; set; }

        public int AssigneePWUserID { get; set; }

        /// <summary>
        /// Response Reminder Interval in Hours
        /// </summary>
        public int ResponseReminderInterval { get; set; }

        /// <summary>
        /// These lists start null, not empty, until assigned, so check them before iterating.
        /// </summary>
        public IList<RFIDetail> RFIDetails { get; set; }

        public IList<RFIDiscipline> RFIDisciplines { get; set; }

        public IList<RFIProperties> RFIPropertiess { get; set; }

        public IList<RFITrack> RFITracks { get; set; }

        /// <summary>
        /// Stored on its own and not computed from the attachment lists of the details.
        /// </summary>
        public int AttachmentCount { get; set; }
    }

    [Serializable]
    public class RFIDetail
    {
        public int RFIDetailID {get;set;}
        public int RFIID {get;set;}
        public int SentByRFIRecipientID {get;set;}
        public bool IsForwarded {get;set;}
        /// <summary>
        /// Since this is a non-nullable int, a detail created without a parent holds 0.
        /// </summary>
        public int ParentRFIDetailID {get;set;}
        public string RFINumber {get;set;}

        public string Comment { get; set; }
	    public int CreateBy { get;set;}
        public System.DateTime CreateDate { get; set; }
        public int PINProjectID { get; set; }
        public int PWAccountID { get; set; }
	
        public IList<RFIAttachment> RFIAttachments {get;set;}
        public IList<RFIRecipient> RFIRecipients {get;set;}
        
    }

    [Serializable]
    public class RFIAttachment
    {
        public int RFIAttachmentID {get;set;}
        public int RFIID {get;set;}
        public int RFIResponseID {get;set;}
        public  int RFIDetailID { get; set; }
        public int ObjectID {get;set;}
        public int ObjectType {get;set;}
        public string DocumentName { get; set; }
        public string OriginalFileName { get;set;}
        public string OriginalExtension { get;set;}

        public decimal FileSize { get;set;}
        public  int StorageID {get;set;}

        public int DocumentRevisionID { get;set;}
        public int PINProjectID {get;set;}
        public int PWAccountID {get;set;}

        public int AttachmentType {get;set;}
        /// <summary>
        /// IsDeleted is an int here, while RFIEntity.IsDeleted is a bool.
        /// </summary>
        public int IsDeleted {get;set;}
        
        /// <summary>
        /// The encrypted ids and DownloadUrl are plain stored strings; unlike in ProjectInfo,
        /// nothing derives them from RFIAttachmentID or ObjectID.
        /// </summary>
        public String EncryptedRFIAttachmentID {set; get;}

        public String EncryptedObjectID { set; get; }

        public String DownloadUrl { set; get; }

        public ItemAction ItemAction { set; get; }

        public string EncryptedDocRevID { set; get; }

        public int RevisionNumber { get; set; }
    }
    [Serializable]
    public class RFIRecipient
    {
        public int RFIRecipientID {get;set;}
        public int RFIID {get;set;}
        public int RFIDetailID {get;set;}
        public String RECVUniqueID {get;set;}
        public int PWContactID {get;set;}
        public string Email {get;set;}
        public int AddressType {get;set;}

        public bool IsOwner { get; set; }
        public bool IsRead {get;set;}
        /// <summary>
        /// A non-nullable DateTime, so a recipient holds DateTime.MinValue here unless it is set.
        /// </summary>
        public DateTime ReadDate {get;set;}
        public int PWUserID { get; set; }
        public bool IsPrimaryRecipient { get; set; }
        /// <summary>
        /// Each recipient owns its own response list, which is null until assigned.
        /// </summary>
        public IList<RFIResponse> RFIResponses { get; set; }
        public int PWAccountID { get; set; }
        public int PINProjectID { get; set; }
        public string ReassignComment { get; set; }
        public string UserName { get; set; }
    }
}

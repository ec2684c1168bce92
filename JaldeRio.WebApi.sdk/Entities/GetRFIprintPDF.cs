/*
 * Serializable data classes that describe one RFI for PDF printing. RFIDataforPDF holds the header
 * fields and lists of attachments, recipients, disciplines, custom properties and document names.
 * Each recipient holds its own responses, and each response holds its own attachments. The only
 * logic is RecipientName, and no list has an initializer, so every collection is null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Header of the printed RFI. The ForPrt fields are strings rather than DateTime values, so any
    /// formatting is done before they are set.
    /// </summary>
    [Serializable()]
    public class RFIDataforPDF
    {
        public int RFIID { get; set; }        
        public int PWAccountID { get; set; }      
        public int PINProjectID { get; set; }       
        public string Subject { get; set; }
        public string Question { get; set; }
        public int Status { get; set; }
        public string StatusDesc { get; set; }
        public int RFIDetailID { get; set; }
        public bool IsForwarded { get; set; }
        public string RFINumber { get; set; }
        public string CompanyName { get; set; }
        public int PWContactID { get; set; }
        public string OwnerFirstName { get; set; }
        public string OwnerLastName { get; set; }
        public bool HasPotentialCostImpact { get; set; }
        public bool HasPotentialScheduleImpact { get; set; }
        public string Specification { get; set; }
        public string CreaDateForPrt { get; set; }
        public string ContDueDateForPrt { get; set; }
        public string FromForPrt { get; set; }
        public string ToForPrt { get; set; }
        public bool IsDraft { get; set; }
        public string CompanyCountryName { get; set; }
        public string CompanyStateName { get; set; }
        public string CompanyCity { get; set; }
        public string ProjectCity { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectName { get; set; }
        public string RFIAssignedToName { get; set; }
        public string RFICCUserName { get; set; }
        public string LogoPath { get; set; }

        /// <summary>
        /// With no initializer, each list is null until assigned, so code that builds the PDF must
        /// check before iterating.
        /// </summary>
        public List<RFIAttachmentforPDF> RFIAttachments { get; set; }
        public List<RFIRecipientforPDF> RFIRecipients { get; set; }
        public List<RFIDisciplineforPDF> RFIDisciplines { get; set; }
        public List<RFICustomPropertyforPDF> RFICustomProperty { get; set; }
        public List<RFIDocumentNameforPDF> RFIDocumentName { get; set; }
    }
    /// <summary>
    /// Used for both the RFI's own attachments and response attachments. IsResponseAttachment and
    /// RFIResponseID tell the two apart.
    /// </summary>
    [Serializable()]
    public class RFIAttachmentforPDF
    {
        public int RFIAttachmentID { get; set; }
        public int RFIID { get; set; }        
        public int RFIDetailID { get; set; }
        public int RFIResponseID { get; set; }
        public int ObjectID { get; set; }
        public int ObjectType { get; set; }
        public string DocumentName { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public decimal FileSize { get; set; }
        public int StorageID { get; set; }
        public int DocumentRevisionID { get; set; }
        public int PINProjectID { get; set; }
        public int AttachmentType { get; set; }
        public string DownloadUrl { get; set; }
        public int PWAccountID { get; set; }
        public string AlbumImageOriginalFileName { get; set; }
        public string AlbumImageOriginalExtension { get; set; }
        public decimal AlbumImageFileSize { get; set; }
        public bool IsResponseAttachment { get; set; }
        /// <summary>
        /// IsDeleted is an int flag, not a bool.
        /// </summary>
        public int IsDeleted { get; set; }
        /// <summary>
        /// A nullable revision, so "no revision" (null) is distinct from revision zero.
        /// </summary>
        public Nullable<int> RevisionNumber { get; set; }
    }

    [Serializable()]
    public class RFIRecipientforPDF
    {
        public int RFIRecipientID { get; set; }
        public int RFIID { get; set; }
        public int RFIDetailID { get; set; }
        public string RECVUniqueID { get; set; }
        public int PWContactID { get; set; }
        public bool IsOwner { get; set; }
        public int PWUserID { get; set; }
        public string Email { get; set; }
        public int AddressType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public int PINProjectID { get; set; }
        public int PWAccountID { get; set; }
        /// <summary>
        /// Read-only name that joins FirstName and LastName with a space when either one is
        /// non-empty, and is empty otherwise. A null part concatenates as empty, so "Ana" with a
        /// null LastName gives "Ana " with a trailing space, and a null FirstName with "Lee" gives
        /// " Lee".
        /// </summary>
        public string RecipientName
        {
            get
            {
                if (!string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName))
                {
                    // Adding the char ' ' to a string joins it as text, not as a number.
                    return FirstName + ' ' + LastName;
                }

                return string.Empty;
            }
        }

        public List<RFIResponseforPDF> RFIResponses { get; set; }
        
    }
    /// <summary>
    /// One response, with the responder's names, separate RecipientFirstName and RecipientLastName
    /// fields, and its own attachments.
    /// </summary>
    [Serializable()]
    public class RFIResponseforPDF
    {
        public int RFIResponseID { get; set; }        
        public int RFIDetailID { get; set; }        
        public int RFIRecipientID { get; set; }
        public int ResponseStatus { get; set; }
        public DateTime ResponseDate { get; set; }
        public string ResponseMessage { get; set; }
        public string Note { get; set; }      
        /// <summary>
        /// IsForwarded is an int here, while RFIDataforPDF uses a bool.
        /// </summary>
        public int IsForwarded { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string RecipientFirstName { get; set; }
        public string RecipientLastName { get; set; }
        public string Email { get; set; }
        public int PWContactID { get; set; }
        public int PINProjectID { get; set; }             
        public int RFIID { get; set; }

        public List<RFIAttachmentforPDF> RFIAttachments { get; set; }
    }

    /// <summary>
    /// A discipline, linked to its RFI through RFIID.
    /// </summary>
    [Serializable()]
    public class RFIDisciplineforPDF
    {
        public int RFIDisciplineID { get; set; }
        public int RFIID { get; set; }        
        public string Discipline { get; set; }        
    }
    /// <summary>
    /// One custom property name and value printed with the RFI.
    /// </summary>
    [Serializable()]
    public class RFICustomPropertyforPDF
    {
        public int CustomPropertyID { get; set; }        
        public string CustomPropertyName { get; set; }
        public string CustomPropertyValue { get; set; }       
    }
    /// <summary>
    /// Holds a single document name; RFIDataforPDF keeps a list of these.
    /// </summary>
    [Serializable()]
    public class RFIDocumentNameforPDF
    {
        public string RFIDocumentName { get; set; }
    }
}

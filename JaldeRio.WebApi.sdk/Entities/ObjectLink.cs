using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side ObjectLink.cs
    /// </summary>
    [Serializable]
    public class ObjectLink
    {

        /// <summary>
        /// Gets or sets the ObjectLinkID
        /// </summary>
        public int ObjectLinkID { get; set; }

        /// <summary>
        /// Gets or sets the ObjectName
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// Gets or sets the ObjectID
        /// </summary>
        public int ObjectID { get; set; }

        /// <summary>
        /// Gets or sets the PINProjectID
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the Download ObjectType
        /// </summary>
        public DownloadItemType DownloadObjectType { get; set; }

        /// <summary>
        /// Gets or sets the ExpiryDate
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Gets or sets the ShareLink#This key will be sent via email
        /// </summary>
        public string ShareLink { get; set; }

        /// <summary>
        /// Gets or sets the ObjectLinkKey
        /// </summary>
        public string ObjectLinkKey { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted Object ID
        /// </summary>
        public string EncryptedObjectID { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted Project ID
        /// </summary>
        public string EncryptedPINProjectID { get; set; }



        /// <summary>
        /// Gets or sets the Secondary Object ID
        /// </summary>
        public int SecondaryObjectID { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted Secondary Object ID
        /// </summary>
        public string EncryptedSecondaryObjectID { get; set; }

        /// <summary>
        /// Gets or sets the Original File Name
        /// </summary>
        public string OriginalFileName { get; set; }

        /// <summary>
        /// Gets or sets the Original Extension
        /// </summary>
        public string OriginalExtension { get; set; }

        /// <summary>
        /// Gets or sets the status
        /// </summary>
        public int Status { get; set; }



        /// <summary>
        /// Gets or sets the AutoUpdate
        /// </summary>
        public int AutoUpdate { get; set; }



        /// <summary>
        /// Gets or sets the EnableViewer
        /// </summary>
        public int EnableViewer { get; set; }

        /// <summary>
        /// Gets or sets the NotifyDownload
        /// </summary>
        public int NotifyDownload { get; set; }

        /// <summary>
        /// Gets or sets the LinkGroupId
        /// </summary>
        public int LinkGroupId { get; set; }

        /// <summary>
        /// Gets or sets the ExpiryDateString
        /// </summary>
        public string ExpiryDateString { get; set; }

        /// <summary>
        /// Gets or sets the Project Folder Type
        /// </summary>
        public int FolderType { get; set; }

        /// <summary>
        /// Gets or sets the ActivityDescription
        /// </summary>
        public string ActivityDescription { get; set; }

        /// <summary>
        /// Gets or sets the createby of the shared item, not part of share link , used for email notification
        /// </summary>
        public int CreatedBy { get; set; }
        /// <summary>
        /// ShareLink, ObjectLinkKey and ShareLinkKey are three separate strings, and none is
        /// derived from another in this class. Set the one the receiving call reads, and do not
        /// assume the others are filled.
        /// </summary>
        public string ShareLinkKey { get; set; }

        /// <summary>
        /// Gets or sets the IsLd
        /// </summary>
        public int IsLd { get; set; }
        
        /// <summary>
        /// Gets or sets the Process Status
        /// </summary>
        public string ProcessStatus { get; set; }

    }

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side ObjectSharedHistory.cs
    /// </summary>
    [Serializable]
    public class ObjectSharedHistory
    {
        /// <summary>
        /// Gets or sets the PinProject Id
        /// </summary>
        public string PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the ProjectFolder Id
        /// </summary>
        public string ProjectFolderID { get; set; }
        /// <summary>
        /// Gets or sets the Project User Id
        /// </summary>
        public string ProjectUserId { get; set; }

        /// <summary>
        /// Gets or sets the User Id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the Expired Date
        /// </summary>
        public DateTime? ExipredDate { get; set; }

        /// <summary>
        /// Gets or sets the User Priviledge
        /// </summary>
        public string UserPriviledge { get; set; }

        /// <summary>
        /// Gets or sets the User Role Id
        /// </summary>
        public string UserPriviledgeRole { get; set; }

        /// <summary>
        /// Gets or sets the User Previous Role Id
        /// </summary>
        public string PrevUserPriviledgeRole { get; set; }
        /// <summary>
        /// Gets or sets the UserBilling option Id
        /// </summary>
        public string UserBillingOption { get; set; }

        /// <summary>
        /// Gets or sets the IsDeleted
        /// </summary>
        public int IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the member who modified the shared item
        /// </summary>
        public string ModifiedBy { get; set; }
        /// <summary>
        /// Gets or sets the EmailId to decide link or share operation
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted BillingOption
        /// </summary>
        public string EncryptedBillingOption { get; set; }
        /// <summary>
        /// Gets or sets the billing option
        /// </summary>
        public BillingOption billingOption { get; set; }

        /// <summary>
        /// Gets or sets property to indicate whether this share is billable or not
        /// </summary>
        public int IsBillable { get; set; }

        /// <summary>
        /// Int counterpart of the string PINProjectID above. The two forms are independent
        /// properties, so whoever fills one must fill the other to keep them consistent. The casing
        /// "Id" differs from PINProjectID and must stay as it is for name-based binding.
        /// </summary>
        public int DecryptedPINProjectId { get; set; }

        /// <summary>
        /// Int counterpart of the string ProjectFolderID; it reads 0 when not filled.
        /// </summary>
        public int DecryptedProjectFolderID { get; set; }
        /// <summary>
        /// Gets or sets the Decrypted Project User Id
        /// </summary>
        public int DecryptedProjectUserId { get; set; }

        /// <summary>
        /// Gets or sets the Decrypted System User Id
        /// </summary>
        public int DecryptedUserId { get; set; }

        /// <summary>
        /// Gets or sets the Decrypted ModifiedBy
        /// </summary>
        public int DecryptedModifiedBy { get; set; }

        /// <summary>
        /// Int counterpart of UserPriviledgeRole, which the existing comment describes as the user
        /// role id. Both are set separately.
        /// </summary>
        public int DecryptedRoleID { get; set; }

        /// <summary>
        /// Has no string counterpart in this class, unlike the Decrypted* ids around it.
        /// </summary>
        public int ShareToID { get; set; }

        /// <summary>
        /// Int counterpart of PrevUserPriviledgeRole. It reads 0 when no previous role was filled.
        /// ObjectLink.ExpiryDate is non-nullable, but ExipredDate here is nullable, so "no expiry"
        /// is only expressible on this class.
        /// </summary>
        public int DecryptedPrevUserRoleID { get; set; }

        /// <summary>
        /// Gets or sets Profile Logo Path of Account
        /// </summary>
        public string ProfileLogoPath { get; set; }

        /// <summary>
        /// Gets or sets IsCreditCardConfirm
        /// </summary>
        public int IsCreditCardConfirm { get; set; }
    }
}

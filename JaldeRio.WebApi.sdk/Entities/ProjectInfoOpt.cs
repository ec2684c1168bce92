/*
 * A smaller project record than ProjectInfo, with its own nested types RENTANOPermissionOpt and
 * ProjectExtOpt. Here IsFavorite is a nullable int rather than an IsFavorite value, and ModifyBy,
 * SharedBy and ExpiryDate are nullable. The encoded string properties in all three types follow
 * one rule: an assigned non-empty value is returned, otherwise each read computes a value from the
 * source field. CurrentPageNo reads as zero until set.
 */
using System;
using JaldeRio.WebApi.sdk.Common;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectInfoOpt
    {
        public  int ItemIndex {get;set;}
        public string EncryptedPINProjectID {get;set;}
        public string ProjectNumber {get;set;}
        public int PINProjectID {get;set;}
        public int PWAccountID {get;set;}
        public string ProjectName {get;set;}
        public int? IsFavorite {get;set;}
        public bool IsGuestProject {get;set;}
        public int UserRoleID {get;set;}
        private string _EncryptedUserRoleID;


        /// <summary>
        /// Without an assigned value, each read re-encodes the current UserRoleID; for example, a
        /// default UserRoleID of 0 is encoded as 0.EncriptInt().
        /// </summary>
        public string EncryptedUserRoleID {
            get
            {
                return string.IsNullOrEmpty(_EncryptedUserRoleID) ?
                     UserRoleID.EncriptInt() : _EncryptedUserRoleID;
            }
            set { _EncryptedUserRoleID = value; }
        }

        private string _EncryptedProjectType;


        public string EncryptedProjectType
        {
            get
            {
                // Same rule as ProjectInfo.EncryptedProjectType: a guest project maps to 1 and any
                // other to 0 before encoding.
                return string.IsNullOrEmpty(_EncryptedProjectType)
                    ? (IsGuestProject ? 1 : 0).EncriptInt()
                    : _EncryptedProjectType;
            }
            set { _EncryptedProjectType = value; }
        }

        public bool IsPolicyAccepted {get;set;}
        public int TotalDocumentUnpublishCount {get;set;}
        public int ShareResponseStatus { get; set; }

        public int RENTANOProjectUserID { get; set; }
        private string _EncryptRENTANOProjectUserID;

        public string EncryptRENTANOProjectUserID
        {
            get { return string.IsNullOrEmpty(_EncryptRENTANOProjectUserID) ?
                RENTANOProjectUserID.EncriptInt() : _EncryptRENTANOProjectUserID; 
            }
            set { _EncryptRENTANOProjectUserID = value; }
        }


        /// <summary>
        /// Request to be signout user incase of project password change
        /// </summary>
        public bool IsProjectPasswordProtectedCheck { get; set; }
        public UserInfoOpt ProjectOwner {get;set;}

        public ProjectExtOpt ProjectExt {get;set;}

        public RENTANOPermissionOpt RENTANOPermission {get;set;}

        public int CreateBy { get; set; }

        public int? ModifyBy { get; set; }
        public int? SharedBy { get; set; }
        public DateTime? ExpiryDate { get; set; }

        public int PunchCount { get; set; }
        public int SubmittalCount { get; set; }
        public int RFICount { get; set; }
        public int GuestUserCount { get; set; }
        public int PendingShareProjectCount { get; set; }
        public int AcceptedShareProjectCount { get; set; }
        public ShareAccessType ShareAccessType { get; set; }    
        public BillingOption BillingOption { get; set; }   
        /// <summary>
        /// An unset page number reads as 0, as in ProjectInfo.
        /// </summary>
        int? _pageNo;
        public int CurrentPageNo
        {
            get { return !_pageNo.HasValue ? 0 : _pageNo.Value; }
            set { _pageNo = value; }
        }
    }

    /// <summary>
    /// Permission flags whose nullable backing fields make an unset flag read as false.
    /// EncryptedShareProjectWrite encodes the write flag when no value has been assigned.
    /// </summary>
    [Serializable]
    public class RENTANOPermissionOpt
    {
        bool? _shareProjectRead;
        bool? _shareProjectWrite;
        public bool ShareProjectRead
        {
            get { return _shareProjectRead.HasValue ? _shareProjectRead.Value : false; }
            set { _shareProjectRead = value; }
        }
        public bool ShareProjectWrite
        {
            get { return _shareProjectWrite.HasValue ? _shareProjectWrite.Value : false; }
            set { _shareProjectWrite = value; }
        }
        private string _EncryptedShareProjectWrite;

        public string EncryptedShareProjectWrite
        {
            get {
                    // Falls back to the write flag, with unset treated as false. bool.ToString
                    // turns it into "True" or "False", which is then passed to Encript; the read
                    // flag is never encoded.
                    return string.IsNullOrEmpty(_EncryptedShareProjectWrite) ?
                        (_shareProjectWrite.HasValue ? _shareProjectWrite.Value : false).ToString().Encript()
                        : _EncryptedShareProjectWrite;
            }
            set { _EncryptedShareProjectWrite = value; }
        }
    }

    [Serializable]
    public class ProjectExtOpt
    {
        public int PINProjectID { get; set; }
        public AccessibilityType AccessibilityType { get; set; }
        private string _EncryptedAccessibilityType;
        public string EncryptedAccessibilityType
        {
            get
            {
                // Casting to int first makes GetHashCode return the numeric value itself, so an
                // AccessibilityType with value 2 is encoded as 2.EncriptInt(). An assigned
                // non-empty value takes precedence.
                return string.IsNullOrEmpty(_EncryptedAccessibilityType)
                    ? ((int) AccessibilityType).GetHashCode().EncriptInt()
                    : _EncryptedAccessibilityType;
            }
            set { _EncryptedAccessibilityType = value; }
        }

        public string ProjectPassword { get; set; }
        /// <summary>
        /// Stored separately from ProjectPassword; neither is derived from the other here.
        /// </summary>
        public string EncryptedProjectPassword { get; set; }
        public bool IsPasswordProtected  { get; set; }
        public bool IsAutoPublishEnabled { get; set; }
        public int DefaultBillingOption { get; set; }
    }
}

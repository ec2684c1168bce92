/*
 * Project record with its name, number, dates, address, owner, role, license, favourite and
 * archive flags, counts of folders, documents, users and modules, storage, permission, billing and
 * share settings, plus a nested ProjectExt. EncryptedProjectType, EncryptedUserRoleID and
 * EncryptRENTANOProjectUserID return an assigned non-empty value if there is one. Otherwise each
 * read computes one from the source field with EncriptInt. EncryptedPWAccountID is always computed
 * from PWAccountID and cannot be set. CurrentPageNo reads as zero until assigned.
 */
using System;
using JaldeRio.WebApi.sdk.Common;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectInfo
    {
        public string EncryptedPWUserID { set; get; }

        public int ItemIndex { get; set; }

        public string ProjectName { get; set; }

        public int PWAccountID { get; set; }

        public string ProjectNumber { get; set; }

        public DateTime ProjectStartDate { get; set; }

        public DateTime ProjectEndDate { get; set; }

        public int PINProjectID { get; set; }

        public string ProjectAddress1 { get; set; }

        public string ProjectAddress2 { get; set; }

        public string CountryName { get; set; }

        public string StateName { get; set; }

        public string city { get; set; }

        public string zip { get; set; }

        public ResponseStatus ResponceStatus { get; set; }

        public UserLicenseType UserLicenseType { get; set; }

        public IsFavorite IsFavorite { get; set; }
       
        public bool EnableNotifyOnDownload { get; set; }

        public UserInfo ProjectOwner { get;set; }
        /// <summary>
        /// Flag indicating the project is in Archived or not
        /// </summary>
        public bool IsArchived { get; set; }
        /// <summary>
        /// Flag indicating the project is a Cabinet or not
        /// </summary>
        public bool IsCabinet { get; set; }

        /// <summary>
        /// FolderCount and DocumentCount are nullable and stay null until set. FolderCnt and
        /// DocumentCnt below are plain ints that default to zero, and no code here keeps the two
        /// pairs in step.
        /// </summary>
        public int? FolderCount { get; set; }

        public int? DocumentCount { get; set; }

        public int FolderCnt { get; set; }

        public int DocumentCnt { get; set; }

        public string ProjectDescription { get; set; }

        public ProjectExt ProjectExt { get; set; }

        public int StateID { get; set; }

        public int CountryID { get; set; }

        public bool IsGuestProject { get; set; }

        private string _EncryptedProjectType;

        public string EncryptedProjectType
        {
            get
            {
                // Example: with no assigned value, IsGuestProject true returns 1.EncriptInt() and
                // false returns 0.EncriptInt(). Assigning null or an empty string brings back the
                // computed form.
                return string.IsNullOrEmpty(_EncryptedProjectType) 
                    ? (IsGuestProject?1:0).EncriptInt() 
                    : _EncryptedProjectType;
            }
            set
            {
                _EncryptedProjectType = value;
            }
        }

        public int UserRoleID { get; set; }

        private string _EncryptedUserRoleID;

        public string EncryptedUserRoleID
        {
            get
            {
                // Once a non-empty value is assigned, it is returned even if UserRoleID changes
                // later. Until then, each read encodes the current UserRoleID.
                return string.IsNullOrEmpty(_EncryptedUserRoleID)
                    ? UserRoleID.EncriptInt()
                    : _EncryptedUserRoleID;
            }
            set
            {
                _EncryptedUserRoleID = value;
            }
        }

        public bool IsPolicyAccepted { get; set; }

        /// <summary>
        /// Marked Obsolete, so any code that reads or writes it gets a compiler warning.
        /// </summary>
        [Obsolete]
        public bool HasEditPrivilege { get; set; }

        /// <summary>
        /// Unlike the computed properties, this is a plain stored string; nothing here derives it
        /// from PINProjectID.
        /// </summary>
        public string EncryptedPINProjectID { get; set; }

        public ProjectPCModule ProjectPCModule { get; set; }

        public int ActivityCount { get; set; }

        public int GuestProjectCount { get; set; }

        public int FavouriteProjectCount { get; set; }

        public int PrivateProjectCount { get; set; }

        public int PublicProjectCount { get; set; }

        public int GuestUserCount { get; set; }

        public int LatestDocFolderID { get; set; }

        public DateTime TimeIn { set; get; }

        public DateTime TimeOut { set; get; }

        public int TotalDocumentUnpublishCount { get; set; }

        public ProjectStorage ProjectStorage { get; set; }

        public string PStorage { get; set; }

        public RENTANOPermission RENTANOPermission { get; set; }
        public int PunchCount { get; set; }
        public int SubmittalCount { get; set; }
        public int RFICount { get; set; }
        public bool IsLatestDocumentHidden {get;set;}
        public int ShareResponseStatus { get; set; }

        public int RENTANOProjectUserID { get; set; }
        private string _EncryptRENTANOProjectUserID;

        public string EncryptRENTANOProjectUserID
        {
            get
            {
                return string.IsNullOrEmpty(_EncryptRENTANOProjectUserID)
                    ? RENTANOProjectUserID.EncriptInt()
                    : _EncryptRENTANOProjectUserID;
            }
            set { _EncryptRENTANOProjectUserID = value; }
        }

        public int PendingShareProjectCount { get; set; }

        public int AcceptedShareProjectCount { get; set; }

        public BillingOption BillingOption { get; set; }

        public ShareAccessType ShareAccessType { get; set; }

        public decimal PaidProjectCost { get; set; }

        public String EncryptedPWContactID { set; get; }

        /// <summary>
        /// Get-only and always recomputed from PWAccountID; it has no backing field, so there is
        /// nothing to assign.
        /// </summary>
        public String EncryptedPWAccountID { get { return PWAccountID.EncriptInt(); } }

        /// <summary>
        /// To indicate whether the project is billable or not
        /// </summary>
        public bool IsBillable { get; set; }

        public int RequestedUserRoleID { get; set; }


        /// <summary>
        /// Request to be signout user incase of project password change
        /// </summary>
        public bool IsProjectPasswordProtectedCheck { get; set; }

        /// <summary>
        /// An unset page number reads as 0. Once set, the stored value is returned, including 0 or
        /// a negative number.
        /// </summary>
        int? _pageNo;
        public int CurrentPageNo
        {
            get { return !_pageNo.HasValue ? 0 : _pageNo.Value; }
            set { _pageNo = value; }
        }
    }
}

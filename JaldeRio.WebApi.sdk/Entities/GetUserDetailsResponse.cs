/*
 * Response types for user, user-info, role-privilege, permission, OAuth-map and search-criteria
 * requests, each extending ResponseBase with payload properties. Most payloads have internal
 * setters, so only code inside this SDK assembly fills them and outside callers only read them.
 * GetUserDetailsResponse is the one type with logic: its constructor copies the user ID and email
 * out of the supplied UserDetails so they can be read directly. The two permission responses carry
 * a RENTANOPermission, whose flags read false until they are set, and the project variant adds a
 * PackagePermission beside it.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetUserDetailsResponse : ResponseBase
    {
        public UserDetails userDetails { get; internal set; }
        public string RegistrationKey { get; internal set; }
        public int PWUserID { get; internal set; }
        public string Email { get; internal set; }
        public int InvalidLoginAttemptCount { get; internal set; }
        public int RemainingLoginAttemptCount { get; internal set; }
        public int InvalidPINAttemptCount { get; internal set; }
        public int RemainingPINAttemptCount { get; internal set; }
        public string ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
        /// <summary>
        /// These four properties have public setters, unlike the internal-setter ones above, so
        /// code outside the assembly can assign them too.
        /// </summary>
        public HttpStatusCode HttpStatusCode { get; set; }
        public int AdditionalAuth { get; set; }
        public string AuthData { get; set; }
        public int PWAccountID { get; set; }
        /// <summary>
        /// Leaves every property at its type default (null, 0, or the enum default for
        /// HttpStatusCode) for code that fills the object afterwards.
        /// </summary>
        public GetUserDetailsResponse() { }
        /// <summary>
        /// userDetails is stored first, and then a null details or a null CurrentUser throws
        /// NullReferenceException. Both values are copied once, so later changes to
        /// details.CurrentUser do not reach PWUserID or Email.
        /// </summary>
        public GetUserDetailsResponse(UserDetails details)
        {
            this.userDetails = details;
            this.PWUserID = details.CurrentUser.PWUserID;
            this.Email = details.CurrentUser.Email;
        }        
    }
    [Serializable]
    public class GetUserDetailsListResponse : ResponseBase
    {
        public IEnumerable<User> userDetailsList { get; internal set; }
        public PageRange PageRange { get; internal set; }
    }

    [Serializable]
    public class GetUserInfoResponse : ResponseBase
    {
        public UserInfo userInfo { get; internal set; }
    }
    [Serializable]
    public class GetUserInfoListResponse : ResponseBase
    {
        public IEnumerable<UserInfo> userInfoList { get; internal set; }
        public PageRange PageRange { get; internal set; }
        /// <summary>
        /// TotalRecordCount is assigned on its own and is not derived from userInfoList or
        /// PageRange, so it can differ from the number of items in the returned page.
        /// </summary>
        public int TotalRecordCount { get; set; }
    }
    [Serializable]
    public class GetRolePrivilegeListResponse : ResponseBase
    {
        public IEnumerable<RolePrivilegeInfo> RolePrivileges { get; internal set; }
    }
    [Serializable]
    public class GetUserPermissionListResponse : ResponseBase
    {
        public RENTANOPermission UserPermission { get; set; }
    }
    [Serializable]
    public class GetProjectPermissionListResponse : ResponseBase
    {
        public RENTANOPermission UserPermission { get; set; }
        public PackagePermission Permission { get; set; }
    }
    [Serializable]
    public class GetUserOAuthMapResponse : ResponseBase
    {
        public UserOAuthMap[] UserOAuthMapDetails { get; internal set; }
    }
    [Serializable]
    public class GetUserOAuthResponse : ResponseBase
    {
        public UserOAuthMap UserOAuthMap { get; internal set; }
    }
    
    [Serializable]
    public class GetUserSearchCriteriaResponse : ResponseBase
    {
        public UserSearchCriteria SearchCriteria { get; internal set; }
        /// <summary>
        /// SearchCriteria and SearchCriteriaList are independent, so filling one never sets the
        /// other.
        /// </summary>
        public IEnumerable<UserSearchCriteria> SearchCriteriaList { get; internal set; }
    }

}

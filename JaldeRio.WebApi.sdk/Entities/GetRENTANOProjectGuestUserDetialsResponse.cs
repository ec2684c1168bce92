/*
 * A guest user details reply, plus a LoginToken shape and the PCModules entries it lists.
 * LoginToken and PCModules both derive from ResponseBase, so each module entry also carries every
 * ResponseBase member.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetRENTANOProjectGuestUserDetialsResponse : ResponseBase
    {
        public RENTANOProjectGuestUserDetials ProjectGuestUserDetails
        {
            get;
            internal set;
        }

       

    }
    [System.Serializable]
    public class LoginToken : ResponseBase
    {
        public string HashKey { get;  set; }
        public int PWUserID { get;  set; }
        /// <summary>
        /// Nullable, so it can hold no value at all, unlike the non-nullable dates elsewhere in
        /// these entities.
        /// </summary>
        public DateTime? TokenExpiryDate { get;  set; }
        public bool IsActive { get;  set; }
        /// <summary>
        /// The property shares its name with its element type. C# still resolves PCModules in the
        /// type argument to the class.
        /// </summary>
        public IEnumerable<PCModules> PCModules { get;  set; }
    }
    [System.Serializable]
    public class PCModules : ResponseBase
    {
        public int PWAccountID { get;  set; }
        public int AccountStatus { get;  set; }
        public int RENTANOAccountStatus { get;  set; }
        public int PublicPWAccountID { get;  set; }
        public int LicenseUserType { get;  set; }
        public int RENTANOLicUserType { get;  set; }
        public int AccountPCModulelID { get;  set; }      
        public int PCModuleID { get;  set; }       
        public bool IsGuestAccess { get;  set; }       
        public bool IsActive { get;  set; }
        public int PrimaryPWContactID { get;  set; }
        public int CreateBy { get;  set; }
        public bool Admin { get; set; }
    }
}

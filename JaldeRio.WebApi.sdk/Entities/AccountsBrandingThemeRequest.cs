/*
 * Describes a request to apply a branding theme to a user's account, tied to a reseller contact
 * and module, with an active flag and audit stamps.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class AccountsBrandingThemeRequest
    {

        public int AccountsBrandingThemeRequestID { get; set; }
        public int PWUserID { get; set; }
        public int PWAccountID { get; set; }
        public int ThemeID { get; set; }
        public int ResellerPWContactID { get; set; }
        public int PCModuleID { get; set; }
        public bool IsActive { get; set; }
        public int CreateBy { get; set; }
        public int ModifyBy { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        /// <summary>
        /// Only code in this SDK assembly can set the outcome and error.
        /// </summary>
        public ResponseStatus ResponseStatus { get; internal set; }
        public Exception Error { get; internal set; }
    }
}

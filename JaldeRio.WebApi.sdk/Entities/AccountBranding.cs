/*
 * Holds one account's branding settings as plain properties: custom DNS name, logo file names and
 * path, storage, theme, background image, download URL and audit stamps. It also carries a status
 * and an error describing the call that produced it.
 */
using System;

using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class AccountBranding
    {

        public int AccountsBrandingID { get; set; }
        public int PWAccountID { get; set; }
        public string CustomDNSName { get; set; }
        public string PrimarylogoName { get; set; }
        public string LoginPageLogoName { get; set; }
        public string LogoPath { get; set; }
        public int StorageID { get; set; }

        public int Status { get; set; }

        public DateTime CreateDate { get; set; }

        public int CreateBy { get; set; }

        public int ModifyBy { get; set; }

        /// <summary>
        /// Internal setters let only code in this SDK assembly record the outcome, while outside
        /// callers can only read it.
        /// </summary>
        public ResponseStatus ResponseStatus { get; internal set; }
        public Exception Error { get; internal set; }
        public int IsClientLoginLogoExits { get; set; }
        public int ThemeID { get; set; }
        public string BackgroundImagePath { get; set; }
        public string BrandingLogoDownloadURL { get; set; }
    }
}

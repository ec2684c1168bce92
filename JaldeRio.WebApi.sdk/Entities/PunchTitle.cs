/*
 * Describes a punch title for an account or project with audit fields; its ...String getters
 * format CreateDate on every read and have no setter.
 */
using System;

// ReSharper disable once CheckNamespace
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchTitle
    {
        public int PunchTitleID { get; set; }
        public int PWAccountID { get; set; }
        public int PINProjectID { get; set; }
        public string TitleDescription { get; set; }
        public string ShortDescription { get; set; }
        /// <summary>
        /// Only a flag; nothing here prevents editing or deleting a title marked as system-defined.
        /// </summary>
        public bool IsSystemDefined { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public int ModifyBy { get; set; }
        public DateTime ModifyDate { get; set; }
        public string CreateByFullName { get; set; }
        public string ModifyByFullName { get; set; }
        public string CreateDateString { get { string sCreateDateString = CreateDate.ToString("dd MMM yyyy"); return sCreateDateString; } }
        /// <summary>
        /// Formats CreateDate with the pattern in Constants.UITimeFormatPST exactly as stored.
        /// </summary>
        public string CreateTimeString { get { string sCreateTimeString = CreateDate.ToString(Constants.UITimeFormatPST); return sCreateTimeString; } }

        public string EncryptedPunchTitleID { get; set; }
        public string EncryptedPWAccountID { get; set; }
        public string EncryptedPINProjectID { get; set; }
    }
}

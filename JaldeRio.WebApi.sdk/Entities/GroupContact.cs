/*
 * Serializable contact record whose only logic is ContactName, a read-only display name rebuilt
 * from the trimmed first, middle and last names each time it is read.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GroupContact
    {

        public int PWContactID { get; set; }
        public int? PublicPWAccountID { get; set; }
        public int? PublicPWUserID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneWork { get; set; }
        /// <summary>
        /// Each non-empty part is trimmed and appended after a single space. For example, FirstName
        /// " Ann ", MiddleName null and LastName "Lee" give "Ann Lee". When all three are null or
        /// empty, the result is String.Empty. There is no setter, so the name changes only when its
        /// parts change.
        /// </summary>
        public string ContactName
        {
            get
            {
                string contactName = String.Empty;
                if (!String.IsNullOrEmpty(FirstName)) contactName = FirstName.Trim();
                if (!String.IsNullOrEmpty(MiddleName)) contactName = contactName + " " + MiddleName.Trim();
                if (!String.IsNullOrEmpty(LastName)) contactName = contactName + " " + LastName.Trim();
                return contactName;
            }
        }
        public string CompanyName { get; set; }
        public bool IsPublicContact { get; set; }
        public int LicenseUserType { get; set; }
        public int MemberCount { get; set; }
        public int IsGroup { get; set; }
        public string EncryptedPWUserID { get; set; }
        public string EncryptedPWContactID { get; set; }
        public int TotalCount { get; set; }
    }
}

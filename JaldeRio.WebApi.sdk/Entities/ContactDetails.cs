/*
 * Serializable address-book types: a contact, and groups and group members in a nested namespace,
 * each pairing its numeric ids with an Encrypted string property. Company, CompanytypeInfo and
 * ContactImportProgress have no members.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// A contact of the account's address book.
    /// </summary>
    [Serializable]
    public class ContactDetails
    {
        /// <summary>
        /// Each numeric id here has an Encrypted string counterpart; nothing in the class keeps the
        /// two in step, so whoever fills it sets both.
        /// </summary>
        public int PWContactID { get; set; }

        public string EncryptedPWContactID { get; set; }

        public int PublicPWUserID { get; set; }

        public string EncryptedPWUserID { get; set; }

        public int GuestPWUserID { get; set; }

        public string EncryptedGuestPWUserID { get; set; }

        public string Email { get; set; }
    }

    [Serializable]
    public class Company
    {
    }

    [Serializable]
    public class CompanytypeInfo
    {
    }

    [Serializable]
    public class ContactImportProgress
    {
    }
}

namespace JaldeRio.WebApi.sdk.Entities.ContactGroup
{
    /// <summary>
    /// A group of contacts.
    /// </summary>
    [Serializable]
    public class GroupInfo
    {
        public int PWGroupID { get; set; }

        public string EncryptedPWGroupID { get; set; }
    }

    /// <summary>
    /// A contact's membership of a group.
    /// </summary>
    [Serializable]
    public class GroupMemberInfo
    {
        public int GroupMemberID { get; set; }

        public string EncryptedGroupMemberID { get; set; }

        public int MemberID { get; set; }

        public string EncryptedMemberID { get; set; }

        /// <summary>
        /// A group member carries its contact's full details alongside MemberID.
        /// </summary>
        public ContactDetails ContactDetails { get; set; }
    }
}

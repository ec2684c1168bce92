/*
 * Three serializable shapes for sharing: a request holding the link, recipients, groups, billing
 * and access choices; a per-recipient entry; and a recipient record kept for a link group.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class RENTANOShareLink
    {
        public string ObjectLink { get; set; }

        public string Key { get; set; }
        public string AllEmail { get; set; }
        public List<string> Groups { get; set; }

        /// <summary>
        /// Text here, while RENTANOObjectLink.ExpiryDate is a nullable DateTime, so the value must
        /// be parsed to move between them.
        /// </summary>
        public string ExpiryDate { get; set; }

        public string UserRoleID { get; set; }

        public string ProjectAccountID { get; set; }

        /// <summary>
        /// Nullable, so null is distinct from any BillingOption value.
        /// </summary>
        public BillingOption? BillingOption { get; set; }

        public ShareAccessType ShareAccessType { get; set; }

        public string Message { get; set; }

        public int DefaultBillingChanged { get; set; }
        public int DefaultBillingOption { get; set; }

        /// <summary>
        /// Per-recipient entries with their own billing option, alongside the single AllEmail
        /// string above.
        /// </summary>
        public List<RENTANOShareLinkItem> ShareList { get; set; }
    }

    [System.Serializable]
    public class RENTANOShareLinkItem
    {
        public string Email { get; set; }

        public BillingOption? BillingOption { get; set; }

        public int IsDisabled { get; set; }
    }

    [System.Serializable]
    public class RENTANOObjectLinkRecipient
    {
        public int LinkRecipientID { get; set; }

        public int LinkGroupID { get; set; }

        public string Email { get; set; }

        public int PWContactID { get; set; }

        /// <summary>
        /// The nullable date and ExpiryDateString are independent; nothing here formats one from
        /// the other.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }

        public bool IsExpired { get; set; }

        public string Links { get; set; }

        public int PINProjectID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Remarks { get; set; }

        public string ExpiryDateString { get; set; }

        public string ActionDescription { get; set; }
    }
}

/*
 * Describes one recipient of a punch with read state and contact details.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchRecipient
    {
        public int PunchRecipientID { get; set; }
        public int PunchID { get; set; }
        public int PinProjectId { get; set; }
        public int PWContactID { get; set; }
        /// <summary>
        /// An int code of the same type as Punch.AddressType; no values are defined here.
        /// </summary>
        public int AddressType { get; set; }
        public bool IsRead { get; set; }
        /// <summary>
        /// Nullable and kept separately from IsRead; nothing here sets one from the other.
        /// </summary>
        public DateTime? ReadDate { get; set; }
        public int PWUserID { get; set; }
        public string PunchRecipientFullName { get; set; }
        public string Email { get; set; }

        public string EncryptedPunchID { get; set; }
        public string EncryptedRecipientPWContactID { get; set; }
        public string EncryptedRecipientPWUserID { get; set; }
    }
}

/*
 * Records one status change of a punch with who made it, a comment and attachments.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchTrack
    {
        public int PunchTrackID { get; set; }
        public int PunchID { get; set; }
        /// <summary>
        /// A raw byte, not the PunchStatus enum used by Punch.Status, so a cast is needed to
        /// compare them.
        /// </summary>
        public byte Status { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Stored separately; nothing here builds it from FirstName and LastName.
        /// </summary>
        public string FullName { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// The empty initial value is always overwritten, so the result is just CreateDate in dd
        /// MMM yyyy form.
        /// </summary>
        public string CreateDateString { get { string sCreateDateString = string.Empty; sCreateDateString = CreateDate.ToString("dd MMM yyyy"); return sCreateDateString; } }
        public string CreateTimeString { get { string sCreateTimeString = CreateDate.ToString(Constants.UITimeFormatPST); return sCreateTimeString; } }
        public List<PunchAttachment> PunchAttachments { get; set; }
    }
}

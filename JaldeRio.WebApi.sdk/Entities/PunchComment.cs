/*
 * Holds one comment on a punch with its author, time and attachments; the two ...String getters
 * format CommentDate on every read, as in Punch.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchComment
    {
        public int PunchID { get; set; }
        public string Comment { get; set; }
        public int CreateBy { get; set; }
        public int PunchCount { get; set; }
        public int PunchCommentID { get; set; }
        public int PINProjectID { get; set; }
        public string CommentByFullName { get; set; }
        public DateTime CommentDate { get; set; }
        public string CommentDateString { get { string sCommentDateString = CommentDate.ToString("dd MMM yyyy"); return sCommentDateString; } }
        public string CommentTimeString { get { string sCommentTimeString = CommentDate.ToString(Constants.UITimeFormatPST); return sCommentTimeString; } }
        public List<PunchAttachment> PunchAttachments { get; set; }


        /// <summary>
        /// Cased differently from Punch's EncryptedPINProjectID and EncryptedPunchID; Json.NET
        /// matches names case-insensitively when reading but writes these exact names.
        /// </summary>
        public string EncryptedPinProjectId { get; set; }
        public string EncryptedPunchId { get; set; }
        public string EncryptedPunchCommentId { get; set; }

    }
}

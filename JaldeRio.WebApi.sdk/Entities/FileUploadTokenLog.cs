/*
 * Record of one upload token: its Guid, session, user, project and folder ids, two dates and a
 * file count. IsExpired is a stored flag, not derived from the dates, and a date that is never set
 * reads as DateTime.MinValue.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class FileUploadTokenLog
    {
        public Guid TokenID { get; set; }
        public int SessionID { get; set; }
        public string InputKey { get; set; }
        public int PWUserID { get; set; }
        public int PINProjectID { get; set; }
        public int ProjectFolderID { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime LastAccessDate { get; set; }
        public bool IsExpired { get; set; }
        public int FileCount { get; set; }
    }
}

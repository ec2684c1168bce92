/*
 * Describes one file attached either to a punch or to one of its comments, with its storage ID,
 * original name, size, download URL and an ItemAction value.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class PunchAttachment
    {
        public int PunchAttachmentID { get; set; }
        public int PunchID { get; set; }
        public string DocumentName { get; set; }
        public int StorageID { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        public string FileSize { get; set; }
        public int AttachmentType { get; set; }
        public int ObjectID { get; set; }
        public int ObjectType { get; set; }
        public string EncryptedObjectID { get; set; }
        public string EncryptedPunchAttachmentID { get; set; }
        public string DownloadUrl { get; set; }
        public ItemAction ItemAction { get; set; }
        public int PINProjectID { get; set; }
        /// <summary>
        /// Nullable and separate from IsCommentAttachment; nothing here keeps the two consistent,
        /// so both must be set together.
        /// </summary>
        public int? PunchCommentID { get; set; }
        public bool IsCommentAttachment { get; set; }
        public int IsDeleted { get; set; }

        public string EncryptedPunchCommentId { get; set; }
    }
}

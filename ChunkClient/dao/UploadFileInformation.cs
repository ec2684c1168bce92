using System;

namespace ChunkClient.dao
{
    /// <summary>
    /// States of a chunked upload.
    /// </summary>
    public enum UploadStatus
    {
        /// <summary>
        /// IN_PROGRESS is the zero value, so an object whose Status was never set reads as in
        /// progress.
        /// </summary>
        IN_PROGRESS,
        COMPLETED,
        FAILED,
        CANCELLED
    }

    /// <summary>
    /// A file handed to the chunk service: where it goes, the ids it gets and how its upload ended.
    /// </summary>
    public class UploadFileInformation
    {
        /// <summary>
        /// Leaves every string and exception null, every id at 0 and Status at IN_PROGRESS.
        /// </summary>
        public UploadFileInformation()
        {
        }

        /// <summary>
        /// FileName is derived from filePath only here, e.g. "C:\docs\plan.pdf" gives "plan.pdf";
        /// setting FilePath later does not update it.
        /// </summary>
        public UploadFileInformation(string filePath, string projectId, int userId, int folderId, long documentId, long revisionId, string fileToken, string accountId, string bucketName, UploadStatus status, int filePublishingOption)
        {
            this.FilePath = filePath;
            this.FileName = System.IO.Path.GetFileName(filePath);
            this.ProjectId = projectId;
            this.UserId = userId;
            this.FolderId = folderId;
            this.DocumentId = documentId;
            this.RevisionId = revisionId;
            this.FileToken = fileToken;
            this.AccountId = accountId;
            this.BucketName = bucketName;
            this.Status = status;
            this.FilePublishingOption = filePublishingOption;
        }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string ProjectId { get; set; }

        public int UserId { get; set; }

        public int FolderId { get; set; }

        /// <summary>
        /// The file id the chunk service gave.
        /// </summary>
        public long DocumentId { get; set; }

        /// <summary>
        /// The revision id the chunk service gave.
        /// </summary>
        public long RevisionId { get; set; }

        public string FileToken { get; set; }

        public string AccountId { get; set; }

        public string BucketName { get; set; }

        public UploadStatus Status { get; set; }

        public int FilePublishingOption { get; set; }

        /// <summary>
        /// Stays null unless something sets it.
        /// </summary>
        public Exception exception { get; set; }
    }
}

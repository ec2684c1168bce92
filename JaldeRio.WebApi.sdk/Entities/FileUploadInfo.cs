/*
 * Two plain upload records. FileUploadInformation gathers the project, folder, storage, user,
 * document and revision ids, the file name, extension, size and path, and the publishing options
 * for one upload. FileUploadBulkStatus reports a status flag for one entry, matched by
 * projectDocumentTMPId and kloudlessId.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class FileUploadInformation
    {
        /// <summary>
        /// projectId is a string, while folderId and the other ids are ints.
        /// </summary>
        public string projectId { get; set; }
        public int folderId { get; set; }
        public int storageId { get; set; }
        public int UploadStatus { get; set; }
        public string S3FileName { get; set; }
        public string fileExtension { get; set; }
        /// <summary>
        /// The size is held as text rather than a number.
        /// </summary>
        public string fileSize { get; set; }
        public int userId { get; set; }
        public int projectDocumentId { get; set; }
        public int projectDocumentRevisionId { get; set; }
        public string fileName { get; set; }
        public int projectDocumentRevisionNo { get; set; }
        public string filePath { get; set; }
        public string SessionId { get; set; }
        public int projectDocumentTMPId { get; set; }
        public string encryptedFolderId { get; set; }
        public int kloudlessId { get; set; }
        public string kloudlessPath { get; set; }
        public int FilePublishingOption { get; set; }
        public int PublishingSource { get; set; }
    }

    [Serializable]
    public class FileUploadBulkStatus
    {
        public int projectDocumentTMPId { get; set; }
        public int kloudlessId { get; set; }
        public bool status { get; set; }
    }
}

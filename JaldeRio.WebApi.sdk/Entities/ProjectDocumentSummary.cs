using System;

namespace JaldeRio.WebApi.sdk.Entities
{

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side ProjectDocumentSummary.cs
    /// </summary>
    [Serializable]
    public class ProjectDocumentSummary
    {

        /// <summary>
        /// Gets or sets the Document Count
        /// </summary>
        public int DocumentCount { get; set; }

        /// <summary>
        /// Gets or sets the File Size
        /// </summary>
        public long FileSize { get; set; }
    } 

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side WopiFileRequest.cs
    /// </summary>
    [Serializable]
    public class WopiFileRequest
    {
        /// <summary>
        /// Gets or sets property for ProjectId
        /// </summary>
        public int projectId { get; set; }

        /// <summary>
        /// Gets or sets property for FolderId
        /// </summary>
        public int folderId { get; set; }

        /// <summary>
        /// Gets or sets property for the S3FileName
        /// </summary>
        public string S3FileName { get; set; }

        /// <summary>
        /// Gets or sets property for the File Extension
        /// </summary>
        public string fileExtension { get; set; }

        /// <summary>
        /// Gets or sets property for the User Id
        /// </summary>
        public int userId { get; set; }

        /// <summary>
        /// Gets or sets property for the File Name
        /// </summary>
        public string fileName { get; set; }

        /// <summary>
        /// Gets or sets property for the AccountId who has created the file
        /// </summary>
        public int CreatedByAccountId { get; set; }
    }
}

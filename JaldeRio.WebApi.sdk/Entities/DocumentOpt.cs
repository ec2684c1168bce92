using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side DocumentOpt.cs
    /// </summary>
    [Serializable]
    public class DocumentOpt 
    {
        /// <summary>
        /// Gets or sets the project folder Id
        /// </summary>
        public int ProjectFolderID { get; set; }

        /// <summary>
        /// Gets or sets the project id
        /// </summary>
        public int PINProjectID { get; set; }

        /// <summary>
        /// Gets or sets the account id
        /// </summary>
        public int PWAccountID { get; set; }

        /// <summary>
        /// Gets or sets the project document getLatestRevisionDetail
        /// </summary>
        public int IsLatestRevision { get; set; }

        /// <summary>
        /// Gets or sets the project document id
        /// </summary>
        public int ProjectDocumentID { get; set; }

        /// <summary>
        /// Gets or sets the document name
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the original file extension type
        /// </summary>
        public string OriginalExtension { get; set; }

        /// <summary>
        /// Gets or sets the Share Link Key
        /// </summary>
        public string ShareLink { get; set; }

        /// <summary>
        /// Gets or sets the DownLoad URL
        /// </summary>
        public string DownLoadUrl { get; set; }

        /// <summary>
        /// Gets or sets the IsLatestSet flag for Bill of materials
        /// </summary>
        public int IsLatestSet { get; set; }

        /// <summary>
        /// Gets or sets the Thumbnail Download Url
        /// </summary>
        public string ThumbNailDownloadURL { get; set; }

        /// <summary>
        /// Gets or sets the Item Type
        /// </summary>
        public int ItemType { get; set; }

    }
}

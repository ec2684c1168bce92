using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side Image.cs
    /// </summary>
    [Serializable]
    public class Image
    {
        /// <summary>
        /// Links the image to the album with the same RENTANOProjectAlbumID.
        /// </summary>
        public int RENTANOProjectAlbumID { get; set; }
        public int PINProjectID { get; set; }
        public int RENTANOProjectAlbumImageID { get; set; }
        public string ImageName { get; set; }
        public string OriginalFileName { get; set; }
        public string OriginalExtension { get; set; }
        /// <summary>
        /// A string, not a number. ProjectDocumentSummary.FileSize is a long, so parse before
        /// comparing.
        /// </summary>
        public string FileSize { get; set; }
        public string PathFolderID { get; set; }
        public string PathName { get; set; }
    }

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side Image.cs
    /// </summary>
    [Serializable]
    public class ImageUrl
    {
        /// <summary>
        /// Holds only one URL; null when not returned.
        /// </summary>
        public string OriginalFileUrl { get; set; }
    }
}

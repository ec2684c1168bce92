using System.IO;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// A file to upload through JaldeRioApi.UploadFiles: the local file, where it goes and how.
    /// </summary>
    public class UploadFile
    {
        public FileInfo File { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string SearchTags { get; set; }
        public string FileToken { get; set; }
        public UploadAction DuplicateAction { get; set; }
        public int ProjectId { get; set; }
        public int ParentFolderId { get; set; }
        public string RelativePath { get; set; }
        public long ChunkSize { get; set; }
        public bool FetchDocumentId { get; set; }
        public string CustomerProperty { get; set; }
        public bool IsOcr { get; set; }
    }
}

/*
 * Holds one file's upload metadata, progress and state, and notifies its owner through the
 * internal Changed event. Setting DataUploaded or calling SetErrorState raises Changed;
 * FileCollection subscribes to it to report progress, errors and cancellations. PrepareUpload runs
 * the GetUploadParams hook and then the GetAvailableSpace hook before an upload starts.
 */
using System;
using System.IO;
using System.Web;

namespace JaldeRio.FileAPI
{
    /// <summary>
    /// A file in an upload: where it comes from, where it goes and how far it got.
    /// </summary>
    public class UserFile
    {
        /// <summary>
        /// Backing field for DataUploaded, which raises Changed on every write; BytesUploaded
        /// further down is a separate plain property that raises nothing.
        /// </summary>
        private double dataUploaded;

        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string SearchTags { get; set; }
        public string FileGuidName { get; set; }
        public string UploadHandlerName { get; set; }
        public string UploadServerLocation { get; set; }
        public int DuplicateAction { get; set; }
        public int FolderId { get; set; }
        public int ProjectId { get; set; }
        public string RelativeFolder { get; set; }
        public double FileSize { get; set; }
        public double TotalSize { get; set; }
        public double CurrentSize { get; set; }
        public int NumberOfSegments { get; set; }
        public long ChunkSize { get; set; }
        public bool FetchDocumentId { get; set; }
        public string FileCustomInfo { get; set; }
        public string FileCustomDataInfo { get; set; }
        public bool IsOcr { get; set; }
        public bool IsSpaceAvailable { get; set; }
        public bool IsDeleted { get; set; }
        public string ErrorMessage { get; set; }
        public string AccountStorage { get; set; }
        public int FileID { get; set; }
        public int FileRevisionID { get; set; }
        public FileStream FileStream { get; set; }
        public double BytesUploaded { get; set; }
        /// <summary>
        /// Only code in this assembly can set it; code outside the assembly changes it through
        /// SetErrorState.
        /// </summary>
        public FileStates State { get; internal set; }

        /// <summary>
        /// Raised before the upload to set the file's upload location.
        /// </summary>
        public event Action GetUploadParams;

        /// <summary>
        /// Raised before the upload to check the storage space.
        /// </summary>
        public event Action GetAvailableSpace;

        internal event EventHandler Changed;

        public string DecodedFileName
        {
            // Decodes a URL-encoded FileName: "my%20plan.pdf" becomes "my plan.pdf".
            get { return HttpUtility.UrlDecode(FileName); }
        }

        public double DataUploaded
        {
            get
            {
                return dataUploaded;
            }
            set
            {
                // Every assignment raises Changed, even when the value is unchanged.
                dataUploaded = value;
                OnChanged();
            }
        }

        public int Percentage
        {
            // Capped at 100, and 0 when FileSize is 0 or less: for example, 300 of 1200 bytes
            // gives 25.
            get { return FileSize > 0 ? (int)Math.Min(100, dataUploaded * 100 / FileSize) : 0; }
        }

        /// <summary>
        /// Sets any state, not only error states; FileCollection uses it for Error and Cancel, and
        /// the Changed event it raises is how the collection learns of them.
        /// </summary>
        public void SetErrorState(FileStates state)
        {
            State = state;
            OnChanged();
        }

        internal void PrepareUpload()
        {
            // Hooks without subscribers are skipped, and both hooks run synchronously on the
            // calling thread.
            if (GetUploadParams != null)
                GetUploadParams();
            if (GetAvailableSpace != null)
                GetAvailableSpace();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}

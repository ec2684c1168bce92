/*
 * Progress snapshots for uploads: UploadStatusInfo adds an Exception slot and a completed file
 * path, while FileStatusInfo reports per-file bytes and progress using FileStates.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class UploadStatusInfo
    {
        public double Progress { get; set; }
        public double BytesUploaded { get; set; }
        public Exception Error { get; set; }
        public UploadStatus Status { get; set; }

        public string UploadCompletedFilePath { get; set; }

    }

        public class FileStatusInfo
        {
            public double BytesUploaded { get; set; }
            public double Progress { get; set; }
            public JaldeRio.FileAPI.FileStates Status { get; set; }
        }
}

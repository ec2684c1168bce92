/*
 * Two progress snapshots: UploadStatusInfo pairs the byte count and progress with an Error and a
 * completed-file path, while FileStatusInfo reports a FileAPI file state instead.
 */
using System;

namespace PELDERIX.WebApi.sdk.Entities
{
    public class UploadStatusInfo
    {
        public double BytesUploaded { get; set; }
        public Exception Error { get; set; }
        public double Progress { get; set; }
        public UploadStatus Status { get; set; }
        public string UploadCompletedFilePath { get; set; }
    }

    public class FileStatusInfo
    {
        public double BytesUploaded { get; set; }
        public double Progress { get; set; }
        public PELDERIX.FileAPI.FileStates Status { get; set; }
    }
}

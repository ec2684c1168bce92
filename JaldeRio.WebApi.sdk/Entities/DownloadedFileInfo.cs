/*
 * Tracks a download's progress, byte count, status text and any error. FileInfo here resolves to
 * the Alphaleonis.Win32.Filesystem type, not System.IO.FileInfo.
 */
using System;
using Alphaleonis.Win32.Filesystem;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class DownloadedFileInfo
    {
        public double Progress { get; set; }
        public long BytesReceived { get; set; }
        public Exception Error { get; set; }
        public FileInfo File { get; set; }
        public string Status { get; set; }
    }
}

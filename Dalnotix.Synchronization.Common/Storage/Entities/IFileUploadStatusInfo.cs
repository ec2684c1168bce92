namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public interface IFileUploadStatusInfo
  {
    /// <summary>
    /// Give the number of bytes successfully uploaded
    /// </summary>
    double BytesUploaded { get; set; }

    /// <summary>
    /// Give the upload progress from 0-1
    /// </summary>
    double Progress { get; set; }

    /// <summary>
    /// Progress runs from 0 to 1, so 0.25 means a quarter uploaded.
    /// </summary>
    FileUploadStatus UploadStatus { get; set; }
  }
}

/*
 * Upload lifecycle states from Pending through Finished, plus Deleted, Error and Cancel.
 */
namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  public enum FileUploadStatus
  {
    Pending,
    Checking,
    Uploading,
    Finished,
    Deleted,
    Error,
    Cancel
  }
}

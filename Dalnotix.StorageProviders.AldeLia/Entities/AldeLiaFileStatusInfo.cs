/*
 * Copies bytes uploaded, progress and status from an SDK FileStatusInfo into
 * IFileUploadStatusInfo.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaFileStatusInfo : IFileUploadStatusInfo
	{
		public double BytesUploaded { get; set; }
		public double Progress { get; set; }
		public FileUploadStatus UploadStatus { get; set; }

		internal AldeLiaFileStatusInfo(sdkentities.FileStatusInfo filestatusinfo)
		{
			BytesUploaded = filestatusinfo.BytesUploaded;
			Progress = filestatusinfo.Progress;
			// The SDK status is cast straight to FileUploadStatus, so the numeric values on both
			// sides must line up. An unmatched value still casts without an error.
			UploadStatus = (FileUploadStatus)filestatusinfo.Status;
		}
	}
}

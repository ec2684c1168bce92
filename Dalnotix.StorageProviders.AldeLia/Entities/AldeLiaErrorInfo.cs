/*
 * Copies the error code and message from an SDK ErrorInfo into IErrorDetails. Callers shown here
 * check the source for null before constructing one.
 */
using Dalnotix.Synchronization.Common.Storage.Entities;
using sdkentities = JaldeRio.WebApi.sdk.Entities;
namespace Dalnotix.StorageProviders.AldeLia.Entities
{
	public class AldeLiaErrorInfo : IErrorDetails
	{
		public int ErrorCode { get; set; }
		public string ErrorMessage { get; set; }

		internal AldeLiaErrorInfo(sdkentities.ErrorInfo error)
		{
			ErrorCode = error.ErrorCode;
			ErrorMessage = error.ErrorMessage;
		}
	}
}

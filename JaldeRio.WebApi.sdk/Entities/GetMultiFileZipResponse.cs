/*
 * Reply holding a ZipEntity in GetZip. It is not marked Serializable.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
	public class GetMultiFileZipResponse : ResponseBase
	{
		public ZipEntity GetZip { get; set; }
	}
}

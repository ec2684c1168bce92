/*
 * Response reporting an upload log ID and an error message alongside the ResponseBase members.
 */
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class PhotoUploadLogResponse : ResponseBase
    {
        public int ImageUploadLogID { get; set; }
        public string ErrorMessage { get; set; }
    }
}

/*
 * Response adding only an explicit empty constructor to ResponseBase.
 */
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class UpdatePhotoResponse : ResponseBase
    {
        public UpdatePhotoResponse()
        { }
    }
}

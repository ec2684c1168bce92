/*
 * Response that adds an ImageID and an ErrorMessage string to ResponseBase.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public class PhotoResponse : ResponseBase
    {
        public int ImageID { get; set; }
        public string ErrorMessage { get; set; }
    }
}

/*
 * Response that adds an AlbumID and an ErrorMessage string to ResponseBase.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public class PhotoAlbumResponse : ResponseBase
    {
        public int AlbumID { get; set; }
        public string ErrorMessage { get; set; }
    }
}

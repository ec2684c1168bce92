/*
 * Area of the photo workflow a breadcrumb points to, None being zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum BreadCrumbArea
    {
        None = 0,
        UploadPhotos = 1,
        PhotoAttributes = 2
    }
}

/*
 * Kind of object an attachment is: a project document or a photo.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AttachmentObjectType
    {
        ProjectDocument = 1,
        Photo = 2
    }
}

/*
 * Kind of object an annotation on a document links to.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum DocumentAnnotObjectType
    {
        RFI = 1,
        Photo = 2,
        PunchList = 3
    }
}

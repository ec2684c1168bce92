/*
 * Folder is one and File is two, the reverse of AlertObjectType, so a value cannot be cast between
 * the two enums and keep its meaning.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum OptItemType
    {
        Folder=1,
        File=2
    }
    
}

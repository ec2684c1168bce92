/*
 * View in which attributes are edited, numbered from one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum EditAttributeViewMode
    {
        Default = 1,
        Annotation = 2,
        Album = 3
    }
}

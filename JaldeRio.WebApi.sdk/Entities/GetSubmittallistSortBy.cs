/*
 * Sort key for a submittal list: creation date or name.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum GetSubmittallistSortBy
    {
        CreateDate = 1,
        Name = 2
    }
}

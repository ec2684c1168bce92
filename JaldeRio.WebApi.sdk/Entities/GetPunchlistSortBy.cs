/*
 * Sort key for a punch list: creation date or category.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum GetPunchlistSortBy
    {
        CreateDate = 1,
        Category = 2
    }
}

/*
 * Sort key for an RFI list: creation date or name.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum GetRFIlistSortBy
    {
        CreateDate = 1,
        Name = 2
    }
}

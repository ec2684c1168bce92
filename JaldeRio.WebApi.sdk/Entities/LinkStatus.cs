/*
 * Link state, where zero is Inactive, the enum's default value.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum LinkStatus
    {
        Inactive = 0,
        Active = 1
    }
}

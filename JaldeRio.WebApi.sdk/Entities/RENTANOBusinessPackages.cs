/*
 * Business package tiers, numbered one to four in the order listed.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOBusinessPackages
    {
        Basic = 1,
        Professional = 2,
        Enterprise = 3,
        Advanced = 4,
    }
}

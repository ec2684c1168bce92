/*
 * Single member naming the last submittal activity, SUBMITTED at one.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum LastSubmittalActivity
    {
        SUBMITTED = 1
    }
}

/*
 * Subscription state: Subscribed, Trial or TrialExpiry, numbered one to three.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOSubscriptionType
    {
        Subscribed = 1,
        Trial = 2,
        TrialExpiry = 3
    }
}

/*
 * Reply carrying a single Subscription object under the plural name Subscriptions.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class SubscriptionResponse : ResponseBase
    {
        public Subscription Subscriptions { get; internal set; }
    }
}

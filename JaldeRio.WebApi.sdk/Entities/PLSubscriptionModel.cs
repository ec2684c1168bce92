/*
 * Subscription model with display labels; the numbers are explicit and skip 4 and 6 to 10, so
 * stored values must be compared by number, e.g. TrialExpired is 5.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum PLSubscriptionModel
    {
        [Description("Free shared")]
        Freeshared = 1,
        [Description("Trial")]
        Trial = 2,
        [Description("Paid")]
        Paid = 3,
        [Description("Trial Expired")]
        TrialExpired = 5,
        [Description("ARC Skysite")]
        ARCSkysite = 11

    }
}

/*
 * Who pays for an item, with None at zero; Description holds the phrase shown to the user.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum BillingOption
    {
        [Description("None")]
        None = 0,
        [Description("I will pay")]
        BillToMyAccount = 1,
        [Description("Recipient will pay")]
        BillToRecipient = 2
    }
}

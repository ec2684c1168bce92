/*
 * Stages of a bill from generation through payment, numbered in that order from zero; each
 * Description gives the label shown to users, which can differ from the member name, as
 * PaymentSuccess displays as Paid.
 */
using System.ComponentModel;


namespace JaldeRio.WebApi.sdk.Entities
{
    public enum BillStatus
    {
        [Description("Bill Generation Pending")]
        BillGenerationPending = 0,
        [Description("Bill Generated")]
        BillGenerationSuccess = 1,
        [Description("Bill Generation Failed")]
        BillGenerationFailed = 2,
        [Description("Ready for Payment")]
        ReadyForPayment = 3,
        [Description("Payment in Process")]
        PaymentInProcess = 4,
        [Description("Payment Failed")]
        PaymentFailed = 5,
        [Description("Paid")]
        PaymentSuccess = 6
    }
}

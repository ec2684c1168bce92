/*
 * Card transaction outcome, with the same numbers as CStransactionStatus, ACCEPT at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum CardTransactionStatus
    {
        ACCEPT = 0,
        DECLINE = 1,
        ERROR = 2,
        REVIEW = 3,
        CANCEL = 4
    }
}

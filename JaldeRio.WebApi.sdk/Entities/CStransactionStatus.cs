/*
 * Outcome of a card transaction; values match CardTransactionStatus one to one, from ACCEPT at
 * zero to CANCEL at four.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum CStransactionStatus
    {
        CS_Transaction_ACCEPT = 0,
        CS_Transaction_DECLINE = 1,
        CS_Transaction_ERROR = 2,
        CS_Transaction_REVIEW = 3,
        CS_Transaction_CANCEL = 4
    }
}

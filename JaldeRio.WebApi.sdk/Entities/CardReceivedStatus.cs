/*
 * Tracks whether a card response and a card notification arrived and whether each succeeded, with
 * None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum CardReceivedStatus
    {
        None = 0,
        NotYetReceived = 1,
        ResponseSuccess = 2,
        ResponseFail = 3,
        NotificationNotReceived = 4,
        NotificationSuccess = 5,
        NotificationFail=6
    }
}

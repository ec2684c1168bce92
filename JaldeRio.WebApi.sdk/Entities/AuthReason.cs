/*
 * Result of an authorization check: Success is zero, and every other value from one to nine names
 * the reason the check did not succeed.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AuthReason
    {
        Success = 0,
        SubscriptionExpired = 1,
        NotApproved = 2,
        NotSubscribed = 3,
        ProjectDeleted = 4,
        NotInProjectTeam = 5,
        WrongProject = 6,
        ProjectShareExpired = 7,
        AccountClosed = 8,
        AccountInactive = 9,
    }
}

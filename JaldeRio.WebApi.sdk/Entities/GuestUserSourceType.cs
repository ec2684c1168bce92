/*
 * Source and approval state of a guest user, with None at zero.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum GuestUserSourceType
    {
        None = 0,
        RENTANOApproved = 1,
        RENTANONotApproved = 2,
        PWCApproved = 3,
        PWCNotApproved = 4
    }
}

/*
 * Status filter for a submittal list; ShowAll at zero has no Description attribute, unlike the
 * nine status members, each of which carries its display label, such as ApproveAsNoted shown as
 * Approve as Noted.
 */
using System.ComponentModel;

namespace JaldeRio.WebApi.sdk.Entities
{
    public enum GetSubmittallistFilterBy
    {
        ShowAll = 0,
        [Description("Open")]
        Open = 1,
        [Description("Submitted")]
        Submitted = 2,
        [Description("Reviewed")]
        Reviewed = 3,
        [Description("Approved")]
        Approved = 4,
        [Description("Rejected")]
        Rejected = 5,
        [Description("Resubmitted")]
        Resubmitted = 6,
        [Description("Approve as Noted")]
        ApproveAsNoted = 7,
        [Description("No Exceptions Taken")]
        NoExceptionsTaken = 8,
        [Description("Closed")]
        Closed=9
    }
}

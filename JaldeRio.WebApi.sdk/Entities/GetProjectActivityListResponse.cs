/*
 * Two activity replies: a paged ActivityTracker array with its PageRange, and an unpaged
 * ActivitySummary array. Every member has an internal setter. Only the first class is marked
 * Serializable.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectActivityListResponse : ResponseBase
    {
        public ActivityTracker[] listactivitytracker
        {
            get;
            internal set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }
        
    }

    public class GetActivitySummaryListResponse:ResponseBase
    {
        public ActivitySummary[] listActivitySummary
        {
            get;
            internal set;
        }

        
    }
}

/*
 * A page of ProjectInfo entries and its PageRange, both with internal setters, plus a publicly
 * settable TotalRecordCount.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectListResponse : ResponseBase
    {
        public ProjectInfo[] Projects
        {
            get;
            internal set;
        }
        public PageRange PageRange
        {
            get;
            internal set;
        }
        public int TotalRecordCount { get; set; }
    }
}

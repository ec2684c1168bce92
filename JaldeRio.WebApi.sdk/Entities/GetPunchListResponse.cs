/*
 * A page of Punch entries with a public setter, its PageRange with an internal one, and a
 * TotalRecordCount that is stored, not computed.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetPunchListResponse : ResponseBase
    {
        public Punch[] PunchList
        {
            get;
            set;
        }
        
        public PageRange PageRange
        {
            get;
            internal set;
        }
        public int TotalRecordCount { get; set; }
    }
}

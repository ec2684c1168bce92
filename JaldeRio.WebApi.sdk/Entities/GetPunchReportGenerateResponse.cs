/*
 * Reply holding an array of PunchReportgenerate rows through a public setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetPunchReportGenerateResponse : ResponseBase
    {
        public PunchReportgenerate[] PunchReportList
        {
            get;
            set;
        }
        
    }
}

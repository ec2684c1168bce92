/*
 * A page of punch titles as a List, with its PageRange, both with internal setters, and a
 * separately stored TotalRecordCount.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetPunchTitleListResponse : ResponseBase
    {
        public List<PunchTitle> PunchTitleList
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

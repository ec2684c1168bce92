/*
 * One page of SubmittalHistory records with its PageRange, the total record count and the project
 * name. Only PageRange is limited to setting inside this assembly.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalHistoryListResponse : ResponseBase
    {
        public SubmittalHistory[] SubmittalHistoryList { get; set; }
        public PageRange PageRange { get; internal set; }
        public int TotalRecordCount { get; set; }
        public string ProjectName { get; set; }
    }
}

/*
 * One page of SubmittalEntity records with its PageRange, total record count and project name.
 * PageRange is settable only inside this assembly.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalListResponse : ResponseBase
    {
        public SubmittalEntity[] SubmittalList { get; set; }
        public PageRange PageRange { get; internal set; }
        public int TotalRecordCount { get; set; }
        public string ProjectName { get; set; }
    }
}

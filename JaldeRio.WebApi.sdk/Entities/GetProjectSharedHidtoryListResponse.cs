/*
 * Returns an array of RENTANOProjectSharedHistory entries and a PageRange; only code inside this
 * assembly can assign either.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetProjectSharedHidtoryListResponse :ResponseBase
    {
        public RENTANOProjectSharedHistory[] listRENTANOProjectSharedHistory { get; internal set; }
        public PageRange PageRange { get; internal set; }
    }
}

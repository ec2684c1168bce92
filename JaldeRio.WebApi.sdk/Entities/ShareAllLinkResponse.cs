/*
 * Response for a shared link: the link text, its group id, the file count and a log id.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ShareAllLinkResponse : ResponseBase
    {
        public String ShareLink { get; set; }

        public int LinkGroupId { get; set; }

        public int FileCount { get; set; }

        public int LogId { get; set; }
        
    }
}

/*
 * A page of TMPProjectDocument entries with its PageRange, plus a TotalItemCount and a client
 * date. The array and the range have internal setters.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetTMPDocumentListResponse : ResponseBase
    {
        public int TotalItemCount { get; set; }

        public DateTime clientCurrDate { get; set; }


        public TMPProjectDocument[] Documents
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
}

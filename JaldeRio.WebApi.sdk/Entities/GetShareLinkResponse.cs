/*
 * Response holding an array of Document records, settable only inside this assembly.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetShareLinkResponse:ResponseBase
    {
        public Document [] Documents { get; internal set; }
    }
}

/*
 * Adds only a log id to the base response.
 */
using System;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ShareLinkFileResponse : ResponseBase
    {
         public int LogId { get; set; }
    }
}

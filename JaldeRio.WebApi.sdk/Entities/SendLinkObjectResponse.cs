/*
 * Response holding one SendLinkObject in objectLinkUrl, with a public setter.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class SendLinkObjectResponse : ResponseBase
    {
        public SendLinkObject objectLinkUrl { get; set; }

    }
}

/*
 * Result carrying two string lists, emails and groups, each filled only inside this assembly.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetEmailsfromGroupsResponse : ResponseBase
    {
        public List<string> Emails { get; internal set; }
        public List<string> Groups { get; internal set; }
    }
}

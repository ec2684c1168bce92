/*
 * Response holding a list of ObjectLink entries, null until assigned.
 */
using System;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ShareLinkResponse : ResponseBase
    {
        public List<ObjectLink> objectLinks { get; set; }
     
    }
}

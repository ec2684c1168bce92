/*
 * Response that carries one ProjectInfo, which callers may both read and replace.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetProjectDetailsResponse : ResponseBase
    {
        public ProjectInfo ProjectInfo
        {get; set;}
    }
   
   
}

using System;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Functions;
using JaldeRio.WebApi.sdk.Configuration;
using JaldeRio.WebApi.sdk.Data;


namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetMultiShareResponse : ResponseBase
    {
        public MultiShareAccept projectNames {get;internal set;}
    }
}

/*
 * Result wrapping one MultiShareAccept value, set only within this assembly.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;


namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetMultiShareResponse : ResponseBase
    {
        public MultiShareAccept projectNames {get;internal set;}
    }
}

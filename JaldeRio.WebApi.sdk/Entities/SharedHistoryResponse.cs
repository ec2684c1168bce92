/*
 * Response with a list of ObjectSharedHistory entries plus one separate ObjectSharedHistory in
 * NewSharedDetails.
 */
using System;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class SharedHistoryResponse : ResponseBase
    {
        public List<ObjectSharedHistory> objectShdHistory { get; set; }

        public ObjectSharedHistory NewSharedDetails{ get; set; }
     
    }
}

/*
 * Holds a submittal ID, which only this assembly can set, and an integer ResponseMessage.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class DeleteSubmittalResponse : ResponseBase
    {
        public int SubmittalID { get; internal set; }

        public int ResponseMessage { get; set; }
    }
}

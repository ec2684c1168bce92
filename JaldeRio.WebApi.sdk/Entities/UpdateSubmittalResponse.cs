/*
 * Holds a submittal ID that only this assembly can set, an integer ResponseMessage and an
 * AlreadyExistCCUsers string.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class UpdateSubmittalResponse : ResponseBase
    {
        public int SubmittalID { get; internal set; }

        public int ResponseMessage { get; set; }
        public string AlreadyExistCCUsers { get; set; } 
    }
}

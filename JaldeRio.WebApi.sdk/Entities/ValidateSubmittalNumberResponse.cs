/*
 * Returns a single Count, which only code inside this assembly can set.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ValidateSubmittalNumberResponse : ResponseBase
    {
        public int Count { get; internal set; }
    }
}

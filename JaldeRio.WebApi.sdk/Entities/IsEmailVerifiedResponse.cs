/*
 * Result pairing a string Key with an integer value, both set only inside this assembly.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class IsEmailVerifiedResponse : ResponseBase
    {
        public string Key { get; internal set; }
        public int value { get; internal set; }
    }
}

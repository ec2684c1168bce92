/*
 * Reply mapping int keys to TimeZoneInfo entries through an internal setter.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetTimeZoneResponse : ResponseBase
    {
        public IDictionary<int,TimeZoneInfo> ResultSet { get; internal set; }
    }
}

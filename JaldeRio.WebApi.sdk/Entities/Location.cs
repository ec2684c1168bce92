/*
 * Serializable location types and the responses that list countries and states; only StateInfo has
 * a member, the CountryID linking a state to its country.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class CountryInfo
    {
    }

    [Serializable]
    public class StateInfo
    {
        public int CountryID { get; set; }
    }

    [Serializable]
    public class TimeZone
    {
    }

    [Serializable]
    public class TimeZoneInfo
    {
    }

    public class GetCountryListResponse : ResponseBase
    {
        public IEnumerable<CountryInfo> Country { get; set; }
    }

    public class GetStateListResponse : ResponseBase
    {
        public IEnumerable<StateInfo> States { get; set; }
    }
}

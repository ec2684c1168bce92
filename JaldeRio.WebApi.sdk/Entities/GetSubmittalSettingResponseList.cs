/*
 * Serializable response with an IList of SubmittalSetting records, set only within this assembly.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalSettingResponseList : ResponseBase
    {
        public IList<SubmittalSetting> ListSubmittalSetting { get; internal set; }
    }
}

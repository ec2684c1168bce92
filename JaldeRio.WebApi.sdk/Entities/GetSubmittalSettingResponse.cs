/*
 * Wraps one SubmittalSetting, which only code inside this assembly can assign.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalSettingResponse : ResponseBase
    {
        public SubmittalSetting ObjSubmittalSetting { get; internal set; }
    }
}

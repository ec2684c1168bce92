/*
 * Carries the ID of a created submittal setting, which only this assembly can set.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class CreateSubmittalSettingResponse : ResponseBase
    {
        public int SubmittalSettingID { get; internal set; }
    }
}

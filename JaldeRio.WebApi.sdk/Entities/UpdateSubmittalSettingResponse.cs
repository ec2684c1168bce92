/*
 * Carries an integer Success value, which only this assembly can set, plus a SubmittalResponseID.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class UpdateSubmittalSettingResponse : ResponseBase
    {
        public int Success { get; internal set; }
        public int SubmittalResponseID { get; set; }
    }
}

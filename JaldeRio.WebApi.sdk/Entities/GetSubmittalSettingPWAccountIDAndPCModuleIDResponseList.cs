/*
 * Holds an IList of SubmittalSetting records that only this assembly can assign.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList : ResponseBase
    {
        public IList<SubmittalSetting> ListSubmittalSetting { get; internal set; }
    }
}

/*
 * Response holding project settings; the list's setter is internal, so only this assembly can
 * assign it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetProjectSettingsListResponse : ResponseBase
    {
        public IEnumerable<ProjectSettings> ListProjectSettings { get; internal set; }
    }
}

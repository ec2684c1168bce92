/*
 * Two lists of project strings, one for successes and one for failures; both start null.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class MultiShareAccept
    {
        public List<string> SuccessProjects { get;set;}

        public List<string> FailureProjects { get; set; }
    }
}

/*
 * One page of companies as an IEnumerable, with its PageRange. Both have internal setters.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetCompanyListResponse : ResponseBase
    {
        public IEnumerable<Company> Company { get; internal set; }

        public PageRange PageRange { get; internal set; }
    }
}

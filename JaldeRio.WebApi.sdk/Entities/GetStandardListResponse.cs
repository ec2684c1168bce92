using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Typed as IEnumerable, so callers can only enumerate it. They cannot index it or read a count
    /// directly.
    /// </summary>
    [Serializable]
    public class GetCompanytypeListResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the companytype.
        /// </summary>
        /// <value>The companytype.</value>
        public IEnumerable<CompanytypeInfo> Companytype { get; set; }
    }
}

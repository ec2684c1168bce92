using System;
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Response class for other revision info
    /// </summary>
    [Serializable]
    public class OtherRevInfoResponse : ResponseBase
    {
        /// <summary>
        /// Gets the other revision info
        /// </summary>
        public OtherRevisionInfo[] OtherRevisionsInfo { get; internal set; }

        /// <summary>
        /// Gets or sets TotalDocCount
        /// </summary>
        public int TotalDocCount { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// The SubmittalType list is publicly settable and stays null until it is assigned.
    /// </summary>
    [Serializable]
    public class GetSubmittalTypeListResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the submittal types.
        /// </summary>
        /// <value>The submittal types.</value>
        public List<SubmittalType> SubmittalType { get; set; }
    }
}

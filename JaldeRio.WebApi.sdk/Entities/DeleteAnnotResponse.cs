using System;
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Response class for delete response
    /// </summary>
    [Serializable]
    public class DeleteAnnotResponse : ResponseBase
    {
        /// <summary>
        /// Gets the delete annotation count
        /// </summary>
        public int Count { get; internal set; }
    }
}

using System;
using JaldeRio.WebApi.sdk.Entities;
namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Response class for the GetDownloadURL
    /// </summary>
    [Serializable]
    public class GetDownloadURLResponse:ResponseBase
    {
        /// <summary>
        /// Gets the DownloadURL for the specified document revision id
        /// </summary>
        public string DownloadURL { get;internal set; }
    }
}

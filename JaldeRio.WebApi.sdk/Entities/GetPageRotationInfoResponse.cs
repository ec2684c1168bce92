/*
 * Response carrying one ProjectDocumentRevisionPageInfo in DocumentPageInfo, readable by all
 * callers but settable only inside this assembly.
 */
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class GetPageRotationInfoResponse : ResponseBase
    {
        /// <summary>
        /// ProjectDocumentRevisionPageInfo
        /// </summary>
        public ProjectDocumentRevisionPageInfo DocumentPageInfo { get; internal set; }
    }
}

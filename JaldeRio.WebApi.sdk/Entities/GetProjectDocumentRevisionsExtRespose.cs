/*
 * Response carrying a ProjectDocumentRevisionsExt in DocumentRevExt, whose setter is internal to
 * this assembly.
 */
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class GetProjectDocumentRevisionsExtRespose : ResponseBase
    {
        /// <summary>
        /// ProjectDocumentRevisionsExt
        /// </summary>
        public ProjectDocumentRevisionsExt DocumentRevExt { get; internal set; }
    }
}

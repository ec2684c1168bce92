/*
 * Response carrying a ProjectDocumentSummary, settable only inside this assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public class ProjectDocumentSummaryRespose : ResponseBase
    {
        public ProjectDocumentSummary DocumentSummary { get; internal set; }
    }
}

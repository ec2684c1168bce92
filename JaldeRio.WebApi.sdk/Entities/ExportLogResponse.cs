/*
 * Log export reply with a URL and an ExportStatus string. Unlike its neighbours, it is not marked
 * Serializable.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public class ExportLogResponse : ResponseBase
    {
        public string URL { get; internal set; }
        public string ExportStatus { get; internal set; }
    }
}

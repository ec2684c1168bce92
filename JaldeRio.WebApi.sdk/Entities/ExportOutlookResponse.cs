/*
 * Outlook export reply whose URL string has an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ExportOutlookResponse : ResponseBase
    {
        public string URL { get; internal set; }
    }
}

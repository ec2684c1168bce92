/*
 * Project export reply carrying a URL that only the SDK's assembly can set.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ExportProjectResponse : ResponseBase
    {
        public string URL { get; internal set; }
        
    }
}

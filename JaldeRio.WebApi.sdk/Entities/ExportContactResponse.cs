/*
 * Contact export reply whose URL can be assigned only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ExportContactResponse : ResponseBase
    {
        public string URL { get; internal set; }
    }
}

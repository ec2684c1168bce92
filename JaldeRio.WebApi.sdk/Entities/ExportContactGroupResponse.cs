/*
 * Contact group export reply whose URL has an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class ExportContactGroupResponse : ResponseBase
    {
        public string URL { get; internal set; }
    }
}

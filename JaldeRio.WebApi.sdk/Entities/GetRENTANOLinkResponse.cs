/*
 * Reply carrying one RENTANOObjectLink through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetRENTANOLinkResponse: ResponseBase
    {
        public RENTANOObjectLink RENTANOLinkObject { get; internal set; }
    }
}

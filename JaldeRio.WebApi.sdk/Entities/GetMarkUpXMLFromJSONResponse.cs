/*
 * Reply carrying one DocumentMarkup through a public setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetMarkUpXMLFromJSONResponse : ResponseBase
    {
        public DocumentMarkup DocumentMarkUpInfo
        {
            get;
            set;
        }
    }
}

/*
 * Array form of the markup reply, holding several DocumentMarkup entries through a public setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetXMLListFromMarkupJSONResponse : ResponseBase
    {
        public DocumentMarkup[] DocumentMarkUpInfo
        {
            get;
            set;
        }
    }
}

/*
 * Reply holding an array of link recipients in recipentList, with a public setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetRENTANOObjectLinkRecipientResponse:ResponseBase
    {
        public RENTANOObjectLinkRecipient[] recipentList
        {
            get;set;
        }
    }
}

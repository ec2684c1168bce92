/*
 * Reply carrying an array of ShareEmailInfo entries in EmailInfo.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetPreviousBillingInfo : ResponseBase
    {
        public ShareEmailInfo[] EmailInfo { get; set; }
    }
}

/*
 * Reply carrying account settings through an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetAccountSettingsResponse : ResponseBase
    {
        public AccountSettings AccountSettings { get; internal set; }
    }
}

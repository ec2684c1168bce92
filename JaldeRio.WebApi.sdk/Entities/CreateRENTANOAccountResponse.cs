/*
 * Reply carrying a RegistrationKey string that has an internal setter.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class CreateRENTANOAccountResponse: ResponseBase
    {
        public string RegistrationKey { get; internal set; }
    }
}

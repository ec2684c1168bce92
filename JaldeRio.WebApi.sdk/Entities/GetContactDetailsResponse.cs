/*
 * Reply holding one contact's details in the lower-case contactInfo property.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetContactDetailsResponse : ResponseBase
    {
        public ContactDetails contactInfo
        {
            get;
            internal set;
        }
    }
}

/*
 * Reply holding a single contact, assignable only within the SDK's assembly.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetContactResponse : ResponseBase
    {
        public ContactDetails contactdetails
        {
            get;
            internal set;
        }
    }
}

/*
 * A page of contact details with its PageRange. ContactCount is a separate, publicly settable
 * number and is not computed from the array.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetContactListResponse : ResponseBase
    {
        public ContactDetails[] contactdetails
        {
            get;
            internal set;
        }

        public int ContactCount { get; set; }

        public PageRange PageRange
        {
            get;
            internal set;
        }
    }
}
